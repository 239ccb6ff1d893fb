/*
 * Asynchronous bookmark service calls, each of which can be cancelled by its token. Create,
 * update, get and render return a Bookmark, remove and SetExportedTime return a success flag, and
 * listing takes a filter and a time range and returns an array.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.Utility;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    public interface IBookmarkServiceProxy
    {
        Task<Bookmark> CreateBookmarkAsync(Bookmark bookmark, CancellationToken token);
        Task<Bookmark> UpdateBookmarkAsync(Bookmark bookmark, CancellationToken token);
        Task<bool> RemoveBookmarkAsync(Bookmark bookmark, CancellationToken token);
        Task<Bookmark[]> ListBookmarksAsync(Filter filter, TimeRange period, CancellationToken token);
        Task<Bookmark> GetBookmarkAsync(string id, CancellationToken token);
        Task<bool> SetExportedTimeAsync(Bookmark bookmark, DateTime exportedTimeUtc, CancellationToken token);
        Task<Bookmark> RenderTrackAsync(Bookmark bookmark, CancellationToken token);
    }
}
