namespace garvito.ngp.BusinessLayer.Archive
{
    /// <summary>
    /// State of the playback of archive recordings. Playing is another name of Play.
    /// ControllerNotFound: the server found no playback controller for the sources.
    /// </summary>
    public enum ArchiveIteratorState
    {
        Stop,
        Play,
        Paused,
        ControllerNotFound,
        Playing = Play,
    }
}
