/*
 * Connects the bookmarks of one video channel to its on-screen parts and keeps them in step. The
 * constructor builds an editor overlay, a primitive builder, a play presenter, a dialog controller
 * and a button controller, and wires their events to this class. Bookmarks created, changed or
 * removed in the dialog go to the shared bookmark observer. The observer's own events rewrite the
 * channel's video data bookmark list, and that list's BookmarksChanged event makes the presenter
 * replay it. Outside live mode, channel time changes move the presenter's current time. Dispose
 * detaches the handlers and disposes the parts it created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using Norvivio.Bl.Bookmarks;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    public class BookmarkController : IBookmarkController
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<BookmarkController>();

        /// <summary>
        /// Raised with a target time when either the play presenter or the dialog controller asks
        /// to change position.
        /// </summary>
        public event DataEventHandler<DateTime> GoToBookmarkTimeRequested;
        /// <summary>
        /// Carries the Bookmark held by the view the presenter asked to export, not the view
        /// itself.
        /// </summary>
        public event DataEventHandler<Norvivio.Bl.Bookmarks.Bookmark> ExportRequested;
        /// <summary>
        /// The view sent by the presenter is not passed on; subscribers only learn that a list was
        /// requested.
        /// </summary>
        public event EventHandler OpenListRequested;

        /// <summary>
        /// Skin identifier handed to the graphic controls factory when the editor is created in
        /// createEditor.
        /// </summary>
        public const String BOOKMARK_PRIMITIVE_EDITOR_SKIN_ID = "{3F3A2520-17CE-4886-A384-920F292D8F12}";

        private readonly IVideoChannel _videoChannel;
        /// <summary>
        /// Not readonly because videoChannel_VideoDataChanged replaces it. It may be null, so every
        /// use here either checks it or uses a null-conditional access.
        /// </summary>
        private IVideoData _videoData;

        private readonly BookmarkPlayPresenter _playPresenter;
        private readonly BookmarkPrimitiveBuilder _bookmarkPrimitiveBuilder;

        private readonly IVideoChannelElementsView _elementsView;
        private readonly BookmarkButtonController _bookmarkButtonController;
        private readonly BookmarkDialogController _bookmarkDialogController;

        /// <summary>
        /// Assigned once by createEditor during construction, then shared with the play presenter
        /// and the dialog controller.
        /// </summary>
        private IBookmarkPrimitiveEditor _editor;

        private readonly IBookmarkObserver _bookmarkObserver;
        /// <summary>
        /// Stays null when no business-layer provider or policy stream is found; Dispose therefore
        /// disposes it with a null-conditional call.
        /// </summary>
        private IDisposable _securityPolicySubscription;

        // Default bookmark length, minutes
        private const Int32 DEFAULT_BOOKMARK_MIN = 5;
        /// <summary>
        /// Half-width in milliseconds of the window around the presenter's play time that
        /// updateBookmarkData uses to decide whether a bookmark is kept.
        /// </summary>
        private const int PREVIEW_BOOKMARK_TIME_INTERVAL = 1000;

        public BookmarkController(IVideoChannel videoChannel, IVideoChannelElementsView elementsView, IGraphicControlsFactory factory)
        {
            // The factory is only checked and used during construction; it is not stored in a
            // field.
            Guard.ArgumentNotNull(factory, nameof(factory));

            _videoChannel = Guard.ArgumentNotNull(videoChannel, nameof(videoChannel));
            _videoData = _videoChannel.VideoData;
            _elementsView = Guard.ArgumentNotNull(elementsView, nameof(elementsView));

            // The observer comes from the service locator, and construction throws if none is
            // registered. Dispose only detaches from it and does not dispose it.
            _bookmarkObserver = Guard.ArgumentNotNull(
                ServiceLocator.GetInstance<IBookmarkObserver>(),
                "BookmarkObserver");
            _bookmarkObserver.BookmarkAdded += bookmarkObserver_BookmarkAdded;
            _bookmarkObserver.BookmarkUpdated += bookmarkObserver_BookmarkUpdated;
            _bookmarkObserver.BookmarkRemoved += bookmarkObserver_BookmarkRemoved;

            _bookmarkButtonController = new BookmarkButtonController(_videoChannel, _elementsView.BookmarkButton);
            _bookmarkButtonController.BookmarkDialogShowRequested += commentButtonController_CommentDialogShowRequested;

            // Must run before the presenter and dialog controller are built, because both take
            // _editor; moving it later would hand them null.
            createEditor(factory);

            _bookmarkPrimitiveBuilder =
                new BookmarkPrimitiveBuilder(factory.BookmarkPrimitiveFactory,
                    _videoChannel.View.VideoFrame.DrawingArea);

            // Initialize privacy mask renderer after _bookmarkPrimitiveBuilder is created
            _bookmarkPrimitiveBuilder.BuildPrivacyMaskRenderer(_videoChannel.View.VideoFrame);

            // The presenter receives the same editor and builder as the dialog controller, so both
            // work on one overlay.
            _playPresenter = new BookmarkPlayPresenter(_videoChannel.Camera, _editor, factory, _bookmarkPrimitiveBuilder);
            _playPresenter.GoToCommentTimeRequested += playPresenter_GoToCommentTimeRequested;
            _playPresenter.EditBookmarkRequest += playPresenter_EditBookmarkRequest;
            _playPresenter.RemoveBookmarkRequest += playPresenter_RemoveBookmarkRequest;
            _playPresenter.ExportRequest += playPresenter_ExportRequest;
            _playPresenter.OpenListRequest += playPresenter_OpenListRequest;

            _bookmarkDialogController = new BookmarkDialogController(videoChannel, factory, _editor, _bookmarkPrimitiveBuilder);
            _bookmarkDialogController.BookmarkAdded += bookmarkDialogController_BookmarkAdded;
            _bookmarkDialogController.BookmarkChanged += bookmarkDialogController_BookmarkChanged;
            _bookmarkDialogController.BookmarkRemoved += bookmarkDialogController_BookmarkRemoved;
            _bookmarkDialogController.DialogClosed += commentDialogController_DialogClosed;
            _bookmarkDialogController.ChangePositionRequested += commentDialogController_ChangePositionRequested;

            // Attaches to channel time and video data changes, and also to BookmarksChanged of the
            // current video data when there is any.
            subscribeOnVideoChannel();

            _editor.Controls.ControlAdded += editor_ControlAdded;
            _editor.Controls.ControlRemoved += editor_ControlRemoved;

            // The editor starts hidden unless it already holds controls; the ControlAdded and
            // ControlRemoved handlers above keep this rule up to date later.
            setEditorVisibility();

            // Subscribe to security policy changes
            subscribeToSecurityPolicyChanges();
        }

        /// <summary>
        /// Each non-null policy pushed by the observable rebuilds the privacy mask renderer on the
        /// video frame; null policies are ignored. A missing provider or stream leaves no
        /// subscription, and an exception during lookup or subscribing is logged, not rethrown, so
        /// construction still finishes.
        /// </summary>
        private void subscribeToSecurityPolicyChanges()
        {
            try
            {
                var securityManager = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.MainSecurityManager;
                if (securityManager?.SecurityPolicy != null)
                {
                    // Subscribe to security policy changes
                    _securityPolicySubscription = securityManager.SecurityPolicy
                        .Subscribe(policy =>
                        {
                            if (policy != null)
                            {
                                // Update privacy mask renderer when policy changes
                                _bookmarkPrimitiveBuilder.BuildPrivacyMaskRenderer(_videoChannel.View.VideoFrame);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Log error but don't throw - security subscription is optional
                Log.Warn(ex, "Failed to subscribe to security policy changes for privacy mask rendering");
            }
        }

        private void playPresenter_OpenListRequest(object sender, DataEventArgs<IBookmarkView> e)
        {
            CallHelper.Call(this, OpenListRequested);
        }

        /// <summary>
        /// The dialog is opened for the view's bookmark, and then the presenter replays the current
        /// video data list.
        /// </summary>
        private void playPresenter_EditBookmarkRequest(object sender, DataEventArgs<IBookmarkView> e)
        {
            _bookmarkDialogController.Edit(e.Data);
            updateBookmarks();
        }

        private void playPresenter_RemoveBookmarkRequest(object sender, DataEventArgs<IBookmarkView> e)
        {
            _bookmarkDialogController.Remove(e.Data);
            updateBookmarks();
        }

        private void playPresenter_ExportRequest(object sender, DataEventArgs<IBookmarkView> e)
        {
            CallHelper.Call(this, ExportRequested, e.Data.Bookmark);
        }

        /// <summary>
        /// Handlers are detached before the owned parts are disposed, and the comment container is
        /// emptied before the presenter's bookmarks are cleared.
        /// </summary>
        public void Dispose()
        {
            _bookmarkObserver.BookmarkAdded -= bookmarkObserver_BookmarkAdded;
            _bookmarkObserver.BookmarkUpdated -= bookmarkObserver_BookmarkUpdated;
            _bookmarkObserver.BookmarkRemoved -= bookmarkObserver_BookmarkRemoved;

            _editor.Controls.ControlAdded -= editor_ControlAdded;
            _editor.Controls.ControlRemoved -= editor_ControlRemoved;
            // The container that createEditor filled is emptied, and clearComments then passes
            // null to the presenter.
            _elementsView.ClearCommentContainer();
            clearComments();

            unsubscribeFromVideoChannel();

            _playPresenter.RemoveBookmarkRequest -= playPresenter_RemoveBookmarkRequest;
            _playPresenter.EditBookmarkRequest -= playPresenter_EditBookmarkRequest;
            _playPresenter.GoToCommentTimeRequested -= playPresenter_GoToCommentTimeRequested;
            _playPresenter.ExportRequest -= playPresenter_ExportRequest;
            _playPresenter.OpenListRequest -= playPresenter_OpenListRequest;

            _bookmarkDialogController.DialogClosed -= commentDialogController_DialogClosed;
            _bookmarkDialogController.BookmarkAdded -= bookmarkDialogController_BookmarkAdded;
            _bookmarkDialogController.BookmarkChanged -= bookmarkDialogController_BookmarkChanged;
            _bookmarkDialogController.ChangePositionRequested -= commentDialogController_ChangePositionRequested;

            _bookmarkButtonController.BookmarkDialogShowRequested -= commentButtonController_CommentDialogShowRequested;

            // The policy subscription is ended before the builder it rebuilds is disposed at the
            // end of this method.
            _securityPolicySubscription?.Dispose();
            _editor.Dispose();
            _playPresenter.Dispose();
            _bookmarkButtonController.Dispose();
            _bookmarkDialogController.Dispose();
            _bookmarkPrimitiveBuilder.Dispose();
        }

        /// <summary>
        /// Uses the caller's range and cameras as given. Unlike the parameterless overload, it
        /// neither stops archive playback nor derives a range.
        /// </summary>
        public void ShowBookmarkDialog(TimeRange range, String[] cameras)
        {
            _bookmarkDialogController.Show(range, cameras);
            commentEditingStateChanged();
        }

        /// <summary>
        /// Archive playback is stopped first. getBookmarkRange then derives the range from the
        /// current state, and no camera list is passed.
        /// </summary>
        public void ShowBookmarkDialog()
        {
            _videoChannel.ArchiveWatcher.StopArchivePlayback();
            _bookmarkDialogController.Show(getBookmarkRange(), null);
            commentEditingStateChanged();
        }

        /// <summary>
        /// Added and updated bookmarks take the same path: any copy with the same Id is dropped,
        /// and the new one is put back only if it falls inside the preview window.
        /// </summary>
        private void bookmarkObserver_BookmarkAdded(object sender, DataEventArgs<Norvivio.Bl.Bookmarks.Bookmark> e)
        {
            Norvivio.Bl.Bookmarks.Bookmark bookmark = e.Data;
            updateBookmarkData(bookmark, true, b => b.Id == bookmark.Id);
        }

        private void bookmarkObserver_BookmarkUpdated(object sender, DataEventArgs<Norvivio.Bl.Bookmarks.Bookmark> e)
        {
            Norvivio.Bl.Bookmarks.Bookmark bookmark = e.Data;
            updateBookmarkData(bookmark, true, b => b.Id == bookmark.Id);
        }

        /// <summary>
        /// Works on a copy of the list, treating a null list as empty, and assigns the copy back.
        /// Nothing is assigned when there is no video data or the Id is unknown.
        /// </summary>
        private void bookmarkObserver_BookmarkRemoved(object sender, DataEventArgs<string> e)
        {
            if (_videoData == null)
            {
                return;
            }

            List<Norvivio.Bl.Bookmarks.Bookmark> bookmarks = new List<Norvivio.Bl.Bookmarks.Bookmark>(_videoData.BookmarkData.Bookmarks ?? Enumerable.Empty<Norvivio.Bl.Bookmarks.Bookmark>());
            Norvivio.Bl.Bookmarks.Bookmark bookmarkForRemove = bookmarks.FirstOrDefault(b => b.Id == e.Data);
            if (bookmarkForRemove == null)
            {
                return;
            }

            bookmarks.Remove(bookmarkForRemove);
            _videoData.BookmarkData.Bookmarks = bookmarks;
        }

        /// <summary>
        /// In live state the presenter's current time is left unchanged.
        /// </summary>
        private void videoChannel_ChannelTimeChanged(object sender, EventArgs e)
        {
            if (_videoChannel.State != VideoChannelStateType.Live)
                _playPresenter.SetCurrentTime(_videoChannel.ChannelTime);
        }

        private void commentButtonController_CommentDialogShowRequested(object sender, EventArgs e)
        {
            ShowBookmarkDialog();
        }

        /// <summary>
        /// The old video data is detached before the field is replaced, so its BookmarksChanged no
        /// longer reaches this class. The new data is then attached and the presenter replays its
        /// list.
        /// </summary>
        private void videoChannel_VideoDataChanged(object sender, EventArgs e)
        {
            unsubscribeFromVideoData();
            _videoData = _videoChannel.VideoData;
            subscribeOnVideoData();
            updateBookmarks();
        }

        private void videoData_BookmarksChanged(object sender, EventArgs e)
        {
            updateBookmarks();
        }

        /// <summary>
        /// Dialog edits are not written to the local list here; that list changes only through the
        /// observer handlers above.
        /// </summary>
        private void bookmarkDialogController_BookmarkChanged(object sender, DataEventArgs<Norvivio.Bl.Bookmarks.Bookmark> e)
        {
            _bookmarkObserver.UpdateBookmark(e.Data);
        }

        private void bookmarkDialogController_BookmarkRemoved(object sender, DataEventArgs<Norvivio.Bl.Bookmarks.Bookmark> e)
        {
            _bookmarkObserver.RemoveBookmark(e.Data);
        }

        /// <summary>
        /// setDateTime fills in a time range when the bookmark has none, before it is handed to the
        /// observer.
        /// </summary>
        private void bookmarkDialogController_BookmarkAdded(object sender, DataEventArgs<Norvivio.Bl.Bookmarks.Bookmark> e)
        {
            Norvivio.Bl.Bookmarks.Bookmark bookmark = e.Data;
            setDateTime(bookmark);
            _bookmarkObserver.AddBookmark(bookmark);
        }

        private void commentDialogController_DialogClosed(object sender, EventArgs e)
        {
            commentEditingStateChanged();
        }

        private void commentDialogController_ChangePositionRequested(object sender, DataEventArgs<DateTime> e)
        {
            CallHelper.Call(GoToBookmarkTimeRequested, this, e.Data);
        }

        private void playPresenter_GoToCommentTimeRequested(object sender, DataEventArgs<DateTime> e)
        {
            CallHelper.Call(GoToBookmarkTimeRequested, this, e.Data);
        }

        private void editor_ControlRemoved(object sender, ControlEventArgs e)
        {
            setEditorVisibility();
        }

        private void editor_ControlAdded(object sender, ControlEventArgs e)
        {
            setEditorVisibility();
        }

        /// <summary>
        /// Passing null to the presenter is how Dispose empties what it shows.
        /// </summary>
        private void clearComments()
        {
            _playPresenter.PlayBookmarks(null);
        }

        /// <summary>
        /// The editor is made non-focusable and placed in the elements view's comment container;
        /// Dispose clears that container.
        /// </summary>
        private void createEditor(IGraphicControlsFactory factory)
        {
            _editor = factory.CreateBookmarkPrimitiveEditor(BOOKMARK_PRIMITIVE_EDITOR_SKIN_ID,
                _videoChannel.View.VideoFrame.DrawingArea);
            _editor.IsFocusable = false;
            _elementsView.AddCommentContainer(_editor);
        }

        /// <summary>
        /// Both callers pass true and an Id match on the incoming bookmark, so an existing copy is
        /// first removed and then conditionally re-added. The method returns at once when there is
        /// no video data or the bookmark does not match the current camera adapter.
        /// </summary>
        private void updateBookmarkData(Norvivio.Bl.Bookmarks.Bookmark bookmark, Boolean isUpdate, Func<Norvivio.Bl.Bookmarks.Bookmark, Boolean> predicate)
        {
            if (!isBookmarkMatch(bookmark))
            {
                return;
            }

            Boolean isChanged = false;

            // A null list is treated as empty. Changes go into this copy, and the field's list is
            // only replaced as a whole at the end.
            List<Norvivio.Bl.Bookmarks.Bookmark> bookmarks = new List<Norvivio.Bl.Bookmarks.Bookmark>(_videoData.BookmarkData.Bookmarks ?? Enumerable.Empty<Norvivio.Bl.Bookmarks.Bookmark>());
            Norvivio.Bl.Bookmarks.Bookmark oldBookmark = bookmarks.FirstOrDefault(predicate);
            if (oldBookmark != null)
            {
                bookmarks.Remove(oldBookmark);
                isChanged = true;
            }

            // An added or updated bookmark is put back only when the channel is not in layout editing (where it plays nothing) and
            // the presenter has a play time. It must also overlap a window of
            // PREVIEW_BOOKMARK_TIME_INTERVAL either side of that time. At 12:00:00.000 the window
            // is 11:59:59.000–12:00:01.000. A bookmark outside it is dropped from the list even if
            // an older copy was there.
            if (isUpdate && _videoChannel.State != VideoChannelStateType.LayoutEditing && _playPresenter.CurrentPlayTime != DateTime.MinValue)
            {
                var previewBookmarkRange = extendPreviewRangeForPosition(_playPresenter.CurrentPlayTime);
                if (previewBookmarkRange.IsIntersectWith(bookmark.LocalTimeRange))
                {
                    bookmarks.Add(bookmark);
                    isChanged = true;
                }
            }

            // The list is assigned back only when something was removed or added, so an unmatched
            // bookmark outside the window causes no assignment.
            if (!isChanged)
            {
                return;
            }

            _videoData.BookmarkData.Bookmarks = bookmarks;
        }

        /// <summary>
        /// A bookmark that already has a Range is left alone. Otherwise it gets a zero-length range
        /// at the channel time. In playback or live, a bounded archive selection that contains the
        /// channel time widens that range. Example: with selection 10:00–10:10 and channel time
        /// 10:05 the range is 10:00–10:10; at 10:15 it is 10:15–10:15.
        /// </summary>
        private void setDateTime(Norvivio.Bl.Bookmarks.Bookmark bookmark)
        {
            if (bookmark.Range != null)
                return;
            DateTime begin = _videoChannel.ChannelTime;
            DateTime end = _videoChannel.ChannelTime;
            if (_videoChannel.State == VideoChannelStateType.Playback || _videoChannel.State == VideoChannelStateType.Live)
            {
                IArchiveSelectionManager selectionManager = ServiceLocator.GetInstance<IArchiveSelectionManager>();
                if (selectionManager != null)
                    if (selectionManager.Selection.Begin != DateTime.MinValue)
                        if (selectionManager.Selection.End != DateTime.MaxValue)
                            if (selectionManager.Selection.IsInRange(_videoChannel.ChannelTime))
                            {
                                begin = selectionManager.Selection.Begin;
                                end = selectionManager.Selection.End;
                            }
            }
            bookmark.LocalTimeRange = new TimeRange(begin, end);
        }

        /// <summary>
        /// Outside playback and live the range is the single channel time. In those two states a
        /// bounded selection is used even if it does not contain the channel time. A zero-length
        /// result is stretched by DEFAULT_BOOKMARK_MIN. Example: with no selection and channel time
        /// 12:00 the range is 12:00–12:05.
        /// </summary>
        private TimeRange getBookmarkRange()
        {
            if (_videoChannel.State != VideoChannelStateType.Playback && _videoChannel.State != VideoChannelStateType.Live)
                return new TimeRange(_videoChannel.ChannelTime);

            DateTime commentTimeBegin = _videoChannel.ChannelTime;
            DateTime commentTimeEnd = _videoChannel.ChannelTime;

            IArchiveSelectionManager selectionManager = ServiceLocator.GetInstance<IArchiveSelectionManager>();
            if (selectionManager != null)
            {
                if (selectionManager.Selection.Begin != DateTime.MinValue)
                    if (selectionManager.Selection.End != DateTime.MaxValue)
                    {
                        commentTimeBegin = selectionManager.Selection.Begin;
                        commentTimeEnd = selectionManager.Selection.End;
                    }
            }
            // This also stretches a bounded selection whose begin equals its end.
            if (commentTimeBegin == commentTimeEnd)
            {
                commentTimeEnd = commentTimeBegin.AddMinutes(DEFAULT_BOOKMARK_MIN);
            }

            return new TimeRange(commentTimeBegin, commentTimeEnd);
        }

        private void subscribeOnVideoChannel()
        {
            _videoChannel.ChannelTimeChanged += videoChannel_ChannelTimeChanged;
            _videoChannel.VideoDataChanged += videoChannel_VideoDataChanged;
            subscribeOnVideoData();
        }

        private void unsubscribeFromVideoChannel()
        {
            _videoChannel.ChannelTimeChanged -= videoChannel_ChannelTimeChanged;
            _videoChannel.VideoDataChanged -= videoChannel_VideoDataChanged;
            unsubscribeFromVideoData();
        }

        /// <summary>
        /// Each subscribe has an unsubscribe with the same null check, and VideoDataChanged calls
        /// them in that order around the swap.
        /// </summary>
        private void subscribeOnVideoData()
        {
            if (_videoData != null)
                _videoData.BookmarkData.BookmarksChanged += videoData_BookmarksChanged;
        }

        private void unsubscribeFromVideoData()
        {
            if (_videoData != null)
                _videoData.BookmarkData.BookmarksChanged -= videoData_BookmarksChanged;
        }

        /// <summary>
        /// Called after the dialog is shown or closed, so the button controller can refresh the
        /// bookmark button's visibility.
        /// </summary>
        private void commentEditingStateChanged()
        {
            _bookmarkButtonController.UpdateCommentButtonVisibility();
        }

        /// <summary>
        /// The editor is visible only while it holds at least one control.
        /// </summary>
        private void setEditorVisibility()
        {
            _editor.IsVisible = _editor.Controls.Count > 0;
        }

        /// <summary>
        /// When there is no video data the presenter receives null, which is the same call
        /// clearComments makes.
        /// </summary>
        private void updateBookmarks()
        {
            _playPresenter.PlayBookmarks(_videoData?.BookmarkData.Bookmarks);
        }

        /// <summary>
        /// With no video data every bookmark is rejected; otherwise IsMatch against the current
        /// camera adapter decides.
        /// </summary>
        private Boolean isBookmarkMatch(Norvivio.Bl.Bookmarks.Bookmark bookmark)
        {
            return _videoData != null && bookmark.IsMatch(_videoData.CameraAdapter);
        }

        /// <summary>
        /// The window spans twice PREVIEW_BOOKMARK_TIME_INTERVAL, 2000 ms in total, centred on the
        /// given position.
        /// </summary>
        private TimeRange extendPreviewRangeForPosition(DateTime position)
        {
            return new TimeRange(position.AddMilliseconds(-PREVIEW_BOOKMARK_TIME_INTERVAL), position.AddMilliseconds(PREVIEW_BOOKMARK_TIME_INTERVAL));
        }
    }
}
