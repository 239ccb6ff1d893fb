/*
 * Keeps listeners informed of bookmark changes from two directions. Local add, update and remove
 * calls raise their event at once and then queue a server command on one shared
 * AsyncCommandProcessor. Separately, each root in the collection gets its own subscription to
 * server bookmark-changed notifications, which are batched, deduplicated by id and turned into the
 * same events. Command failures come back through CrudError with the attempted action, and a
 * completed command whose returned bookmark has another id raises BookmarkRemoved for the local
 * id. Disposing tears down the per-root subscriptions, then the processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Events;
using DynamicData;
using DynamicData.Kernel;
using Grpc.Core;
using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;

namespace DRAREREX.BusinessLayer.NblServices.Bookmarks
{
    public class BookmarkObserver : IBookmarkObserver, IDisposable
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<BookmarkObserver>();
        private readonly AsyncCommandProcessor _processor;
        /// <summary>
        /// Starts as Disposable.Empty so Dispose still works when setting up the root subscription
        /// threw in the constructor.
        /// </summary>
        private IDisposable _rootSubscription = Disposable.Empty;

        public BookmarkObserver(IRootCollection roots)
        {
            _processor = new AsyncCommandProcessor(nameof(BookmarkObserver), 0);
            subscribeToRoots(roots);
        }

        private void subscribeToRoots(IRootCollection roots)
        {
            // Only exceptions thrown while building the outer subscription land here; a Cancelled
            // RPC status is dropped silently, anything else is logged, and _rootSubscription stays
            // empty.
            try
            {
                // SubscribeMany creates one notification subscription per root as roots enter the
                // collection and disposes it when that root leaves or the outer subscription is
                // disposed.
                _rootSubscription = roots.Roots.Connect()
                    .SubscribeMany(root =>
                    {
                        Log.Debug($"Create bookmark observer for node {root.ConnectionNode.QualifiedNodeName}");
                        // This root's notifications are handed to onBookmarksChangedAsync in
                        // batches through BufferAsync with a 500 ms span; errors reaching
                        // RetryWithBackOff are logged with their failure count, and its delay
                        // function returns a fixed 250 ms whatever that count is.
                        var subscription = root.NotificationService.BookmarkChanged.Connect()
                            .BufferAsync((items, token) => onBookmarksChangedAsync(items, root, token), TimeSpan.FromMilliseconds(500))
                            .RetryWithBackOff((Exception onError, int failureCount) =>
                            {
                                Log.Error(onError, $"FailureCount={failureCount}");
                                return TimeSpan.FromMilliseconds(250);
                            })
                            .Subscribe();
                        return new CompositeDisposable(
                            subscription,
                            Disposable.Create(() => Log.Debug($"Dispose bookmark observer for node {root.ConnectionNode.QualifiedNodeName}")));
                    })
                    .Subscribe();
            }
            catch (RpcException ex)
            {
                if (ex.StatusCode != StatusCode.Cancelled)
                {
                    onError(ex);
                }
            }
            catch (Exception ex)
            {
                onError(ex);
            }
        }

        public event DataEventHandler<Bookmark> BookmarkAdded;
        public event DataEventHandler<Bookmark> BookmarkUpdated;
        public event DataEventHandler<string> BookmarkRemoved;
        public bool IsBusy => _processor.IsBusy;
        public event DataEventHandler<(Bookmark Bookmark, ChangeAction Action)> CrudError;

        /// <summary>
        /// The event is raised before the server call is queued, so listeners see the bookmark
        /// immediately; a later failure arrives through CrudError as ChangeAction.Add.
        /// </summary>
        public void AddBookmark(Bookmark bookmark)
        {
            var command = new CreateBookmarkCommand(bookmark);
            onBookmarkAdded(command.Bookmark);
            enqueue(command);
        }

        public void UpdateBookmark(Bookmark bookmark)
        {
            var command = new UpdateBookmarkCommand(bookmark);
            onBookmarkUpdated(command.Bookmark);
            enqueue(command);
        }

        /// <summary>
        /// Listeners get the removal by id before the server confirms it; a failure comes back
        /// through CrudError as ChangeAction.Remove.
        /// </summary>
        public void RemoveBookmark(Bookmark bookmark)
        {
            var command = new RemoveBookmarkCommand(bookmark);
            onBookmarkRemoved(bookmark.Id);
            enqueue(command);
        }

        /// <summary>
        /// Raises no event beforehand. Only a failure is reported, through CrudError as ChangeAction.Changed.
        /// </summary>
        public void SetExportedTime(Bookmark bookmark, DateTime exportedTimeUtc)
        {
            var command = new SetExportedTimeBookmarkCommand(bookmark, exportedTimeUtc);
            enqueue(command);
        }

        /// <summary>
        /// Handlers are attached before Enqueue so no completion or error can be missed even if the
        /// processor runs the command at once.
        /// </summary>
        private void enqueue(BaseBookmarkCommand command)
        {
            command.Completed += command_Completed;
            command.Error += command_Error;
            _processor.Enqueue(command);
        }

        /// <summary>
        /// SetExportedTimeBookmarkCommand has no case here, so its completion does nothing; only
        /// its failure is handled, in command_Error.
        /// </summary>
        private void command_Completed(object sender, EventArgs e)
        {
            switch (sender)
            {
                case CreateBookmarkCommand command:
                    completedCommand(command);
                    break;
                case UpdateBookmarkCommand command:
                    completedCommand(command);
                    break;
                case RemoveBookmarkCommand command:
                    completedCommand(command);
                    break;
            }
        }

        private void command_Error(object sender, EventArgs e)
        {
            switch (sender)
            {
                case CreateBookmarkCommand command:
                    onBookmarkCommandError(command.Bookmark, ChangeAction.Add);
                    break;
                case UpdateBookmarkCommand command:
                    onBookmarkCommandError(command.Bookmark, ChangeAction.Changed);
                    break;
                case SetExportedTimeBookmarkCommand command:
                    onBookmarkCommandError(command.Bookmark, ChangeAction.Changed);
                    break;
                case RemoveBookmarkCommand command:
                    onBookmarkCommandError(command.Bookmark, ChangeAction.Remove);
                    break;
            }
        }

        /// <summary>
        /// Compares the bookmark sent with the one the server returned: if NewBookmark is null or
        /// has a different id, listeners are told the local id was removed. Example: a local
        /// bookmark with id a coming back as b raises BookmarkRemoved(a).
        /// </summary>
        private void completedCommand(BaseBookmarkCommand command)
        {
            command.Completed -= command_Completed;
            if (command.Bookmark.Id != command.NewBookmark?.Id)
            {
                onBookmarkError(command.Bookmark.Id);
            }
        }

        #region Disposing

        /// <summary>
        /// Root subscriptions are disposed first so notification streams stop before the command
        /// processor goes away.
        /// </summary>
        public void Dispose()
        {
            _rootSubscription.Dispose();
            _processor.Dispose();
        }

        #endregion

        #region Data observing

        /// <summary>
        /// Handles one batch in a fixed order, removals, then additions, then changes, with one id
        /// set shared across the stages so each id is acted on once per batch and the earlier stage
        /// wins. Example: [Changed x, Added x, Removed y] raises BookmarkRemoved(y), then fetches x
        /// once and raises BookmarkAdded(x); the Changed entry for x is skipped.
        /// </summary>
        private async Task onBookmarksChangedAsync(IList<BookmarkChangedEvent> changes, IRootContainer root, CancellationToken token)
        {
            var completed = new HashSet<string>();
            // Removals need no server fetch, so they are raised synchronously; a handler exception
            // is logged for that id and the rest still run.
            changes.Where(c => c.Action == BookmarkChangedEvent.Types.ChangeAction.Removed).ForEach(c =>
            {
                if (!completed.Add(c.Id)) return;
                try
                {
                    onBookmarkRemoved(c.Id);
                }
                catch (Exception ex)
                {
                    logErrorChangeAction(c, root, ex);
                }
            });

            // Cancellation is checked only between stages (and passed into the fetches); removals
            // already raised are not undone.
            if (token.IsCancellationRequested) return;

            var updateChanges = new List<BookmarkChangedEvent>();
            changes.Where(c => c.Action == BookmarkChangedEvent.Types.ChangeAction.Added).ForEach(c =>
            {
                if (!completed.Add(c.Id)) return;
                updateChanges.Add(c);
            });
            if (updateChanges.Any())
            {
                await updateBookmarksAsync(updateChanges, root, token).ConfigureAwait(false);
            }

            if (token.IsCancellationRequested) return;

            // The list is reused for the Changed stage, so it is cleared only after the Added
            // fetches have finished.
            updateChanges.Clear();
            changes.Where(c => c.Action == BookmarkChangedEvent.Types.ChangeAction.Changed).ForEach(c =>
            {
                if (!completed.Add(c.Id)) return;
                updateChanges.Add(c);
            });
            if (updateChanges.Any())
            {
                await updateBookmarksAsync(updateChanges, root, token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// All fetches of a stage run concurrently; if any rethrows, Task.WhenAll faults and the
        /// exception leaves onBookmarksChangedAsync, skipping the later stages.
        /// </summary>
        private async Task updateBookmarksAsync(IList<BookmarkChangedEvent> changes, IRootContainer root, CancellationToken token)
        {
            await Task.WhenAll(changes.Select(e =>
                    updateBookmarkAsync(e, root, token)))
                .ConfigureAwait(false);
        }

        private async Task updateBookmarkAsync(BookmarkChangedEvent changeEvent, IRootContainer root, CancellationToken token)
        {
            // Removals never reach this point. The guard drops anything but Added and Changed.
            if (!changeEvent.Action.In(BookmarkChangedEvent.Types.ChangeAction.Changed, BookmarkChangedEvent.Types.ChangeAction.Added)) return;
            try
            {
                // The event carries only an id, so the current bookmark is fetched from this
                // root's service; a null result raises nothing.
                var bookmark = await root.BookmarkService.GetBookmarkAsync(changeEvent.Id, token).ConfigureAwait(false);
                if (bookmark == null) return;
                if (changeEvent.Action == BookmarkChangedEvent.Types.ChangeAction.Added)
                {
                    onBookmarkAdded(bookmark);
                    return;
                }

                onBookmarkUpdated(bookmark);
            }
            catch (TaskCanceledException)
            {
            }
            catch (RpcException ex)
            {
                // Cancelled and Unimplemented are ignored; other RPC failures are logged and
                // rethrown so they leave the batch, while non-RPC exceptions below are only
                // logged.
                if (!ex.Status.StatusCode.In(StatusCode.Cancelled, StatusCode.Unimplemented))
                {
                    onError(ex, "BookmarkChangedEvent execution failed");
                    throw;
                }
            }
            catch (Exception ex)
            {
                logErrorChangeAction(changeEvent, root, ex);
            }
        }

        private void logErrorChangeAction(BookmarkChangedEvent changeEvent, IRootContainer root, Exception ex)
        {
            Log.Error(ex, $"The bookmark has not been updated, bookmark.id={changeEvent.Id}, action={changeEvent.Action}, node={root.ConnectionNode.QualifiedNodeName}");
        }

        #endregion

        #region Events

        private void onBookmarkAdded(Bookmark bookmark)
        {
            CallHelper.Call(BookmarkAdded, this, bookmark);
        }

        private void onBookmarkUpdated(Bookmark bookmark)
        {
            CallHelper.Call(BookmarkUpdated, this, bookmark);
        }

        private void onBookmarkCommandError(Bookmark bookmark, ChangeAction action)
        {
            CallHelper.Call(this, CrudError, (bookmark, action));
        }

        private void onBookmarkRemoved(string id)
        {
            CallHelper.Call(BookmarkRemoved, this, id);
        }

        private void onBookmarkError(string id)
        {
            onBookmarkRemoved(id);
        }

        private static void onError(Exception error, string additional = "")
        {
            Log.Error(error, $"Bookmark observing failed. {additional}");
        }

        #endregion
    }
}
