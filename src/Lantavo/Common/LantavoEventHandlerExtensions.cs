using System;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Provides extensions for event handlers.
    /// </summary>
    public static class LantavoEventHandlerExtensions
    {
        /// <summary>
        /// Calls the handler when it is not null.
        /// </summary>
        /// <typeparam name="T">The type of the event data.</typeparam>
        /// <param name="handler">The handler.</param>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        public static void Raise<T>(this EventHandler<T> handler, object sender, T e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
