// A stand-in for a printer maker's module: its bidi channel. There is no printer behind it; it keeps the state
// that is propagated for each connected handle.
using System;
using System.Collections.Generic;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.GarviTro.Bidi
{
    /// <summary>
    /// The module's bidi channel.
    /// </summary>
    public class LantavoBidiModule : IGarviTroBidi
    {
        private readonly Dictionary<ILantavoBidiHandle, GarviTroStateInfo> _states = new Dictionary<ILantavoBidiHandle, GarviTroStateInfo>();

        /// <summary>
        /// Occurs when a state is propagated.
        /// </summary>
        public event EventHandler<LantavoBidiChangedEventArgs> BidiChanged;

        /// <summary>
        /// Occurs when a call names a handle that is not connected.
        /// </summary>
        public event EventHandler<LantavoBidiFaultedEventArgs> BidiFaulted;

        /// <summary>
        /// Occurs when a handle is closed.
        /// </summary>
        public event EventHandler<GarviTroIsOfflineEventArgs> PrinterIsOffline;

        /// <summary>
        /// Gives a new handle.
        /// </summary>
        public ILantavoBidiHandle Connect(LantavoInstalledPrinter installedPrinter)
        {
            var handle = new LantavoStubBidiHandle();
            _states.Add(handle, null);
            return handle;
        }

        /// <summary>
        /// Keeps the state for the handle and raises BidiChanged.
        /// </summary>
        public void PropagatePrinterStateInfo(ILantavoBidiHandle bidiHandle, GarviTroStateInfo printerStateInfo)
        {
            if (RequireConnected(bidiHandle))
            {
                _states[bidiHandle] = printerStateInfo;
                BidiChanged.Raise(this, new LantavoBidiChangedEventArgs());
            }
        }

        /// <summary>
        /// Returns the state kept for the handle.
        /// </summary>
        public GarviTroStateInfo GetPrinterStateInfo(ILantavoBidiHandle bidiHandle)
        {
            return RequireConnected(bidiHandle) ? _states[bidiHandle] : null;
        }

        /// <summary>
        /// Forgets the handle and raises PrinterIsOffline.
        /// </summary>
        public void Close(ILantavoBidiHandle bidiHandle)
        {
            if (RequireConnected(bidiHandle))
            {
                _states.Remove(bidiHandle);
                PrinterIsOffline.Raise(this, new GarviTroIsOfflineEventArgs { IsOffline = true });
            }
        }

        /// <summary>
        /// Needs a connected handle; there is no printer to cancel the task on.
        /// </summary>
        public void CancelPrintTask(ILantavoBidiHandle bidiHandle, LantavoGraphicsCorePrintTaskId graphicsCorePrintTaskId)
        {
            RequireConnected(bidiHandle);
        }

        /// <summary>
        /// Needs a connected handle; there is no printer to execute the function on.
        /// </summary>
        public void ExecuteHostPrinterFunction(ILantavoBidiHandle bidiHandle, LantavoOpenApiExecuteFunction requestedFunction, int parameter)
        {
            RequireConnected(bidiHandle);
        }

        /// <summary>
        /// Needs a connected handle; there is no printer to reset the counter of.
        /// </summary>
        public void ResetCounter(ILantavoBidiHandle bidiHandle, LantavoOpenApiCounters counter)
        {
            RequireConnected(bidiHandle);
        }

        /// <summary>
        /// Returns a new print task state for a connected handle.
        /// </summary>
        public LantavoPrintTaskStateInfo GetPrintTaskStateInfo(ILantavoBidiHandle bidiHandle, LantavoGraphicsCorePrintTaskId graphicsCorePrintTaskId)
        {
            return RequireConnected(bidiHandle) ? new LantavoPrintTaskStateInfo() : null;
        }

        /// <summary>
        /// Forgets every handle.
        /// </summary>
        public void Dispose()
        {
            _states.Clear();
        }

        // Raises BidiFaulted when the handle is not connected.
        private bool RequireConnected(ILantavoBidiHandle bidiHandle)
        {
            bool connected = bidiHandle != null && _states.ContainsKey(bidiHandle);
            if (!connected)
            {
                BidiFaulted.Raise(this, new LantavoBidiFaultedEventArgs());
            }

            return connected;
        }
    }
}
