/*
 * Opens and closes a time picker for a video channel and reports the picked time through
 * TimeChanged. A click on the view's time box toggles the picker. While it is open, global
 * mouse-down and mouse-wheel events close it when they land outside it, and channel time changes
 * are copied into it on the UI thread. _timeChangingAvailable follows the channel state; while it
 * is false, clicks are ignored and an open picker closes without applying its time. Dispose
 * detaches every handler this class may have added.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    #region Using Directives

    using global::System;
    using global::System.ComponentModel;

    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using Button = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton;

    using DRAREREX.Framework.BaseUtils;

    #endregion Using Directives

    /// <summary>
    /// Provides <see cref="ITimePicker"/> object management logic.
    /// </summary>
    public class TimePickerController : IDisposable, ITimePickerController
    {
        #region Private Fields

        private readonly IVideoChannelElementsView _view;
        /// <summary>
        /// True unless the channel is in PlayingFullSpeed; it is set in the constructor and updated
        /// only by setTimeChangingAvailable.
        /// </summary>
        private bool _timeChangingAvailable;
        private readonly IGlobalEvents _globalEvents;
        private readonly IVideoChannel _videoChannel;
        #endregion Private Fields

        #region Construct and Associated Functions

        public TimePickerController(IVideoChannel videoChannel)
        {
            _videoChannel = Guard.ArgumentNotNull(videoChannel, "videoChannel");

            _view = _videoChannel.View.Elements.View;

            _view.TimeBox.Click += timeBox_Click;
            _videoChannel.StateController.StateChanged += videoChannel_StateChanged;
            _videoChannel.ChannelTimeChanged += videoChannel_ChannelTimeChanged;

            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _timeChangingAvailable = (_videoChannel.State != VideoChannelStateType.PlayingFullSpeed);
        }

        public event DataEventHandler<DateTime> TimeChanged;

        public event EventHandler TimePickerActivated;

        public void Dispose()
        {
            // The picker may be closed, so its handler is removed only when one exists. The global
            // mouse handlers are removed either way, which covers disposal while the picker is
            // open.
            if (_view.TimePicker != null)
                _view.TimePicker.TimeChanged -= timePicker_TimeChanged;

            _view.TimeBox.Click -= timeBox_Click;
            _videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
            _videoChannel.ChannelTimeChanged -= videoChannel_ChannelTimeChanged;
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            _globalEvents.GlobalMouseWheel -= globalEvents_GlobalMouseWheel;
        }

        #endregion Construct and Associated Functions

        #region Private Impl.

        private void setTimeChangingAvailable()
        {
            bool isTimeChangingAvailable = (_videoChannel.State != VideoChannelStateType.PlayingFullSpeed);
            // Only a transition matters. On a change to unavailable, an open picker is hidden with
            // apply set to false, so its time is discarded.
            if (_timeChangingAvailable != isTimeChangingAvailable)
            {
                _timeChangingAvailable = isTimeChangingAvailable;
                if (_view.TimePicker != null && !_timeChangingAvailable)
                {
                    hideDateTimePicker(false);
                }
            }
        }

        void videoChannel_ChannelTimeChanged(object sender, EventArgs e)
        {
            ITimePicker timePicker = _view.TimePicker;
            if (timePicker != null)
            {
                // The picker captured here may have been closed by the time the UI-thread action
                // runs. Its handler is detached during the write, so the time copied from the
                // channel is not reported back as a user change.
                ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(() =>
                {
                    timePicker.TimeChanged -= timePicker_TimeChanged;
                    timePicker.Time = _videoChannel.ChannelTime;
                    // The handler is reattached only if this picker is still the view's picker.
                    // hideDateTimePicker has already detached it from a closed one, and
                    // reattaching would leave a stale subscription.
                    if (timePicker == _view.TimePicker)
                        timePicker.TimeChanged += timePicker_TimeChanged;
                });
            }
        }

        private void timePicker_TimeChanged(Object sender, EventArgs e)
        {
            if (_view.TimePicker != null)
            {
                onTimeChanged(_view.TimePicker.Time);
            }
        }

        private void videoChannel_StateChanged(Object sender, EventArgs e)
        {
            setTimeChangingAvailable();
        }

        private void timeBox_Click(Object sender, EventArgs e)
        {
            // Without the archive source, or in PlayingFullSpeed, a click neither opens nor closes
            // the picker.
            if (!_timeChangingAvailable || !_videoChannel.IsArchiveDataSourceAvailable)
                return;
            if (_view.TimePicker != null)
            {
                // Clicking while the picker is open closes it and applies its time, unless the
                // channel is Stopped.
                hideDateTimePicker(_videoChannel.State != VideoChannelStateType.Stopped);
            }
            else
            {
                // When closed, the picker opens in any non-Stopped state, but in Stopped only if
                // the video is frozen.
                if (_videoChannel.State == VideoChannelStateType.Stopped)
                {
                    if (_videoChannel.IsVideoFrozen)
                    {
                        showDateTimePicker();
                    }
                }
                else
                {
                    showDateTimePicker();
                }
            }
        }

        private void globalEvents_GlobalMouseWheel(object sender, GlobalMouseEventArgs e)
        {
            ITimePicker timePicker = _view.TimePicker;
            if (timePicker == null || !timePicker.IsVisible)
                return;

            // A wheel event outside the picker closes it and applies its time; a wheel event
            // inside the picker leaves it open.
            if (timePickerContainsPoint(e))
                return;

            hideDateTimePicker(true);
        }

        private void globalEvents_GlobalMouseDown(Object sender, GlobalMouseEventArgs e)
        {
            ITimePicker timePicker = _view.TimePicker;
            if (timePicker == null || !timePicker.IsVisible)
                return;

            // Mouse-down on the time box is ignored here, so the box's own click handler does the
            // toggling instead of this handler closing the picker first. A press anywhere else
            // outside the picker closes it without applying.
            if (timePickerContainsPoint(e) || e.ControlWithMouse == _view.TimeBox)
                return;

            hideDateTimePicker(false);
        }

        private bool timePickerContainsPoint(GlobalMouseEventArgs e)
        {
            // The check uses IsAncestor on the control under the mouse with the picker as
            // argument, so presses on the picker's child controls count as inside.
            return _view.TimePicker != null && e.ControlWithMouse.IsAncestor(_view.TimePicker, true);
        }

        /// <summary>
        /// The picker must exist when this is called. Its time is read first because the picker is
        /// released and hidden before the time is used. Export button visibility is then recomputed
        /// to undo what showDateTimePicker hid.
        /// </summary>
        private void hideDateTimePicker(bool apply)
        {
            DateTime time = _view.TimePicker.Time;
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            _globalEvents.GlobalMouseWheel -= globalEvents_GlobalMouseWheel;
            _view.TimePicker.TimeChanged -= timePicker_TimeChanged;
            _view.TimePicker.ReleaseFocus();
            _view.HideTimePicker();
            _videoChannel.View.Elements.UpdateExportButtonsVisibility();
            // The time is reported only while time changing is still available, so hiding after a
            // switch to PlayingFullSpeed never raises TimeChanged.
            if (apply && _timeChangingAvailable)
            {
                onTimeChanged(time);
            }
        }

        private void showDateTimePicker()
        {
            // invoke logic for showing and initializing calendar controls
            _view.ShowTimePicker();
            // ShowTimePicker has to run before this line, since _view.TimePicker is read right
            // after it. The time is copied from the time box before the handler is attached, so
            // this first value is not reported as a user change.
            _view.TimePicker.Time = _view.TimeBox.Time;

            _view.TimePicker.TimeChanged += timePicker_TimeChanged;
            _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            _globalEvents.GlobalMouseWheel += globalEvents_GlobalMouseWheel;

            _view.TimePicker.IsFocusable = true;
            _view.TimePicker.RequestFocus();

            CallHelper.Call(TimePickerActivated, this);
            IToggleButton arch = _view.ExportArea;
            IToggleButton mask = _view.ExportMask;
            // Opening the picker hides the export area, mask, visibility and cancel toggles;
            // hideDateTimePicker brings them back through UpdateExportButtonsVisibility.
            arch.IsVisible = mask.IsVisible = _view.ExportVisibly.IsVisible = _view.ExportCancel.IsVisible = false;

            // The start-export button is hidden only when buttons are docked in the ExportArchive
            // style.
            if (_videoChannel.View.Elements.View.ButtonDockStyle == VideoFrameButtonDockStyle.ExportArchive) 
                _view.ExportStart.IsVisible = false;
        }

        private void onTimeChanged(DateTime newTime)
        {
            CallHelper.Call(TimeChanged, this, newTime);
        }

        #endregion Private Impl.

      
    }
}
