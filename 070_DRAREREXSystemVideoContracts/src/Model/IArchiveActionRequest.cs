namespace DRAREREX.System.Video.Contracts.Model
{
    /// <summary>
    /// A request for an action on archive records (export to a file, replication) that an
    /// archive action processor takes; the processor picks the requests of its own kind.
    /// </summary>
    public interface IArchiveActionRequest
    {
    }
}
