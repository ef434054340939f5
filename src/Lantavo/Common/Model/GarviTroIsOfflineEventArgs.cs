using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The data of the event raised when a printer goes offline or online.
    /// </summary>
    public class GarviTroIsOfflineEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the printer is offline.
        /// </summary>
        public bool IsOffline { get; set; }
    }
}
