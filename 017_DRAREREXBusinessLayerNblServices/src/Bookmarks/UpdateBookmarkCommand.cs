using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    public class UpdateBookmarkCommand : BaseBookmarkCommand
    {
        public UpdateBookmarkCommand(Bookmark bookmark)
            : base(bookmark)
        {
        }

        /// <summary>
        /// NewBookmark is the bookmark as the server stored it; null when it has no bookmark service.
        /// </summary>
        protected override async Task ExecuteServiceCommandAsync(CancellationToken token)
        {
            NewBookmark = await Root.BookmarkService.UpdateBookmarkAsync(Bookmark, token).ConfigureAwait(false);
            if (NewBookmark == null)
                LogTrace("Update failed. The bookmark has not been updated");
        }
    }
}
