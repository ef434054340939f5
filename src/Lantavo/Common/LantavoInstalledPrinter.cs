using System.Runtime.Serialization;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common
{
    /// <summary>
    /// A printer that is installed, with its id and display name.
    /// </summary>
    [DataContract]
    public class LantavoInstalledPrinter : GarviTroInfo
    {
        /// <summary>
        /// Gets or sets the id of the printer.
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the display name of the printer.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }
    }
}
