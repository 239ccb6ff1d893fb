namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// A playback group of the monitor (archive or jitter) that a media source group holds and destroys.
    /// </summary>
    internal interface IGroup
    {
        void Destroy();
    }
}
