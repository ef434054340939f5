using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The description of a printer.
    /// </summary>
    [DataContract]
    public class GarviTroDescription
    {
        /// <summary>
        /// Gets or sets the display name of the printer.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }
    }
}
