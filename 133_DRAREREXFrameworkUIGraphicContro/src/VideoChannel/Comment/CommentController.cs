/*
 * Manages user comments on one video channel. It builds a comment editor overlay on the video
 * frame, a play presenter that shows stored and pending comments, a button controller and a dialog
 * controller, and connects their events. Comments added in the dialog are kept as pending in the
 * presenter. They are flushed by saveNewComments when the channel time, state or video data
 * changes, when export starts, or on dispose: each is written per selected archive through the
 * user comment observer or raised for all archives. In telemetry state nothing is written; added
 * comments are raised at once through CommentAdded. Dispose removes the handlers that the
 * constructor and subscribeOnVideoChannel attach.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    public class CommentController : ICommentController
    {
        /// <summary>
        /// Skin id passed to the factory in createEditor to create the comment primitive editor.
        /// </summary>
        public const string COMMENT_PRIMITIVE_EDITOR_SKIN_ID = "{3F3A2520-17CE-4886-A384-920F292D8F12}";

        private readonly IVideoChannel _videoChannel;
        /// <summary>
        /// Not readonly: replaced on each VideoDataChanged and may be null, so every use checks for
        /// null.
        /// </summary>
        private IVideoData _videoData;

        private readonly CommentPlayPresenter _playPresenter;
        private readonly CommentPrimitiveBuilder _commentPrimitiveBuilder;
        private readonly IVideoChannelElementsView _elementsView;
        private readonly CommentButtonController _commentButtonController;
        private readonly CommentDialogController _commentDialogController;
        private ICommentPrimitiveEditor _editor;
        private readonly IUserCommentObserver _userCommentObserver;
        private readonly IRootCollection _rootCollection;

        /// <summary>
        /// Replaced whenever the main root changes, so the configuration handler is moved to the
        /// new manager.
        /// </summary>
        private ISecurityManager _securityManager;

        /// <summary>
        /// False while the channel is in telemetry state; then each newly added comment replaces
        /// any pending ones instead of adding to them.
        /// </summary>
        private bool _multiCommentAvailable;

        /// <summary>
        /// Order matters: createEditor runs before the presenter and the dialog controller are
        /// built, because both receive _editor.
        /// </summary>
        public CommentController(IVideoChannel videoChannel, IVideoChannelElementsView elementsView, IGraphicControlsFactory factory)
        {
            Guard.ArgumentNotNull(factory, nameof(factory));

            _videoChannel = Guard.ArgumentNotNull(videoChannel, nameof(videoChannel));
            _videoData = _videoChannel.VideoData;
            _elementsView = Guard.ArgumentNotNull(elementsView, nameof(elementsView));
            _userCommentObserver = Guard.ArgumentNotNull(DependencyInjector.ServiceLocator.GetInstance<IUserCommentObserver>(), "UserCommentObserver");
            _rootCollection = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection;
            _securityManager = _rootCollection.MainRoot.SecurityManager;
            _securityManager.SecurityConfigurationChanged += securityManager_SecurityConfigurationChanged;
            _rootCollection.MainRootChanged += rootCollection_MainRootChanged;

            _commentButtonController = new CommentButtonController(_videoChannel, _elementsView.BookmarkButton);
            _commentButtonController.CommentDialogShowRequested += commentButtonController_CommentDialogShowRequested;

            createEditor(factory);

            _commentPrimitiveBuilder = new CommentPrimitiveBuilder(factory.CommentPrimitiveFactory, _videoChannel.View.VideoFrame.DrawingArea);
            _commentPrimitiveBuilder.BuildMosaicRenderer(_videoChannel.View.VideoFrame);

            _playPresenter = new CommentPlayPresenter(_editor, factory, _commentPrimitiveBuilder);
            _playPresenter.NewCommentRemoved += playPresenter_NewCommentRemoved;
            _playPresenter.GoToCommentTimeRequested += playPresenter_GoToCommentTimeRequested;

            _commentDialogController = new CommentDialogController(videoChannel, factory, _editor);
            _commentDialogController.CommentAdded += commentDialogController_CommentAdded;
            _commentDialogController.DialogClosed += commentDialogController_DialogClosed;
            _commentDialogController.ChangePositionRequested += commentDialogController_ChangePositionRequested;
            _commentDialogController.RemoveIntervalRequested += commentDialogController_RemoveIntervalRequested;

            _videoChannel.StateController.StateChanged += videoChannel_StateChanged;
            _videoChannel.StateController.StateChanging += videoChannel_StateChanging;
            elementsView.ExportStart.Click += exportStart_Click;

            // Starts true whatever the current state is; only videoChannel_StateChanged recomputes
            // it.
            _multiCommentAvailable = true;

            subscribeOnVideoChannel();

            _editor.Controls.ControlAdded += editor_ControlAdded;
            _editor.Controls.ControlRemoved += editor_ControlRemoved;
            // Hides the editor at once if it has no child controls yet; later the ControlAdded and
            // ControlRemoved handlers keep this in sync.
            setEditorVisibility();

            updatePrivacyMaskPermission();
        }

        /// <summary>
        /// Raised only in telemetry state, when the dialog adds a comment.
        /// </summary>
        public event DataEventHandler<IComment> CommentAdded;
        public event DataEventHandler<DateTime> GoToCommentTimeRequested;
        /// <summary>
        /// Raised during a flush with the pending comments marked IsAll.
        /// </summary>
        public event DataEventHandler<IEnumerable<IComment>> AddCommentToAllArchivesRequested;

        public event DataEventHandler<(TimeRange, IVideoChannel)> RemoveIntervalRequested;

        private void commentDialogController_RemoveIntervalRequested(object sender, DataEventArgs<(TimeRange, IVideoChannel)> e)
        {
            CallHelper.Call(this, RemoveIntervalRequested, e.Data);
        }

        /// <summary>
        /// True while the dialog is visible. When countNewComments is true, it is also true if the
        /// presenter holds a pending comment. With the dialog closed and one pending comment, the
        /// default call returns false and IsCommentEditing(true) returns true.
        /// </summary>
        public bool IsCommentEditing(bool countNewComments = false)
        {
            return _commentDialogController.IsDialogVisible ||
                   countNewComments && GetComment() != null;
        }

        /// <summary>
        /// clearComments runs before the presenter and other helpers are disposed, so pending
        /// comments are still flushed and AddCommentToAllArchivesRequested can still be raised.
        /// </summary>
        public void Dispose()
        {
            _rootCollection.MainRootChanged -= rootCollection_MainRootChanged;
            _securityManager.SecurityConfigurationChanged -= securityManager_SecurityConfigurationChanged;

            _editor.Controls.ControlAdded -= editor_ControlAdded;
            _editor.Controls.ControlRemoved -= editor_ControlRemoved;
            _elementsView.ClearCommentContainer();
            clearComments();
            unsubscribeFromVideoChannel();

            _elementsView.ExportStart.Click -= exportStart_Click;
            _playPresenter.NewCommentRemoved -= playPresenter_NewCommentRemoved;
            _playPresenter.GoToCommentTimeRequested -= playPresenter_GoToCommentTimeRequested;

            _commentDialogController.DialogClosed -= commentDialogController_DialogClosed;
            _commentDialogController.CommentAdded -= commentDialogController_CommentAdded;
            _commentDialogController.ChangePositionRequested -= commentDialogController_ChangePositionRequested;
            _commentDialogController.RemoveIntervalRequested -= commentDialogController_RemoveIntervalRequested;
            _commentButtonController.CommentDialogShowRequested -= commentButtonController_CommentDialogShowRequested;
            _videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
            _videoChannel.StateController.StateChanging -= videoChannel_StateChanging;
            _editor.Dispose();
            _playPresenter.Dispose();
            _commentButtonController.Dispose();
            _commentDialogController.Dispose();
            _commentPrimitiveBuilder.Dispose();
        }

        /// <summary>
        /// After showing the dialog, the button visibility is refreshed to match the new editing
        /// state.
        /// </summary>
        public void ShowCommentDialog(bool escalate)
        {
            _commentDialogController.Show(escalate);
            commentEditingStateChanged();
        }

        /// <summary>
        /// Returns the first pending comment, or null when none is pending.
        /// </summary>
        public IComment GetComment()
        {
            return _playPresenter.GetNewComments().FirstOrDefault();
        }

        private void securityManager_SecurityConfigurationChanged(object sender, EventArgs e)
        {
            updatePrivacyMaskPermission();
        }

        /// <summary>
        /// Turns off privacy video display on the presenter. It is called at construction and after
        /// each security configuration or main root change.
        /// </summary>
        private void updatePrivacyMaskPermission()
        {
            _playPresenter.SetShowPrivacyVideoEnablement(false);
        }

        /// <summary>
        /// Flushes pending comments, then passes null to the presenter to clear the comments it
        /// shows.
        /// </summary>
        private void clearComments()
        {
            saveNewComments();
            _playPresenter.PlayComments(null);
        }

        /// <summary>
        /// Flushes while the old state is still current, so the telemetry check and the selected
        /// archives used for saving belong to the state being left.
        /// </summary>
        private void videoChannel_StateChanging(object sender, EventArgs e)
        {
            saveNewComments();
        }

        private void videoChannel_StateChanged(object sender, EventArgs e)
        {
            _multiCommentAvailable = _videoChannel.State != VideoChannelStateType.Telemetry;
        }

        private void exportStart_Click(object sender, EventArgs e)
        {
            saveNewComments();
        }

        /// <summary>
        /// In telemetry state, time changes are ignored and pending comments are kept. Otherwise
        /// pending comments are flushed before the presenter moves to the new time.
        /// </summary>
        private void videoChannel_ChannelTimeChanged(object sender, EventArgs e)
        {
            if (_videoChannel.State == VideoChannelStateType.Telemetry)
            {
                return;
            }

            saveNewComments();
            _playPresenter.SetCurrentTime(_videoChannel.ChannelTime);
        }

        /// <summary>
        /// Archive playback is stopped while the dialog is shown, and the button visibility is
        /// refreshed afterwards.
        /// </summary>
        private void commentButtonController_CommentDialogShowRequested(object sender, EventArgs e)
        {
            _commentDialogController.Show(false);
            _videoChannel.ArchiveWatcher.StopArchivePlayback();
            _commentDialogController.Show(false);
            commentEditingStateChanged();
        }

        /// <summary>
        /// The UserCommentsChanged handler is moved from the old video data to the new one before
        /// the field is replaced. Pending comments are then flushed, and the new comments are
        /// played; if there is no video data, null clears the display.
        /// </summary>
        private void videoChannel_VideoDataChanged(object sender, EventArgs e)
        {
            unsubscribeFromVideoData();
            _videoData = _videoChannel.VideoData;
            subscribeOnVideoData();

            saveNewComments();
            _playPresenter.PlayComments(_videoData?.UserCommentData.UserComments);
        }

        /// <summary>
        /// Reloads the shown comments each time the stored comment set of the current video data
        /// changes.
        /// </summary>
        private void videoData_UserCommentsChanged(object sender, EventArgs e)
        {
            if (_videoData != null)
            {
                _playPresenter.PlayComments(_videoData.UserCommentData.UserComments);
            }
        }

        /// <summary>
        /// The editor is made non-focusable and placed in the elements view's comment container
        /// over the frame's drawing area.
        /// </summary>
        private void createEditor(IGraphicControlsFactory factory)
        {
            _editor = factory.CreateCommentPrimitiveEditor(COMMENT_PRIMITIVE_EDITOR_SKIN_ID, _videoChannel.View.VideoFrame.DrawingArea);
            _editor.IsFocusable = false;
            _elementsView.AddCommentContainer(_editor);
            _editor.Layer = _editor.Layer;
        }

        /// <summary>
        /// For example, in telemetry state _multiCommentAvailable is false: pending comments are
        /// cleared, the new one gets its time range and becomes the only pending comment, and
        /// CommentAdded is raised. Escalated comments are not time-stamped and are not kept as
        /// pending, but in telemetry state they are still raised.
        /// </summary>
        private void commentDialogController_CommentAdded(object sender, DataEventArgs<IComment> e)
        {
            if (!_multiCommentAvailable)
            {
                _playPresenter.ClearNewComments();
            }

            var comment = e.Data;

            if (!comment.IsEscalate)
            {
                setCommentDateTime(comment);
                _playPresenter.AddNewComment(comment);
            }

            if (_videoChannel.State == VideoChannelStateType.Telemetry)
            {
                onCommentAdded(comment);
            }
        }

        private void commentDialogController_DialogClosed(object sender, EventArgs e)
        {
            commentEditingStateChanged();
        }

        private void commentDialogController_ChangePositionRequested(object sender, DataEventArgs<DateTime> e)
        {
            CallHelper.Call(GoToCommentTimeRequested, this, e.Data);
        }

        private void playPresenter_NewCommentRemoved(object sender, EventArgs e)
        {
            commentEditingStateChanged();
        }

        private void playPresenter_GoToCommentTimeRequested(object sender, DataEventArgs<DateTime> e)
        {
            CallHelper.Call(GoToCommentTimeRequested, this, e.Data);
        }

        /// <summary>
        /// A comment keeps its own range only when both Begin and End are set. Otherwise both ends
        /// are set to the channel time. In selected archives or telemetry state, the archive
        /// selection is used instead if it is bounded and contains the channel time. Example:
        /// channel time 10:05 and selection 10:00–10:10 give 10:00–10:10, while channel time 10:15
        /// gives 10:15–10:15.
        /// </summary>
        private void setCommentDateTime(IComment comment)
        {
            if (comment.Begin != DateTime.MinValue && comment.End != DateTime.MinValue)
                return;

            var begin = _videoChannel.ChannelTime;
            var end = _videoChannel.ChannelTime;

            if (_videoChannel.State == VideoChannelStateType.SelectedArchives || _videoChannel.State == VideoChannelStateType.Telemetry)
            {
                var archiveSelectionManager = DependencyInjector.ServiceLocator.GetInstance<IArchiveSelectionManager>();
                if (archiveSelectionManager != null)
                {
                    if (archiveSelectionManager.Selection.Begin != DateTime.MinValue &&
                        archiveSelectionManager.Selection.End != DateTime.MaxValue)
                    {
                        if (archiveSelectionManager.Selection.IsInRange(_videoChannel.ChannelTime))
                        {
                            begin = archiveSelectionManager.Selection.Begin;
                            end = archiveSelectionManager.Selection.End;
                        }
                    }
                }
            }

            comment.Begin = begin;
            comment.End = end;
        }

        /// <summary>
        /// Subscribes to channel time and video data changes, then to the comment changes of the
        /// current video data, if there is any.
        /// </summary>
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
        /// Skipped when there is no video data; unsubscribeFromVideoData has the same check, so the
        /// two stay paired.
        /// </summary>
        private void subscribeOnVideoData()
        {
            if (_videoData != null)
            {
                _videoData.UserCommentData.UserCommentsChanged += videoData_UserCommentsChanged;
            }
        }

        private void unsubscribeFromVideoData()
        {
            if (_videoData != null)
            {
                _videoData.UserCommentData.UserCommentsChanged -= videoData_UserCommentsChanged;
            }
        }

        /// <summary>
        /// With no pending comments, or in telemetry state, nothing is written, but pending
        /// comments are still cleared when clearCommentsAfter is true. Example: three pending
        /// comments, two not IsAll and one IsAll, with two selected archives. AddUserComments is
        /// called twice, each time with the two comments, and the event is raised once with the one
        /// IsAll comment.
        /// </summary>
        private void saveNewComments(bool clearCommentsAfter = true)
        {
            if (_playPresenter.HasNewComments && _videoChannel.State != VideoChannelStateType.Telemetry)
            {
                // Taken as a list so that every filter below works on the same snapshot of pending
                // comments.
                var newComments = _playPresenter.GetNewComments().ToList();

                // Comments that target only the selected recordings are saved once per selected
                // archive. IsAll comments in the same batch are raised through
                // AddCommentToAllArchivesRequested.
                if (newComments.Any(o => !o.IsAll))
                {
                    // Only selected archives of this archive type get the comments; any other
                    // entries are skipped by OfType.
                    _videoChannel.SelectedArchives.OfType<garvito.ngp.BusinessLayer.IArchive>().ForEach(archive =>
                        _userCommentObserver.AddUserComments(_videoChannel.Camera, archive.Name, newComments.Where(o => !o.IsAll)));
                }

                if (newComments.Any(o => o.IsAll))
                {
                    CallHelper.Call(this, AddCommentToAllArchivesRequested, newComments.Where(ooo => ooo.IsAll));
                }
            }

            if (clearCommentsAfter)
            {
                _playPresenter.ClearNewComments();
            }
        }

        /// <summary>
        /// The handler is detached from the previous root's security manager before it is attached
        /// to the new one, so events are not received twice. Then the permission is applied again.
        /// </summary>
        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            _securityManager.SecurityConfigurationChanged -= securityManager_SecurityConfigurationChanged;
            _securityManager = _rootCollection.MainRoot.SecurityManager;
            _securityManager.SecurityConfigurationChanged += securityManager_SecurityConfigurationChanged;
            updatePrivacyMaskPermission();
        }

        /// <summary>
        /// Called after each dialog show or close and each removal of a pending comment, so the
        /// comment button matches the current editing state.
        /// </summary>
        private void commentEditingStateChanged()
        {
            _commentButtonController.UpdateCommentButtonVisibility();
        }

        private void onCommentAdded(IComment comment)
        {
            CallHelper.Call(CommentAdded, this, comment);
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
        /// The editor is visible only while it holds at least one child control.
        /// </summary>
        private void setEditorVisibility()
        {
            _editor.IsVisible = _editor.Controls.Count > 0;
        }
    }
}
