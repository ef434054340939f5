using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The id of a print task.
    /// </summary>
    [DataContract]
    public class LantavoGraphicsCorePrintTaskId
    {
    }
}
