namespace DRAREREX.System.Video.Controllers.Archive
{
    using DRAREREX.System.Video.Controllers.Archive.SearchFragments;

    public partial class ArchiveController
    {
        /// <summary>
        /// The search controller the fragment search panel follows (SearchFragmentsController: its search start and
        /// end, and whether bookmarks show in the results), beside the per-camera ones it starts.
        /// </summary>
        public ArchiveSearchFragmentController ArchiveSearchFragmentController { get; } = new ArchiveSearchFragmentController();
    }
}
