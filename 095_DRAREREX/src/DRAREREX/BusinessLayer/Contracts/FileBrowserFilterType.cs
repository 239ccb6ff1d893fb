namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// None is zero, so a default value means no filter.
    /// </summary>
    public enum FileBrowserFilterType
    {
        /// <summary>
        /// Default (collection or all file)
        /// </summary>
        None,
        /// <summary>
        /// Archives
        /// </summary>
        Archive,

        /// <summary>
        /// Audio
        /// </summary>
        Audio,

        /// <summary>
        /// Watermark
        /// </summary>
        Watermark,

        /// <summary>
        /// The name 017's ComputationalFileBrowserFilterAttribute gives the archive files (*.afs).
        /// </summary>
        AFS = Archive
    }
}
