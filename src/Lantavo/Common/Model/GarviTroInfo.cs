using System.Collections.Generic;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Describes a printer: its modules, its template and its description.
    /// </summary>
    [DataContract]
    public class GarviTroInfo
    {
        /// <summary>
        /// Gets or sets the printer-specific modules of the printer.
        /// </summary>
        [DataMember]
        public List<LantavoModule> Modules { get; set; }

        /// <summary>
        /// Gets or sets the template of the printer.
        /// </summary>
        [DataMember]
        public GarviTroTemplate Template { get; set; }

        /// <summary>
        /// Gets or sets the description of the printer.
        /// </summary>
        [DataMember]
        public GarviTroDescription PrinterDescription { get; set; }
    }
}
