using System;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.GarviTro.Bidi
{
    /// <summary>
    /// The bidi channel of a printer-specific module, which talks to the printer.
    /// </summary>
    public interface IGarviTroBidi : IDisposable
    {
        /// <summary>
        /// Occurs when values within the bidi module change.
        /// </summary>
        event EventHandler<LantavoBidiChangedEventArgs> BidiChanged;

        /// <summary>
        /// Occurs when an error happens in the bidi module.
        /// </summary>
        event EventHandler<LantavoBidiFaultedEventArgs> BidiFaulted;

        /// <summary>
        /// Occurs when the printer goes offline or online.
        /// </summary>
        event EventHandler<GarviTroIsOfflineEventArgs> PrinterIsOffline;

        /// <summary>
        /// Gets the state of the printer connected by the handle.
        /// </summary>
        GarviTroStateInfo GetPrinterStateInfo(ILantavoBidiHandle bidiHandle);

        /// <summary>
        /// Connects to an installed printer.
        /// </summary>
        ILantavoBidiHandle Connect(LantavoInstalledPrinter installedPrinter);

        /// <summary>
        /// Closes the connection of the handle.
        /// </summary>
        void Close(ILantavoBidiHandle bidiHandle);

        /// <summary>
        /// Propagates a new state of the printer connected by the handle.
        /// </summary>
        void PropagatePrinterStateInfo(ILantavoBidiHandle bidiHandle, GarviTroStateInfo printerStateInfo);

        /// <summary>
        /// Cancels a print task on the printer connected by the handle.
        /// </summary>
        void CancelPrintTask(ILantavoBidiHandle bidiHandle, LantavoGraphicsCorePrintTaskId graphicsCorePrintTaskId);

        /// <summary>
        /// Executes a function on the printer connected by the handle.
        /// </summary>
        void ExecuteHostPrinterFunction(ILantavoBidiHandle bidiHandle, LantavoOpenApiExecuteFunction requestedFunction, int parameter);

        /// <summary>
        /// Resets a counter of the printer connected by the handle.
        /// </summary>
        void ResetCounter(ILantavoBidiHandle bidiHandle, LantavoOpenApiCounters counter);

        /// <summary>
        /// Gets the state of a print task on the printer connected by the handle.
        /// </summary>
        LantavoPrintTaskStateInfo GetPrintTaskStateInfo(ILantavoBidiHandle bidiHandle, LantavoGraphicsCorePrintTaskId graphicsCorePrintTaskId);
    }
}
