namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The counters of a printer that a host can reset.
    /// </summary>
    public enum LantavoOpenApiCounters
    {
    }
}
