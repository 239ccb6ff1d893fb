/*
 * Adapts an archive panel's play control and timeline to a time-compressor mode and passes the
 * play control's requests on to a listener. Start keeps the channel, disables the play control and
 * the panel controls, and subscribes to the play control's next-frame and speed-changing events.
 * It also sets the default positive speed and a time-compressor behaviour state. While started,
 * those events are raised again as AdvanceFrameRequested and PlayStateChanged. Stop undoes the
 * subscriptions, re-enables controls and restores the archive play state. UpdateSelection moves
 * the timeline cursor to the middle of the span covered by the channel's tracking objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.System.Video.Controllers.Archive
{
    public class ArchivePanelControllerForTimeCompressor : IArchivePanelControllerForTimeCompressor
    {
        #region Private members

        private readonly IArchivePanel _view;
        /// <summary>
        /// Non-null only between Start and Stop; Stop treats null as not started, and
        /// UpdateSelection reads tracking data from it.
        /// </summary>
        private IVideoChannel _channel;
        private readonly IArchiveTimeline _timeline;
        private readonly IPlayControl _playControl;
        #endregion

        #region Constructor
        public ArchivePanelControllerForTimeCompressor(IArchivePanel view)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _timeline = _view.Timeline;
            _playControl = _view.PlayControl;
        }
        #endregion

        #region IArchiveControllerForTimeCompressor Members

        public event EventHandler AdvanceFrameRequested;

        public event DataEventHandler<PlaySpeed> PlayStateChanged;

        public void Start(IVideoChannel channel)
        {
            _channel = Guard.ArgumentNotNull(channel, "channel");

            // Stays disabled until SetPlaySpeed is called with isPause false.
            _playControl.IsEnabled = false;
            _playControl.NextFrameRequested += playControl_NextFrameRequested;
            _playControl.PlaySpeedChanging += playControl_PlaySpeedChanging;
            _playControl.PlaySpeed = PlaySpeed.DefaultPositivePlaySpeed;
            _playControl.SetState(_playControl.BehaviourStateFactory.CreateTimeCompressorPlayControlState());

            _view.SetControlsEnabled(false);
            _view.Timeline.ShowSelectionOnSlider = true;
        }

        public void Stop()
        {
            if (_channel == null)
                return;

            _view.IsEnabled = true;
            _playControl.IsEnabled = true;
            // Unsubscribing here keeps the handlers from firing after Stop and from being attached
            // twice when Start runs again.
            _playControl.NextFrameRequested -= playControl_NextFrameRequested;
            _playControl.PlaySpeedChanging -= playControl_PlaySpeedChanging;
            _channel = null;
            _playControl.SetState(_playControl.BehaviourStateFactory.CreateArchivePlayControlState());
            _view.SetControlsEnabled(true);
            _view.Timeline.ShowSelectionOnSlider = false;
        }

        /// <summary>
        /// Only an unpause re-enables the play control; a pause leaves IsEnabled as it is. The new
        /// speed is derived from the current one through GetPlaySpeed.
        /// </summary>
        public void SetPlaySpeed(bool isPause)
        {
            if (!isPause)
                _playControl.IsEnabled = true;

            _playControl.PlaySpeed = _playControl.PlaySpeed.GetPlaySpeed(isPause);
        }

        public void UpdateSelection()
        {
            if (_channel?.VideoData == null)
                return;

            ICollection<IDetectorTrackingObject> trackingResults = _channel.VideoData.GetTrackingObjects();

            if (trackingResults == null || !trackingResults.Any())
                return;

            TimeRange selectionTimeRange = getSelectionTimeRange(trackingResults);
            // Midpoint of the selection, using integer tick division: for 10:00:00 to 10:00:02 the
            // cursor lands at 10:00:01.
            DateTime cursorTime = selectionTimeRange.Begin + TimeSpan.FromTicks(selectionTimeRange.Span.Ticks / 2);
            _timeline.SetCursorTime(cursorTime, false);
            _view.Timeline.SetCursorPositionParameters(cursorTime, _view.Timeline.Range, selectionTimeRange);
        }
        #endregion

        #region Event handlers

        private void playControl_NextFrameRequested(object sender, EventArgs e)
        {
            onAdvanceFrameRequested();
        }

        private TimeRange getSelectionTimeRange(ICollection<IDetectorTrackingObject> trackingResults)
        {
            // If every timestamp is equal, the range is widened by one second each way, so it
            // never has zero length: all at 12:00:05 gives 12:00:04 to 12:00:06.
            DateTime minSelectionDate = trackingResults.Min(result => result.CurrentTimestamp);
            DateTime maxSelectionDate = trackingResults.Max(result => result.CurrentTimestamp);
            if (minSelectionDate == maxSelectionDate)
            {
                minSelectionDate = minSelectionDate.AddSeconds(-1);
                maxSelectionDate = maxSelectionDate.AddSeconds(1);
            }

            return new TimeRange(minSelectionDate, maxSelectionDate);
        }

        #endregion

        private void playControl_PlaySpeedChanging(object sender, EventArgs e)
        {
            onPlayStateChanged();
        }
        private void onPlayStateChanged()
        {
            // Carries the PlaySpeed as the play control reports it at the moment the event fires.
            CallHelper.Call(PlayStateChanged, this, _playControl.PlaySpeed);
        }

        private void onAdvanceFrameRequested()
        {
            CallHelper.Call(AdvanceFrameRequested, this);
        }
    }
}
