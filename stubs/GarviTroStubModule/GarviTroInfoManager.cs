// A stand-in for a printer maker's module: its info manager, which reads the maker's printer XML files.
using System.IO;
using System.Runtime.Serialization;
using De.Lantavo.Common.Model;

namespace De.GarviTro
{
    /// <summary>
    /// Reads a printer info in the DataContract form, with the registered printer-specific types.
    /// </summary>
    public class GarviTroInfoManager : IGarviTroInfoManager
    {
        /// <summary>
        /// Reads a printer info from the stream.
        /// </summary>
        /// <param name="stream">The stream of the XML file.</param>
        /// <returns>The printer info.</returns>
        public GarviTroInfo DeserializeMediaInfo(Stream stream)
        {
            var serializer = new DataContractSerializer(typeof(GarviTroInfo), GarviTroSpecificTypesCache.KnownTypes);
            return (GarviTroInfo)serializer.ReadObject(stream);
        }
    }
}
