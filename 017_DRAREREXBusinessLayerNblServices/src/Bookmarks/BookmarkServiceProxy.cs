/*
 * Wraps the bookmark gRPC service of one root: each call builds a request, takes a deadline from
 * the root's DeadlineService for the kind of operation, and runs it through the root's Grpc
 * executor. Every method treats an Unimplemented status as a missing server feature, logging a
 * warning and returning an empty result (array, null or false), while other RPC errors are
 * rethrown to the caller. Bookmarks returned by get, create and update pass through transform,
 * which turns an empty id into null and applies the root's domain name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Primitive;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

using Google.Protobuf.WellKnownTypes;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    public class BookmarkServiceProxy : IBookmarkServiceProxy
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<BookmarkServiceProxy>();
        private readonly IRootContainer _root;

        public BookmarkServiceProxy(IRootContainer root)
        {
            _root = root;
        }

        /// <summary>
        /// Pages are gathered through ListBookmarkIterator into one list; if Unimplemented is
        /// raised partway, the bookmarks gathered so far are returned rather than an empty array.
        /// </summary>
        public async Task<Bookmark[]> ListBookmarksAsync(Filter filter, TimeRange period, CancellationToken token)
        {
            var bookmarks = new List<Bookmark>();
            try
            {
                var request = new ListBookmarksRequest
                {
                    Range = period.LocalToTimeRangeTS(),
                    Filter = filter,
                    Mode = new DisplayMode()
                    {
                        Track = true
                    }
                };

                // await using disposes the iterator asynchronously even when iteration throws.
                await using var bookmarkIterator = new ListBookmarkIterator(_root, request, token);
                await bookmarkIterator.ForEachAsync(current => bookmarks.AddRange(current), token).ConfigureAwait(false);
            }
            catch (RpcException ex) when (ex.StatusCode != StatusCode.Unimplemented)
            {
                // throw; keeps the original stack, and the filter above means only Unimplemented
                // reaches the next catch.
                throw;
            }
            catch (RpcException)
            {
                Log.Warn("BookmarkService is not implemented by server");
            }

            return bookmarks.ToArray();
        }

        /// <summary>
        /// NotFound and Unimplemented both yield null, so a caller cannot tell a missing bookmark
        /// from an unsupported service; only Unimplemented is logged. The read uses the List
        /// deadline.
        /// </summary>
        public async Task<Bookmark> GetBookmarkAsync(string id, CancellationToken token)
        {
            try
            {
                var response = await _root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, GetBookmarkResponse>(client => client.GetBookmarkAsync(
                    new GetBookmarkRequest {Id = id,
                        Mode = new DisplayMode()
                        {
                            Track = true
                        }
                    },
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.List), cancellationToken: token)).ConfigureAwait(false);
                // The response may hold a bookmark with an empty id, which transform turns into
                // null.
                return transform(response.Bookmark);
            }
            catch (RpcException ex) when (ex.StatusCode == StatusCode.NotFound ||
                                          ex.StatusCode == StatusCode.Unimplemented)
            {
                if (ex.StatusCode == StatusCode.Unimplemented)
                {
                    Log.Warn("BookmarkService is not implemented by server");
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the server's copy, which may carry a different id than the one sent; null means
        /// the service is unimplemented or the returned bookmark has an empty id.
        /// </summary>
        public async Task<Bookmark> CreateBookmarkAsync(Bookmark bookmark, CancellationToken token)
        {
            try
            {
                var response = await _root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, CreateBookmarkResponse>(client => client.CreateBookmarkAsync(
                    new CreateBookmarkRequest { Bookmark = bookmark },
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Add), cancellationToken: token)).ConfigureAwait(false);
                return transform(response.Bookmark);
            }
            catch (RpcException ex)
            when(ex.StatusCode != StatusCode.Unimplemented)
            {
                throw;
            }
            catch (RpcException)
            {
                Log.Warn("BookmarkService is not implemented by server. Bookmark not created");
            }

            return null;
        }

        /// <summary>
        /// Same contract as CreateBookmarkAsync: the server's transformed copy, or null.
        /// </summary>
        public async Task<Bookmark> UpdateBookmarkAsync(Bookmark bookmark, CancellationToken token)
        {
            try
            {
                var response = await _root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, UpdateBookmarkResponse>(client => client.UpdateBookmarkAsync(
                    new UpdateBookmarkRequest { Bookmark = bookmark },
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Update), cancellationToken: token)).ConfigureAwait(false);
                return transform(response.Bookmark);
            }
            catch (RpcException ex)
            when (ex.StatusCode != StatusCode.Unimplemented)
            {
                throw;
            }
            catch (RpcException)
            {
                Log.Warn("BookmarkService is not implemented by server. Bookmark not updated");
            }

            return null;
        }

        /// <summary>
        /// Uses the Update deadline; true once the delete call has returned, false only when the
        /// service is unimplemented.
        /// </summary>
        public async Task<bool> RemoveBookmarkAsync(Bookmark bookmark, CancellationToken token)
        {
            try
            {
                await _root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, DeleteBookmarkResponse>(client => client.DeleteBookmarkAsync(
                    new DeleteBookmarkRequest { Id = bookmark.Id },
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Update), cancellationToken: token)).ConfigureAwait(false);
                return true;
            }
            catch (RpcException ex)
            when (ex.StatusCode != StatusCode.Unimplemented)
            {
                throw;
            }
            catch (RpcException)
            {
                Log.Warn("BookmarkService is not implemented by server. Bookmark not deleted");
            }

            return false;
        }

        /// <summary>
        /// ToTimestamp requires a DateTime of kind Utc and throws otherwise; the request carries
        /// only the id and the time, not the whole bookmark.
        /// </summary>
        public async Task<bool> SetExportedTimeAsync(Bookmark bookmark, DateTime exportedTimeUtc, CancellationToken token)
        {
            try
            {
                await _root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, SetExportedTimeResponse>(client => client.SetExportedTimeAsync(
                    new SetExportedTimeRequest
                    {
                        Id = bookmark.Id,
                        ExportedTime = exportedTimeUtc.ToTimestamp()
                    },
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Update), cancellationToken: token)).ConfigureAwait(false);
                return true;
            }
            catch (RpcException ex)
            when (ex.StatusCode != StatusCode.Unimplemented)
            {
                throw;
            }
            catch (RpcException)
            {
                Log.Warn("BookmarkService is not implemented by server. Bookmark not updated");
            }

            return false;
        }

        public async Task<Bookmark> RenderTrackAsync(Bookmark bookmark, CancellationToken token)
        {
            try
            {
                var response = await _root.Grpc.ExecuteAsync<BookmarkService.BookmarkServiceClient, RenderTrackResponse>(client => client.RenderTrackAsync(
                    new RenderTrackRequest { Bookmark = bookmark },
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.List), cancellationToken: token)).ConfigureAwait(false);
                // Returned as is, without transform, so the domain name is not applied and an
                // empty id is not turned into null.
                return response.Bookmark;
            }
            catch (RpcException ex)
                when (ex.StatusCode != StatusCode.Unimplemented)
            {
                throw;
            }
            catch (RpcException)
            {
                Log.Warn("BookmarkService.RenderTrack is not implemented by server");
            }

            return null;
        }

        /// <summary>
        /// Modifies the bookmark in place through Update with the root's domain name and returns
        /// the same instance; a null bookmark or an empty id gives null.
        /// </summary>
        private Bookmark transform(Bookmark bookmark)
        {
            if (bookmark is null || bookmark.Id?.IsNullOrEmpty() == true)
            {
                return null;
            }

            bookmark.Update(_root.DomainName);
            return bookmark;
        }
    }
}
