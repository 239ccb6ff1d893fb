/*
 * Wraps a bookmark update as a command that records when the bookmark was exported, passing the
 * UTC timestamp to the root bookmark service when it runs.
 */
using DRAREREX.Framework.BaseUtils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Bookmarks;
namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    public class SetExportedTimeBookmarkCommand : BaseBookmarkCommand
    {
        private readonly DateTime _exportedTimeUtc;

        public SetExportedTimeBookmarkCommand(Bookmark bookmark, DateTime exportedTimeUtc) : base(bookmark)
        {
            _exportedTimeUtc = exportedTimeUtc;
            // The trace shows only the short date form of the timestamp, so the time of day is not
            // logged.
            LogTrace("exportedTimeUtc=" + exportedTimeUtc.ToShortDateString());
        }

        protected override async Task ExecuteServiceCommandAsync(CancellationToken token)
        {
            // A false result from the service is only traced, not thrown, so callers see the
            // command complete even when the bookmark is left unchanged.
            if (!await Root.BookmarkService.SetExportedTimeAsync(Bookmark, _exportedTimeUtc, token).ConfigureAwait(false))
                LogTrace("SetExportedTime failed. The bookmark has not been updated");
        }
    }
}
