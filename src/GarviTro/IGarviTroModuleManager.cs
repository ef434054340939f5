using System;
using De.Lantavo.Common.Model;
using De.GarviTro.Bidi;

namespace De.GarviTro
{
	/// <summary>
	/// Provides functions to manage printers
	/// </summary>
	public interface IGarviTroModuleManager
	{
		/// <summary>
		/// Registers a printer and creates a BidiLoaderProxy if support is configured.
		/// </summary>
		void RegisterPrinter(GarviTroInfo printerInfo);

		/// <summary>
		/// Registers a printer and creates a BidiLoaderProxy if support is configured.
		/// </summary>
		void RegisterPrinter(GarviTroInfo printerInfo, EventHandler<LantavoBidiChangedEventArgs> bidiChangedHandler, EventHandler<LantavoBidiFaultedEventArgs> bidiFaultedHandler, EventHandler<GarviTroIsOfflineEventArgs> printerOfflineHandler);

		/// <summary>
		/// Unregisters a printer and destroys any BidiLoaderProxy.
		/// </summary>
		void UnregisterPrinter(GarviTroInfo printer);

		/// <summary>
		/// Gets the printer media manager proxy matching a specified media group id
		/// </summary>
		IGarviTroMediaManager GetPrinterMediaManager(long mediaGroupId);

		/// <summary>
		/// Gets the printer bidi proxy matching a specified PrinterId
		/// </summary>
		IGarviTroBidi GetPrinterBidi(long printerId);

		/// <summary>
		/// Reads a GarviTroInfo with information extracted from a printer specific XML file.
		/// </summary>
		/// <param name="moduleName">This name is used to register the GarviTroInfo.</param>
		/// <param name="xmlFileName">Provide the full path to the xml file containing the GarviTroInfo.</param>
		/// <returns></returns>
		GarviTroInfo ReadPrinterInfo(string moduleName, string xmlFileName);

		/// <summary>
		/// Cleanup the printer info readers.
		/// </summary>
		void CleanupPrinterInfoReaders();

		/// <summary>
		/// Register known types for PrinterSpecificModuleInfoReader.
		/// </summary>
		/// <param name="moduleName"></param>
		void RegisterKnownTypesForPrinterSpecificModule(string moduleName);
	}
}
