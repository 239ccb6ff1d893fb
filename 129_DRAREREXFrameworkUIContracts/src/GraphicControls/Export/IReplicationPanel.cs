namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Export
{
    /// <summary>
    /// Progress panel of an archive replication.
    /// </summary>
    public interface IReplicationPanel : IArchiveActionProgressPanel
    {
    }
}
