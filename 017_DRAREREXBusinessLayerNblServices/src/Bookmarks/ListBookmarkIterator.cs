using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    /// <summary>
    /// Pages through the bookmarks of one root, passing NextPageToken back as PageToken for each
    /// following call.
    /// </summary>
    internal class ListBookmarkIterator : Iterators.BaseListIterator<Bookmark, ListBookmarksRequest, ListBookmarksResponse>
    {
        public ListBookmarkIterator(IRootContainer root, ListBookmarksRequest request, CancellationToken token) : base(root, request, token) {}

        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override Task<ListBookmarksResponse> Call(CancellationToken token) =>
            Root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, ListBookmarksResponse>(
                client => client.ListBookmarksAsync(Request, null, Root.DeadlineService.Deadline(client, EServiceOpertions.List), token));

        protected override void SetPageToken() { Request.PageToken = NextPageToken; }

        public override IReadOnlyList<Bookmark> Current => Response?.Items;
    }
}
