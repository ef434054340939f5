using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.GarviTro
{
    /// <summary>
    /// Provides printer related extensions.
    /// </summary>
    public static class GarviTroRelatedExtensionsNet
    {
        /// <summary>
        /// Converts the object of type <see cref="GarviTroInfo"/> to type <see cref="LantavoInstalledPrinter"/>.
        /// </summary>
        /// <param name="printerInfo">The object of type <see cref="GarviTroInfo"/> that shall be converted
        /// to object of type <see cref="LantavoInstalledPrinter"/>.</param>
        /// <returns>
        /// Returns the object of type <see cref="LantavoInstalledPrinter"/>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        [LantavoTraceEntryExit]
        public static LantavoInstalledPrinter ToInstalledPrinter(this GarviTroInfo printerInfo)
        {
            if (printerInfo == null)
            {
                throw new System.ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => printerInfo));
            }

            LantavoInstalledPrinter result = new LantavoInstalledPrinter();
            // The serializer round trip makes a deep copy, so the result shares no references with
            // printerInfo. The whole object graph must be serializable by
            // NetDataContractSerializer.
            NetDataContractSerializer dcs = new NetDataContractSerializer();
            using (MemoryStream streamCopy = new MemoryStream())
            {
                dcs.WriteObject(streamCopy, printerInfo);
                streamCopy.Position = 0;
                GarviTroInfo copiedPrinter = (GarviTroInfo)dcs.ReadObject(streamCopy);

                // Every public property of GarviTroInfo must exist and be writable on
                // LantavoInstalledPrinter, otherwise SetValue throws.
                foreach (PropertyInfo prop in typeof(GarviTroInfo).GetProperties())
                {
                    result.GetType().GetProperty(prop.Name).SetValue(result, prop.GetValue(copiedPrinter, null), null);
                }
            }

            // PrinterDescription must be non-null after the copy.
            result.DisplayName = result.PrinterDescription.DisplayName;

            return result;
        }
    }
}
