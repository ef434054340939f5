using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The template of a printer.
    /// </summary>
    [DataContract]
    public class GarviTroTemplate
    {
        /// <summary>
        /// Gets or sets the folder of the printer's modules.
        /// </summary>
        [DataMember]
        public string BidiPath { get; set; }

        /// <summary>
        /// Gets or sets the media group id of the printer.
        /// </summary>
        [DataMember]
        public long MediaGroupId { get; set; }
    }
}
