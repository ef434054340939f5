namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The types of printer-specific modules.
    /// </summary>
    public enum LantavoModuleType
    {
        /// <summary>
        /// A media module.
        /// </summary>
        Media,

        /// <summary>
        /// A bidi module.
        /// </summary>
        Bidi
    }
}
