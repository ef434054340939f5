// A stand-in for a printer maker's module: its one printer-specific data type.
using System.Runtime.Serialization;
using De.Lantavo.Common.Model;

namespace De.GarviTro.Media
{
    /// <summary>
    /// The module's printer-specific template.
    /// </summary>
    [DataContract]
    public class GarviTroStubTemplate : GarviTroTemplate
    {
    }
}
