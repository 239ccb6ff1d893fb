/*
 * Keeps a video channel's comment button hidden, shown and enabled to match the channel's state,
 * and turns button clicks into the CommentDialogShowRequested event. Every channel or view event
 * that could change visibility, and every external UpdateCommentButtonVisibility call, pushes a
 * signal into one subject. Rx Sample lets at most one signal per 500 ms window through to
 * onUpdateButtonVisibility, which reads the channel and sets the button. All handlers and the
 * subscription share one CompositeDisposable, so Dispose detaches them together.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    using global::System;
    using global::System.Linq;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.Utility;

    using static DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.VideoChannelControlAccess;

    public class CommentButtonController : IDisposable
    {
        /// <summary>
        /// Sampling period for visibility updates. With Sample, ten events inside one 500 ms window
        /// yield a single update at the end of that window, and a window with no event yields none.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        private readonly IVideoChannel _videoChannel;
        private readonly ISimpleButton _commentButton;

        /// <summary>
        /// Created in subscribeToEvents. updateButtonVisibility pushes into it, so it must exist
        /// before the first update.
        /// </summary>
        private Subject<Unit> _onButtonVisibilityUpdate;

        private CompositeDisposable _cleanup = new CompositeDisposable();

        public CommentButtonController(IVideoChannel videoChannel, ISimpleButton commentButton)
        {
            _videoChannel = Guard.ArgumentNotNull(videoChannel, nameof(videoChannel));
            _commentButton = Guard.ArgumentNotNull(commentButton, nameof(commentButton));

            // Must run before updateButtonVisibility below, which pushes into the subject created
            // here.
            subscribeToEvents();

            // Requests the initial state. Because of sampling, the button changes only at the next
            // sample tick, not during construction.
            updateButtonVisibility();
        }

        public event EventHandler CommentDialogShowRequested;

        public void Dispose()
        {
            // Makes a repeated Dispose a no-op.
            if (_cleanup.IsDisposed) return;
            _cleanup.Dispose();
        }

        public void UpdateCommentButtonVisibility()
        {
            updateButtonVisibility();
        }

        private void videoChannel_SelectedArchiveChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void videoChannel_VideoDataChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void subscribeToEvents()
        {
            // Drops any earlier subscriptions before building new ones, so handlers are never
            // attached twice. On the first call it disposes the empty container created with the
            // field.
            _cleanup.Dispose();
            _cleanup = new CompositeDisposable();

            _onButtonVisibilityUpdate = new Subject<Unit>();
            // Sample forwards only the latest signal once per period, and ObserveOnMain delivers
            // it before the handler updates the button.
            _cleanup.Add(_onButtonVisibilityUpdate
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .ObserveOnMain()
                .Subscribe(_ => onUpdateButtonVisibility()));
            _cleanup.Add(_onButtonVisibilityUpdate);


            _commentButton.Click += commentButton_Click;

            _videoChannel.VideoDataChanged += videoChannel_VideoDataChanged;
            _videoChannel.View.SelectedChanged += videoChannel_SelectedChanged;
            _videoChannel.StateController.StateChanged += videoChannel_StateChanged;
            _videoChannel.VideoSourceChanged += videoChannel_VideoSourceChanged;
            _videoChannel.VideoFrozenChanged += videoChannel_VideoFrozenChanged;
            _videoChannel.SelectedArchiveChanged += videoChannel_SelectedArchiveChanged;
            _videoChannel.ArchiveRecordingStatusChanged += videoChannel_ArchiveRecordingStatusChanged;

            // One disposable undoes every handler attached above. A handler added there must also
            // be removed here, or the channel keeps calling this controller after Dispose.
            _cleanup.Add(Disposable.Create(() =>
            {
                _commentButton.Click -= commentButton_Click;

                _videoChannel.VideoDataChanged -= videoChannel_VideoDataChanged;
                _videoChannel.View.SelectedChanged -= videoChannel_SelectedChanged;
                _videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
                _videoChannel.VideoSourceChanged -= videoChannel_VideoSourceChanged;
                _videoChannel.VideoFrozenChanged -= videoChannel_VideoFrozenChanged;
                _videoChannel.SelectedArchiveChanged -= videoChannel_SelectedArchiveChanged;
                _videoChannel.ArchiveRecordingStatusChanged -= videoChannel_ArchiveRecordingStatusChanged;
            }));
        }

        private void commentButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, CommentDialogShowRequested);
        }

        private void videoChannel_ArchiveRecordingStatusChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void videoChannel_VideoFrozenChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void videoChannel_VideoSourceChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void videoChannel_StateChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void videoChannel_SelectedChanged(object sender, EventArgs e)
        {
            updateButtonVisibility();
        }

        private void updateButtonVisibility()
        {
            _onButtonVisibilityUpdate.OnNext(Unit.Default);
        }

        private void onUpdateButtonVisibility()
        {
            // A sampled signal already on its way can arrive after Dispose, and this check stops
            // it from touching the button.
            if (_cleanup.IsDisposed) return;

            // Starts hidden, so every early return below, and any state other than Live, Archive
            // or Alert, leaves the button hidden.
            _commentButton.IsVisible = false;

            if (!isCommentAvailable())
                return;

            if (_videoChannel.State == VideoChannelStateType.Live)
            {
                _commentButton.IsVisible = _videoChannel.View.Elements.IsRecordingActive;
            }
            else if (_videoChannel.State == VideoChannelStateType.Archive)
            {
                // Archive needs archive data and at least one activated camera archive whose name
                // matches a selected archive. For example, activated archives A and B with B
                // selected show the button; if only A is activated, it stays hidden.
                _commentButton.IsVisible = _videoChannel.VideoData.IsArchives &&
                                           _videoChannel.Camera.Camera.Archives.Any(
                                               o => o.IsActivated && _videoChannel.SelectedArchives.Any(oo => oo.Name == o.Name));
            }
            else if (_videoChannel.State == VideoChannelStateType.Alert)
            {
                // Alert shows the button only while the camera's zone has an alert processed by
                // the current user.
                _commentButton.IsVisible = _videoChannel.Camera.Zone.ProcessedByCurrentUserAlert != null;
            }

            // Runs whenever availability passes, whatever visibility was chosen. The button is
            // disabled while a comment is being edited, and the flag tells the comment controller
            // whether the channel is in Alert state.
            _commentButton.IsEnabled = !_videoChannel.CommentController.IsCommentEditing(_videoChannel.State == VideoChannelStateType.Alert);
        }

        private bool isCommentAvailable()
        {
            // All five conditions must hold. The CommentController null check comes first, and &&
            // stops there when it fails.
            return _videoChannel.CommentController != null &&
                   _videoChannel.View.IsSelected &&
                   _videoChannel.CheckControlAccess(CommentButton) &&
                   _videoChannel.Camera.HasActivatedArchive &&
                   !_videoChannel.VideoData.TimeCompressorMode;
        }
    }
}
