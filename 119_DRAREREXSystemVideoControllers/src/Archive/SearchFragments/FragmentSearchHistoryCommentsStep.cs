/*
 * Search-history step that carries the comments text entered for a fragment search, tagged with
 * the Comments switcher type.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;


namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    /// <summary>
    /// User can specify Comments text.
    /// </summary>
    public class FragmentSearchHistoryCommentsStep : FragmentSearchHistoryBaseStep
    {
        public string CommentsText { get; set; }

        public FragmentSearchHistoryCommentsStep(string commentsText)
            : base(SearchFragmentSwitcherType.Comments, true, false)
        {
            CommentsText = commentsText;
        }
    }
}
