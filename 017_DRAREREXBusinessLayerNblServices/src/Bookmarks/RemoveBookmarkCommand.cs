/*
 * Queued command that asks the root's bookmark service to delete its bookmark.
 */
using System.Threading;
using System.Threading.Tasks;

using Norvivio.Bl.Bookmarks;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    public class RemoveBookmarkCommand : BaseBookmarkCommand
    {
        public RemoveBookmarkCommand(Bookmark bookmark)
            : base(bookmark)
        {
        }

        protected override async Task ExecuteServiceCommandAsync(CancellationToken token)
        {
            // A false result is only traced; nothing is thrown here, so this outcome does not take
            // an error path.
            if (!await Root.BookmarkService.RemoveBookmarkAsync(Bookmark, token).ConfigureAwait(false))
            {
                LogTrace("Remove failed. The bookmark has not been removed");
            }
        }
    }
}
