namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// How a source is written into an archive.
    /// </summary>
    public enum ArchiveWriteMode
    {
        Undefined,
        Standard,
        Permanent,
        ByAlarm,
        ByTimeWithBlocks,
        Custom,
        Replication,
        Reserve,
    }
}
