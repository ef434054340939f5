namespace De.Lantavo.Common
{
    /// <summary>
    /// A target for job management, such as a cluster or a queue.
    /// </summary>
    public interface ILantavoTarget
    {
    }
}
