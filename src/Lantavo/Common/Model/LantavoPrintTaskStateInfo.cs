using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The state of a print task, as a bidi module reports it.
    /// </summary>
    [DataContract]
    public class LantavoPrintTaskStateInfo
    {
    }
}
