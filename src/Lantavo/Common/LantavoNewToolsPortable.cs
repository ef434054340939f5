using System;
using System.Globalization;
using System.Linq.Expressions;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Provides small helpers for argument names and exception messages.
    /// </summary>
    public static class LantavoNewToolsPortable
    {
        /// <summary>
        /// Gets the name of the member that the given lambda reads, e.g. "printerInfo" for <c>() => printerInfo</c>.
        /// </summary>
        /// <typeparam name="T">The type of the member.</typeparam>
        /// <param name="expression">The lambda that reads the member.</param>
        /// <returns>The name of the member.</returns>
        public static string GetMemberName<T>(Expression<Func<T>> expression)
        {
            return ((MemberExpression)expression.Body).Member.Name;
        }

        /// <summary>
        /// Formats an exception message with the invariant culture.
        /// </summary>
        /// <param name="format">The composite format string.</param>
        /// <param name="args">The objects to format.</param>
        /// <returns>The formatted message.</returns>
        public static string ExceptionFormat(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
