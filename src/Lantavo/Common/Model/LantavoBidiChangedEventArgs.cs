using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The data of the event raised when values within a bidi module change.
    /// </summary>
    public class LantavoBidiChangedEventArgs : EventArgs
    {
    }
}
