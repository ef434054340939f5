using System;

namespace De.Lantavo.Exceptions
{
    /// <summary>
    /// Thrown when a printer file is read and the file does not exist, or its path exceeds a system defined limit.
    /// </summary>
    public class LantavoPathException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoPathException"/> class with the exception that caused it.
        /// </summary>
        /// <param name="innerException">The exception that caused this one; its message is kept.</param>
        public LantavoPathException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
