using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The data of the event raised when an error happens in a bidi module.
    /// </summary>
    public class LantavoBidiFaultedEventArgs : EventArgs
    {
    }
}
