using System.IO;
using De.Lantavo.Common.Model;

namespace De.GarviTro
{
    /// <summary>
    /// The info manager of a printer-specific module, which reads its printer-specific XML files.
    /// </summary>
    public interface IGarviTroInfoManager
    {
        /// <summary>
        /// Reads a printer info from a printer-specific XML file.
        /// </summary>
        /// <param name="stream">The stream of the XML file.</param>
        /// <returns>The printer info.</returns>
        GarviTroInfo DeserializeMediaInfo(Stream stream);
    }
}
