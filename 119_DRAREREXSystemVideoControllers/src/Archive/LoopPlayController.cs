/*
 * Repeats a section of archive playback a set number of times. RepeatArchiveSection builds a time
 * range from the current archive position and play direction, seeks to its start and starts a 50
 * ms timer. Each tick asks the archive controller whether playback has left the range, then seeks
 * back to the start or, once the count runs out, stops the timer and pauses. Any navigation
 * request from the panel, timeline, archive event subscriber or hot keys stops the timer, ending
 * the loop without pausing. Start hooks the panel and hot keys; Dispose unhooks everything and
 * disposes the timer.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.System.Video.Controllers.Archive
{
    public class LoopPlayController : ILoopPlayController
    {
        private Timer _timer;
        /// <summary>
        /// Stays empty until RepeatArchiveSection sets it; holds the earlier time as start and the
        /// later as end, whatever the play direction.
        /// </summary>
        private TimeRange _loopRange = TimeRange.Empty;
        /// <summary>
        /// DateTime.MinValue means no overrun is pending; otherwise it holds the position at which
        /// the last overrun was counted.
        /// </summary>
        private DateTime _lastOutOfRange = DateTime.MinValue;
        private IArchivePanel _view;

        private IHorizontalTimeline _timeline;
        private IArchiveEventsSubscriber _archiveEventsSubscriber;
        
        private readonly IArchiveController _archiveController;

        private DateTime _startPosition;

        /// <summary>
        /// Passes still allowed; each overrun takes one off, and reaching zero ends the loop.
        /// </summary>
        private int _iterationsleft;

        public LoopPlayController(IArchiveController archiveController, IArchivePanel view)
        {
            _archiveController = archiveController;
            _view = view;

            _timer = new Timer {Interval = 50};
            _timer.Tick += timer_Tick;
        }

        private void subscribeOnViewEvents()
        {
            _view.PlayControl.PlaySpeedChanging += onEvent;
            _view.PlayControl.NextFrameRequested += onEvent;
            _view.PlayControl.PreviousFrameRequested += onEvent;
            _view.PlayControl.NextFragmentRequested += onEvent;
            _view.PlayControl.PreviousFragmentRequested += onEvent;
            _view.CursorTimeChangeRequested += onEvent;
        }

        private void subscribeOnTimelineEvents()
        {
            if (_timeline == null)
            {
                return;
            }
            _timeline.CursorTimeChangeRequested += onEvent;
            _timeline.PlayRequested += onEvent;
            _timeline.PauseRequested += onEvent;
            _timeline.MoveToBeginRequested += onEvent;
            _timeline.MoveToEndRequested += onEvent;
            _timeline.MoveToLeftRequested += onEvent;
            _timeline.MoveToRightRequested += onEvent;
            _timeline.MoveToNextFragmentRequested += onEvent;
            _timeline.MoveToPreviousFragmentRequested += onEvent;
        }

        private void subscribeOnArchiveEventsSubscribeEvents()
        {
            if (_archiveEventsSubscriber == null)
            {
                return;
            }
            _archiveEventsSubscriber.ChangeArchivePositionRequested += onEvent;
            _archiveEventsSubscriber.StopArchivePlaybackRequested += onEvent;
        }

        private void unsubscribeFromViewEvents()
        {
            _view.PlayControl.PlaySpeedChanging -= onEvent;
            _view.PlayControl.NextFrameRequested -= onEvent;
            _view.PlayControl.PreviousFrameRequested -= onEvent;
            _view.PlayControl.NextFragmentRequested -= onEvent;
            _view.PlayControl.PreviousFragmentRequested -= onEvent;
            _view.CursorTimeChangeRequested -= onEvent;
        }

        private void unsubscribeFromTimelineEvents()
        {
            if (_timeline == null)
            {
                return;
            }
            _timeline.CursorTimeChangeRequested -= onEvent;
            _timeline.PlayRequested -= onEvent;
            _timeline.PauseRequested -= onEvent;
            _timeline.MoveToBeginRequested -= onEvent;
            _timeline.MoveToEndRequested -= onEvent;
            _timeline.MoveToLeftRequested -= onEvent;
            _timeline.MoveToRightRequested -= onEvent;
            _timeline.MoveToNextFragmentRequested -= onEvent;
            _timeline.MoveToPreviousFragmentRequested -= onEvent;
        }

        private void unsubscribeFromArchiveEventsSubscribeEvents()
        {
            if (_archiveEventsSubscriber == null)
            {
                return;
            }
            _archiveEventsSubscriber.ChangeArchivePositionRequested -= onEvent;
            _archiveEventsSubscriber.StopArchivePlaybackRequested -= onEvent;
        }
        
        /// <summary>
        /// Stopping the timer is the only thing that ends a loop, and playback continues from
        /// wherever the user sent it. The default parameters let StopLoop call this without
        /// arguments.
        /// </summary>
        private void onEvent(object sender = null, EventArgs args = null)
        {
            _timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs args)
        {
            DateTime position;
            var isOutOfRange = _archiveController.IsArchivePositionOutOfRange(_loopRange, out position);
            // While the seek back has not yet landed before the recorded overrun point, the
            // position keeps reporting out of range; skipping these ticks counts one overrun only
            // once.
            if (_lastOutOfRange != DateTime.MinValue && position >= _lastOutOfRange)
            {
                return;
            }

            if (isOutOfRange)
            {
                _lastOutOfRange = position;
                // With count 3, the first overrun leaves 2 and seeks back, the second leaves 1,
                // and the third reaches 0, so the section plays three times before pausing.
                _iterationsleft--;
                if (_iterationsleft <= 0)
                {
                    // The timer is stopped before the pause is requested, so no later tick can
                    // count again.
                    _timer.Stop();
                    CallHelper.AsyncInvoke(() => _archiveController.PauseArchivePlaying());
                    return;
                }

                CallHelper.AsyncInvoke(() => _archiveController.ChangeArchivePosition(_startPosition));
            }
            else
            {
                // Back inside the range, the marker is cleared so the next overrun is counted.
                _lastOutOfRange = DateTime.MinValue;
            }
        }

        public void SetTimeline(IHorizontalTimeline timeline)
        {
            // The old timeline is unhooked first so it no longer stops the loop; passing null
            // leaves no timeline hooked, because both helpers return early on null.
            unsubscribeFromTimelineEvents();
            _timeline = timeline;
            subscribeOnTimelineEvents();
        }

        public void SetArchiveEventsSubscriber(IArchiveEventsSubscriber archiveEventsSubscriber)
        {
            unsubscribeFromArchiveEventsSubscribeEvents();
            _archiveEventsSubscriber = archiveEventsSubscriber;
            subscribeOnArchiveEventsSubscribeEvents();
        }

        private void validateParameters(int duration, int count)
        {
            // Both values go into the exception so its message can name every bad value, not just
            // the first.
            if (duration <= 0 || count <= 0)
            {
                throw new LoopArchiveException(duration, count);
            }
        }

        public void RepeatArchiveSection(int durationInSeconds, int count)
        {
            validateParameters(durationInSeconds, count);

            var duration = new TimeSpan(0, 0, durationInSeconds);

            DateTime endTime;
            // When playing backwards the section runs from the current position back toward it: at
            // 12:00:00 with 10 seconds, start is 12:00:10 and end is 12:00:00; forwards, start is
            // 12:00:00 and end is 12:00:10. Both give the range 12:00:00 to 12:00:10.
            if (_archiveController.ArchivePanel.PlayControl.PlaySpeed.IsNegative)
            {
                endTime = _archiveController.ArchiveModel.ArchivePosition;
                _startPosition = _archiveController.ArchiveModel.ArchivePosition.Add(duration);
            }
            else
            {
                endTime = _archiveController.ArchiveModel.ArchivePosition.Add(duration);
                _startPosition = _archiveController.ArchiveModel.ArchivePosition;
            }
            _iterationsleft = count;
            // Clears a marker left by an earlier loop, which would otherwise make the new loop's
            // ticks return early.
            _lastOutOfRange = DateTime.MinValue;
            _loopRange = new TimeRange(new DateTime(Math.Min(_startPosition.Ticks, endTime.Ticks)), new DateTime(Math.Max(_startPosition.Ticks, endTime.Ticks)));

            CallHelper.AsyncInvoke(() =>
            {
                _archiveController.ChangeArchivePosition(_startPosition);
                // Playback restarts at the section start at the speed CurrentPlaySpeed.ToPlay()
                // gives, before the timer begins checking the range.
                _archiveController.ArchiveModel.ChangeArchivePlaySpeed(_archiveController.ArchiveModel.CurrentPlaySpeed.ToPlay());
            });
            _timer.Start();
        }

        public void StopLoop()
        {
            onEvent();
        }

        public void Start()
        {
            subscribeOnViewEvents();
            // Hot key commands stop the loop just as panel and timeline requests do; Dispose
            // removes this handler.
            DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += onEvent;
        }

        public void Dispose()
        {
            unsubscribeFromViewEvents();
            var inputManager = DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();
            // The locator may return null, so the handler is removed only when an instance is
            // found.
            if (inputManager != null)
            {
                inputManager.CommandExecuteRequest -= onEvent;
            }
            unsubscribeFromTimelineEvents();
            unsubscribeFromArchiveEventsSubscribeEvents();
            // The Tick handler is removed before stopping and disposing the timer, so no tick is
            // handled after disposal.
            _timer.Tick -= timer_Tick;
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
