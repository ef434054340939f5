using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The state of a printer, as its bidi module reports it.
    /// </summary>
    [DataContract]
    public class GarviTroStateInfo
    {
    }
}
