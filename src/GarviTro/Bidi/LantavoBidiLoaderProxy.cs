using System;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.GarviTro.Bidi
{
	/// <summary>
	/// This class acts as proxy to access printer specific BiDi objects, however since these objects runs in an separate AppDomain access
	/// is only possible via serializable parameters; in this case therefore primitives and structures defined in PrinterCommon only.
	/// The proxy needs to be in Printer.dll but as it is also used by the spoolsv service it cannot have any system context dependencies.
	/// </summary>
	public class LantavoBidiLoaderProxy : MarshalByRefObject, IGarviTroBidi, IDisposable
	{
		#region Members

		/// <summary>
		/// The module's bidi object; every interface member of the proxy forwards to it unchanged,
		/// and its events are raised again from here.
		/// </summary>
		private readonly IGarviTroBidi Instance;
		private bool _disposed;
		private readonly EventHandler<LantavoBidiChangedEventArgs> _bidiChangedHandler;
		private readonly EventHandler<LantavoBidiFaultedEventArgs> _bidiFaultedHandler;
		private readonly EventHandler<GarviTroIsOfflineEventArgs> _printerIsOfflineHandler;

		#endregion

		[LantavoTraceEntryExit]
		public LantavoBidiLoaderProxy(IGarviTroBidi loaderInstance)
		{
			// Checked here so a null argument fails with its name instead of a
			// NullReferenceException at the first subscription below.
			if (loaderInstance == null) throw new ArgumentNullException(LantavoNewToolsPortable.GetMemberName(() => loaderInstance));
			Instance = loaderInstance;
			// Kept in fields so that Dispose can remove these exact delegates; removing a new
			// lambda would match nothing and leave the proxy subscribed. The handlers raise again
			// with this proxy as sender, so subscribers never see the inner instance.
			_bidiChangedHandler = (sender, e) => OnBidiChanged(e);
			_bidiFaultedHandler = (sender, e) => OnBidiFaulted(e);
			_printerIsOfflineHandler = (sender, e) => OnPrinterIsOffline(e);
			// From here on Instance holds delegates to this proxy until Dispose removes them.
			Instance.BidiChanged += _bidiChangedHandler;
			Instance.BidiFaulted += _bidiFaultedHandler;
			Instance.PrinterIsOffline += _printerIsOfflineHandler;
		}

		/// <summary>
		/// This members avoids a timeout for the service that is usually not relevant in printer drivers.
		/// </summary>
		[LantavoTraceEntryExit]
		public override object InitializeLifetimeService()
		{
			// Null tells .NET that this object should
			// live forever. Setting this instead to a TimeSpan,
			// a timeout time will be set for the service.
			return null;
		}

		#region CA1063 Implementation of IDisposable Correctly

		private void Dispose(bool disposing)
		{
			// The flag makes every call after the first do nothing, so Instance is disposed at
			// most once.
			if (!_disposed)
			{
				if (disposing)
				{
					// Unsubscribed before Instance is disposed, so events it raises while
					// disposing no longer reach the proxy's subscribers.
					Instance.BidiChanged -= _bidiChangedHandler;
					Instance.BidiFaulted -= _bidiFaultedHandler;
					Instance.PrinterIsOffline -= _printerIsOfflineHandler;
					Instance.Dispose();
				}
				_disposed = true;
			}
		}

		[LantavoTraceEntryExit]
		public void Dispose()
		{
			Dispose(true);
			// The base class takes care of marshalling and lifetime; this only keeps the CA1063
			// pattern.
			GC.SuppressFinalize(this);
		}

		#endregion

		// Needs to be called from within the module so provide a proxy to it
		[LantavoTraceEntryExit]
		public GarviTroStateInfo GetPrinterStateInfo(ILantavoBidiHandle bidiHandle)
		{
			return Instance.GetPrinterStateInfo(bidiHandle);
		}

		[LantavoTraceEntryExit]
		public ILantavoBidiHandle Connect(LantavoInstalledPrinter installedPrinter)
		{
			return Instance.Connect(installedPrinter);
		}

		[LantavoTraceEntryExit]
		public void Close(ILantavoBidiHandle bidiHandle)
		{
			Instance.Close(bidiHandle);
		}

		public void PropagatePrinterStateInfo(ILantavoBidiHandle bidiHandle, GarviTroStateInfo printerStateInfo)
		{
			Instance.PropagatePrinterStateInfo(bidiHandle, printerStateInfo);
		}

		// ReSharper disable once InconsistentNaming
		[LantavoTraceEntryExit]
		public void CancelPrintTask(ILantavoBidiHandle bidiHandle, LantavoGraphicsCorePrintTaskId graphicsCorePrintTaskId)
		{
			Instance.CancelPrintTask(bidiHandle, graphicsCorePrintTaskId);
		}

		public void ExecuteHostPrinterFunction(ILantavoBidiHandle bidiHandle, LantavoOpenApiExecuteFunction requestedFunction, int parameter)
		{
			Instance.ExecuteHostPrinterFunction(bidiHandle, requestedFunction, parameter);
		}

		public void ResetCounter(ILantavoBidiHandle bidiHandle, LantavoOpenApiCounters counter)
		{
			Instance.ResetCounter(bidiHandle, counter);
		}

		public event EventHandler<LantavoBidiChangedEventArgs> BidiChanged;

		[LantavoTraceEntryExit]
		private void OnBidiChanged(LantavoBidiChangedEventArgs e)
		{
			BidiChanged.Raise(this, e);
		}

		public event EventHandler<GarviTroIsOfflineEventArgs> PrinterIsOffline;

		[LantavoTraceEntryExit]
		private void OnPrinterIsOffline(GarviTroIsOfflineEventArgs e)
		{
			PrinterIsOffline.Raise(this, e);
		}

		public event EventHandler<LantavoBidiFaultedEventArgs> BidiFaulted;

		private void OnBidiFaulted(LantavoBidiFaultedEventArgs e)
		{
			BidiFaulted.Raise(this, e);
		}

		[LantavoTraceEntryExit]
		public LantavoPrintTaskStateInfo GetPrintTaskStateInfo(ILantavoBidiHandle bidiHandle, LantavoGraphicsCorePrintTaskId graphicsCorePrintTaskId)
		{
			return Instance.GetPrintTaskStateInfo(bidiHandle, graphicsCorePrintTaskId);
		}
	}
}
