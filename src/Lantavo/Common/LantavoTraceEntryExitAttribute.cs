using System;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Marks a method or constructor whose entry and exit are to be traced; nothing weaves it here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class LantavoTraceEntryExitAttribute : Attribute
    {
    }
}
