using System;

namespace De.Lantavo.Exceptions
{
    /// <summary>
    /// Thrown when a printer file is read and the file cannot be accessed.
    /// </summary>
    public class LantavoAccessException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoAccessException"/> class with the exception that caused it.
        /// </summary>
        /// <param name="innerException">The exception that caused this one; its message is kept.</param>
        public LantavoAccessException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
