namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A handle to a bidi connection to a printer.
    /// </summary>
    public interface ILantavoBidiHandle
    {
    }
}
