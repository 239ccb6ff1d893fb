// Stand-in for the server's bookmark service: the bookmarks the client creates, held in memory. A new one keeps the id
// the client gave it (none: a new id) and gets its creation time and user; each creation, change and removal is sent on
// the event channel (a bookmark change, to the bookmark's cameras) and printed. A list takes the bookmarks whose range meets the
// request's, of one of the filter's cameras (none: any), whose message holds the filter's (any case), in pages of the page
// size (0: one page) after the page token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Events;
using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;
using ChangeAction = Norvivio.Bl.Events.BookmarkChangedEvent.Types.ChangeAction;

namespace NgpServer
{
    internal class BookmarkServiceImpl : BookmarkService.BookmarkServiceBase
    {
        private readonly State _state;
        private readonly EventStore _events;
        private readonly Dictionary<string, Bookmark> _bookmarks = new Dictionary<string, Bookmark>();

        public BookmarkServiceImpl(State state, EventStore events)
        {
            _state = state;
            _events = events;
        }

        public override Task<ListBookmarksResponse> ListBookmarks(ListBookmarksRequest request, ServerCallContext context)
        {
            var cameras = request.Filter?.CameraAccessPoints ?? new Google.Protobuf.Collections.RepeatedField<string>();
            var message = request.Filter?.Message ?? "";
            List<Bookmark> found;
            lock (_bookmarks)
                found = _bookmarks.Values.Where(b => (request.Range == null || b.Range == null
                        || b.Range.BeginTime <= request.Range.EndTime && b.Range.EndTime >= request.Range.BeginTime)
                    && (cameras.Count == 0 || cameras.Any(camerasOf(b).Contains))
                    && b.Message.IndexOf(message, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderBy(b => b.CreationTime).Select(b => b.Clone()).ToList();
            var skip = request.PageToken == "" ? 0 : int.Parse(request.PageToken);
            var size = request.PageSize > 0 ? request.PageSize : found.Count;
            var response = new ListBookmarksResponse { Items = { found.Skip(skip).Take(size) } };
            if (skip + size < found.Count)
                response.NextPageToken = (skip + size).ToString();
            return Task.FromResult(response);
        }

        public override Task<GetBookmarkResponse> GetBookmark(GetBookmarkRequest request, ServerCallContext context)
        {
            lock (_bookmarks)
                return Task.FromResult(new GetBookmarkResponse { Bookmark = find(request.Id).Clone() });
        }

        public override Task<CreateBookmarkResponse> CreateBookmark(CreateBookmarkRequest request, ServerCallContext context)
        {
            var bookmark = request.Bookmark.Clone();
            bookmark.Id = bookmark.Id == "" ? Guid.NewGuid().ToString() : bookmark.Id;
            bookmark.CreationTime = Timestamp.FromDateTime(DateTime.UtcNow);
            bookmark.Timestamp = bookmark.Timestamp ?? bookmark.CreationTime;
            bookmark.UserId = _state.SessionUser(context)?.Index ?? "";
            lock (_bookmarks)
                _bookmarks[bookmark.Id] = bookmark;
            changed(bookmark, ChangeAction.Added);
            return Task.FromResult(new CreateBookmarkResponse { Bookmark = bookmark.Clone() });
        }

        public override Task<UpdateBookmarkResponse> UpdateBookmark(UpdateBookmarkRequest request, ServerCallContext context)
        {
            var bookmark = request.Bookmark.Clone();
            lock (_bookmarks)
            {
                var old = find(bookmark.Id);
                bookmark.CreationTime = old.CreationTime;
                bookmark.UserId = old.UserId;
                _bookmarks[bookmark.Id] = bookmark;
            }
            changed(bookmark, ChangeAction.Changed);
            return Task.FromResult(new UpdateBookmarkResponse { Bookmark = bookmark.Clone() });
        }

        public override Task<DeleteBookmarkResponse> DeleteBookmark(DeleteBookmarkRequest request, ServerCallContext context)
        {
            Bookmark bookmark;
            lock (_bookmarks)
            {
                bookmark = find(request.Id);
                _bookmarks.Remove(request.Id);
            }
            changed(bookmark, ChangeAction.Removed);
            return Task.FromResult(new DeleteBookmarkResponse());
        }

        public override Task<SetExportedTimeResponse> SetExportedTime(SetExportedTimeRequest request, ServerCallContext context)
        {
            lock (_bookmarks)
                find(request.Id).ExportedTime = request.ExportedTime;
            return Task.FromResult(new SetExportedTimeResponse());
        }

        private Bookmark find(string id)
        {
            return _bookmarks.TryGetValue(id, out var bookmark) ? bookmark : throw new RpcException(new Status(StatusCode.NotFound, "No bookmark " + id));
        }

        private static string[] camerasOf(Bookmark bookmark)
        {
            return bookmark.CameraDescriptions?.Descriptions.Select(d => d.CameraAccessPoint).ToArray() ?? new string[0];
        }

        private void changed(Bookmark bookmark, ChangeAction action)
        {
            Console.WriteLine($"Bookmark {bookmark.Id}: {action}, cameras {string.Join(",", camerasOf(bookmark))}, range {bookmark.Range}, message '{bookmark.Message}'");
            _events.Send(EEventType.EtBookmarkChangedEvent, new BookmarkChangedEvent { Id = bookmark.Id, Action = action }, camerasOf(bookmark));
        }
    }
}
