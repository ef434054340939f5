namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The functions that a host can execute on a printer.
    /// </summary>
    public enum LantavoOpenApiExecuteFunction
    {
    }
}
