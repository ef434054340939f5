using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A printer-specific module of a printer.
    /// </summary>
    [DataContract]
    public class LantavoModule
    {
        /// <summary>
        /// Gets or sets the type of the module.
        /// </summary>
        [DataMember]
        public LantavoModuleType Type { get; set; }

        /// <summary>
        /// Gets or sets the module's DLL, relative to the template's bidi path.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
