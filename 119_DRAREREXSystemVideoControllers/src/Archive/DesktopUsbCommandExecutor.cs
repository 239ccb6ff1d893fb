/*
 * Turns USB desk joystick commands into actions on the video monitor. It covers camera and layout
 * choice, archive playback and speed, frame and fragment stepping, alerts, zoom, and step-by-step
 * navigation of the archive position calendar. Each public method reads the selected channel or
 * the archive panel's position selector dialog at call time. It returns quietly when the state
 * does not fit the command; otherwise it forwards to the layout manager, archive controller, play
 * control, zoom controller or alert controller. The calendar commands share one focus cycle:
 * calendar control, each time picker in list order, the visible AM/PM button
 * (TimePicker.PmButton), then back to the calendar.
 */
using DRAREREX.Framework.BaseUtils;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.Archive
{
    public class DesktopUsbCommandExecutor : IDesktopUSBCommandExecutor
    {
        private IVideoMonitorView _view;
        private IArchiveController _archiveController;

        /// <summary>
        /// Not guarded, so it may be null; the three layout commands then do nothing.
        /// </summary>
        private ILayoutSelectorView _layoutSelectorView;
        /// <summary>
        /// Taken from the archive controller once, at construction, and used for every calendar
        /// command.
        /// </summary>
        private IArchivePanel _archivePanel;
        private IBusinessLayerProvider _businessLayerProvider;
        private readonly IMonitorController _monitorController;
        // A joystick button counts as the user's activity for the idle timers.
        private readonly IGlobalEvents _globalEvents = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();

        public DesktopUsbCommandExecutor(IVideoMonitorView view, IArchiveController archiveController, ILayoutSelectorView layoutSelectorView, IBusinessLayerProvider businessLayerProvider, IMonitorController monitorController)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _archiveController = Guard.ArgumentNotNull(archiveController, "archiveController");
            _monitorController = Guard.ArgumentNotNull(monitorController, "monitorController");

            _layoutSelectorView = layoutSelectorView;
            // The archive controller must already expose its panel when this executor is built, or
            // the guard rejects it.
            _archivePanel = Guard.ArgumentNotNull(archiveController.ArchivePanel, "archivePanel");
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
        }

        #region Public IJOYSTICCommandExecutor Methods

        /// <summary>
        /// i is compared with each adapter's DisplayId as a decimal string, so i = 7 matches
        /// DisplayId "7"; a number with no adapter does nothing.
        /// </summary>
        public void SelectCamera(int i)
        {
            var allAdapters = _businessLayerProvider.GetAvailableCameraAdapters().ToList();
            var adapter = allAdapters.FirstOrDefault(ad => ad.DisplayId == i.ToString());

            if (adapter == null)
                return;

            var channel = _view.ChannelCollection.GetChannelBy(adapter);

            // The camera is not shown in the current layout, so a layout containing it is applied
            // and the channel is looked up again; while layouts are being edited the switch is
            // refused.
            if (channel == null)
            {
                if (_view.MonitoringMode.IsLayoutEditing)
                    return;

                var newLayout = _businessLayerProvider.LayoutManager.GetLayoutFor(adapter);
                _businessLayerProvider.LayoutManager.ApplyLayout(newLayout.LayoutGuid);
                channel = _view.ChannelCollection.GetChannelBy(adapter);
            }

            _globalEvents.ResetIdleTracking();
            
            // Focusing the channel makes it the SelectedChannel that the other commands read.
            channel.View.RequestFocus();
        }

        /// <summary>
        /// i is a zero-based index into LayoutManager.Layouts; with 4 layouts, 0 to 3 are applied
        /// and 4 or -1 are ignored.
        /// </summary>
        public void SelectLayout(int i)
        {
            if (_layoutSelectorView == null)
                return;
            
            if (i < 0 || i >= _businessLayerProvider.LayoutManager.Layouts.Length)
                return;
            
            if (_view.MonitoringMode.IsLayoutEditing)
                return;

            var allLayouts = _businessLayerProvider.LayoutManager.Layouts.ToList();
            var layout = allLayouts[i];

            if (layout == null)
                return;

            _businessLayerProvider.LayoutManager.ApplyLayout(allLayouts[i].LayoutGuid);
        }

        /// <summary>
        /// Перейти на +countOfMonth больше или меньше месяц.
        /// </summary>
        /// <param name="countOfMonth"></param>
        public void ChangeCalendarMonth(int countOfMonth)
        {
            // Month stepping only works while the position selector dialog is open; otherwise the
            // joystick input is dropped.
            if (!isCalendarOpen())
                return;
            
            var date = _archivePanel.ArchivePositionSelectorDialog.TimePicker.Time;
            // The shift starts from the time picker's time, not the calendar's date; AddMonths
            // clamps the day, so 31 March with -1 becomes the last day of February.
            _archivePanel.ArchivePositionSelectorDialog.Calendar.SetDate(date.AddMonths(countOfMonth));
        }

        /// <summary>
        /// Увеличить выбранное значение в календаре или переключить AM/PM
        /// </summary>
        public void IncreaseCalendarTimeValue()
        {
            if (!isCalendarOpen())
                return;

            // The variable name says am, but it holds the PM button; "hovered" here means the
            // focus cycle has reached it.
            var amButton = _archivePanel.ArchivePositionSelectorDialog.TimePicker.PmButton;

            //am/pm активна ли кнопка, и выбрана ли кнопка (проверяется так, т.к. избежать реализацию свойства IsSelected (IPickerListButton) не получится все выбранные пикеры и так будут считатся pickers)
            if (amButton.IsVisible && amButton.IsHovered)
            {
                // A hovered, visible button takes the step as a click, which toggles AM/PM instead
                // of changing a value.
                amButton.PerformClick();

                // Sets the hovered state again after the click, keeping the button as the current
                // focus target.
                amButton.State = ButtonState.Hovered;
            }
            else
            {
                var selectedPicker = getSelectedCalendarPicker();

                //ничего не выбрано
                if (selectedPicker == null)
                {
                    var date = _archivePanel.ArchivePositionSelectorDialog.TimePicker.Time;
                    // With no picker selected and the button not hovered, focus is on the
                    // calendar, so the step is a whole day: 10 May becomes 11 May.
                    _archivePanel.ArchivePositionSelectorDialog.Calendar.SetDate(date.AddDays(1));
                }
                else
                {
                    selectedPicker.IncreaseValue();
                }
            }
        }

        /// <summary>
        /// Mirrors IncreaseCalendarTimeValue. A hovered button is toggled, a calendar with no
        /// selected picker moves back one day (10 May becomes 9 May), and otherwise the selected
        /// picker's DecreaseValue runs.
        /// </summary>
        public void DecreaseCalendarTimeValue()
        {
            if (!isCalendarOpen())
                return;

            var amButton = _archivePanel.ArchivePositionSelectorDialog.TimePicker.PmButton;

            //am/pm активна ли кнопка, и выбрана ли кнопка (проверяется так, т.к. избежать реализацию свойства IsSelected (IPickerListButton) не получится все выбранные пикеры и так будут считатся pickers)
            if (amButton.IsVisible && amButton.IsHovered)
            {
                amButton.PerformClick();

                amButton.State = ButtonState.Hovered;
            }
            else
            {
                var selectedPicker = getSelectedCalendarPicker();

                //ничего не выбрано
                if (selectedPicker == null)
                {
                    var date = _archivePanel.ArchivePositionSelectorDialog.TimePicker.Time;
                    _archivePanel.ArchivePositionSelectorDialog.Calendar.SetDate(date.AddDays(-1));
                }
                else
                {
                    selectedPicker.DecreaseValue();
                }
            }
        }

        /// <summary>
        /// Moves focus one step backwards through the calendar, pickers and AM/PM button cycle.
        /// </summary>
        public void SelectPreviuosTimePicker()
        {
            if (!isCalendarOpen())
                return;

            var amButton = _archivePanel.ArchivePositionSelectorDialog.TimePicker.PmButton;
            var pickers = _archivePanel.ArchivePositionSelectorDialog.TimePicker.Pickers;
            var selectedPicker = pickers.FirstOrDefault(picker => picker.IsSelected);
            // Index of the last picker, the backward target when leaving the button or a hidden
            // button's place.
            var lastPicker = pickers.Count - 1;

            //ничего не выбрано
            if (selectedPicker == null)
            {
                // Nothing selected means focus is on the calendar or on the button. From the
                // button, or when the button is hidden, focus goes to the last picker; from the
                // calendar it goes to the visible button.
                if (amButton.IsHovered || !amButton.IsVisible)
                {
                    amButton.State = ButtonState.Normal;
                    _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(pickers[lastPicker]);
                }
                else
                {
                    amButton.State = ButtonState.Hovered;
                    // Clearing the picker selection is what marks the button, not a picker, as
                    // focused.
                    _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(null);
                }

                return;
            }

            var index = pickers.IndexOf(selectedPicker) - 1;

            // Stepping back from the first picker (index 0 gives -1) returns focus to the calendar
            // control.
            if (index < 0)
            {
                _archivePanel.ArchivePositionSelectorDialog.Calendar.Control.Focus();
                _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(null);
                return;
            }

            _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(pickers[index]);
        }

        /// <summary>
        /// Moves focus one step forward through the same cycle that SelectPreviuosTimePicker walks
        /// backwards.
        /// </summary>
        public void SelectNextTimePicker()
        {
            if (!isCalendarOpen())
                return;

            var amButton = _archivePanel.ArchivePositionSelectorDialog.TimePicker.PmButton;
            var pickers = _archivePanel.ArchivePositionSelectorDialog.TimePicker.Pickers;
            var selectedPicker = pickers.FirstOrDefault(picker => picker.IsSelected);
            
            //ничего не выбрано (если время было последним, то select был на am/pm кнопке)
            if (selectedPicker == null)
            {
                // A hovered, visible button is the last stop, so the next step returns to the
                // calendar; from the calendar the first picker is selected.
                if (amButton.IsHovered && amButton.IsVisible)
                {
                    amButton.State = ButtonState.Normal;
                    _archivePanel.ArchivePositionSelectorDialog.Calendar.Control.Focus();
                    _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(null);
                }
                else
                {
                    _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(pickers[0]);
                }
                
                return;
            }
            
            var index = pickers.IndexOf(selectedPicker) + 1;

            // Past the last picker, for example index 3 with 3 pickers, focus goes to the button
            // if it is visible, else to the calendar.
            if (index >= pickers.Count)
            {
                if (amButton.IsVisible)
                {
                    amButton.State = ButtonState.Hovered;
                }
                else
                {
                    _archivePanel.ArchivePositionSelectorDialog.Calendar.Control.Focus();
                }

                // The button and the calendar both show as no selected picker, so the selection is
                // cleared in either case.
                _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(null);
                
                return;
            }

            _archivePanel.ArchivePositionSelectorDialog.TimePicker.SetSelectedPicker(pickers[index]);
        }

        /// <summary>
        /// Toggles the position selector dialog, but only for a selected channel with a camera that
        /// is in Archive state.
        /// </summary>
        public void ShowCalendar()
        {
            var channel = _view.ChannelCollection.SelectedChannel;

            if (channel == null || channel.Camera == null || channel.State != VideoChannelStateType.Archive)
                return;

            // Uses the same test as isCalendarOpen: a dialog without a Parent is treated as closed
            // and shown again.
            if (_archivePanel.ArchivePositionSelectorDialog == null || _archivePanel.ArchivePositionSelectorDialog.Parent == null)
                _archivePanel.ShowArchivePositionSelectorDialog();
            else
                _archivePanel.ArchivePositionSelectorDialog.Close();
        }

        /// <summary>
        /// Relative layout switching is left to the selector view and refused during layout
        /// editing, like SelectLayout.
        /// </summary>
        public void SelectNextLayout()
        {
            if (_layoutSelectorView == null)
                return;
            
            if (_view.MonitoringMode.IsLayoutEditing)
                return;

            _layoutSelectorView.SelectNextLayout();
        }

        public void SelectPreviousLayout()
        {
            if (_layoutSelectorView == null)
                return;            
            
            if (_view.MonitoringMode.IsLayoutEditing)
                return;

            _layoutSelectorView.SelectPreviousLayout();
        }

        /// <summary>
        /// Fragment jumps are ignored while the calendar dialog is open. They also need a selected
        /// channel with a camera in Archive state.
        /// </summary>
        public void MoveToNextFragment()
        {
            if (isCalendarOpen())
                return;

            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;
            if (activeVideoChannel == null || activeVideoChannel.Camera == null)
                return;

            if (activeVideoChannel.State == VideoChannelStateType.Archive)
            {
                _globalEvents.ResetIdleTracking();
                _archiveController.ProcessMoveToNextFragment();
            }
        }

        public void MoveToPreviousFragment()
        {
            if (isCalendarOpen())
                return;

            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;
            if (activeVideoChannel == null || activeVideoChannel.Camera == null)
                return;

            if (activeVideoChannel.State == VideoChannelStateType.Archive)
            {
                _globalEvents.ResetIdleTracking();
                _archiveController.ProcessMoveToPreviousFragment();
            }
        }

        /// <summary>
        /// Frame stepping needs a paused archive. Unlike fragment stepping, it is not blocked by an
        /// open calendar.
        /// </summary>
        public void MoveToNextFrame()
        {
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;
            if (activeVideoChannel == null || activeVideoChannel.Camera == null)
                return;

            if (activeVideoChannel.State == VideoChannelStateType.Archive && !_archiveController.IsArchivePlaying())
            {
                _globalEvents.ResetIdleTracking();
                _archiveController.MoveToNextFrame();
            }
        }

        public void MoveToPreviousFrame()
        {
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;
            if (activeVideoChannel == null || activeVideoChannel.Camera == null)
                return;

            if (activeVideoChannel.State == VideoChannelStateType.Archive && !_archiveController.IsArchivePlaying())
            {
                _globalEvents.ResetIdleTracking();
                _archiveController.MoveToPreviousFrame();
            }
        }

        /// <summary>
        /// Switches between live and recorded video for the selected camera. Cameras without an
        /// archive are skipped.
        /// </summary>
        public void ChangeVideoMode()
        {
            if (isCalendarOpen())
                return;

            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;

            if (activeVideoChannel == null || activeVideoChannel.Camera == null || !activeVideoChannel.Camera.HasArchive)
                return;

            _globalEvents.ResetIdleTracking();

            // Archive and Rollback both return to Live, and Live goes to Archive; any other state
            // is left as it is, though idle tracking has already been reset.
            if (activeVideoChannel.State == VideoChannelStateType.Archive || activeVideoChannel.State == VideoChannelStateType.Rollback)
            {
                activeVideoChannel.SetState(VideoChannelStateType.Live);
            }
            else if (activeVideoChannel.State == VideoChannelStateType.Live)
            {
                activeVideoChannel.SetState(VideoChannelStateType.Archive);
            }
        }

        /// <summary>
        /// Resolves an alert only while the selected channel is in Rollback state, the state
        /// RiseAlert puts it in.
        /// </summary>
        public void SetAlertResolution(AlertSeverity severity)
        {
            // A missing alert controller is logged as an error instead of being thrown.
            if (_monitorController.AlertController == null)
            {
                Log.Error("[DesktopUsbCommandExecutor] SetAlertResolution: _monitorController.AlertController = null");
                return;
            }            
            
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;

            if (activeVideoChannel == null || activeVideoChannel.Camera == null || !activeVideoChannel.Camera.HasArchive)
                return;

            if (activeVideoChannel.State != VideoChannelStateType.Rollback)
                return;

            _globalEvents.ResetIdleTracking();

            // The controller resolves the selected channel's alert, which is activeVideoChannel; the desk's
            // severities keep the server's numbering.
            CallHelper.AddTaskExceptionLogging(_monitorController.AlertController.AlertReactedRequestAsync((Norvivio.Bl.Events.AlertState.Types.ESeverity)severity, null));
        }

        /// <summary>
        /// Raises an alert on the selected channel. The returned task is handed to
        /// CallHelper.AddTaskExceptionLogging rather than awaited, so the steps below run at once.
        /// </summary>
        public void RiseAlert()
        {
            if (_monitorController.AlertController == null)
            {
                Log.Error("[DesktopUsbCommandExecutor] SetAlertResolution: _monitorController.AlertController = null");
                return;
            }            
            
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;

            if (activeVideoChannel == null || activeVideoChannel.Camera == null || !activeVideoChannel.Camera.HasArchive)
                return;

            CallHelper.AddTaskExceptionLogging(_monitorController.AlertController.RaiseAlertAsync(activeVideoChannel));

            _globalEvents.ResetIdleTracking();

            // The alert is raised either way, but the channel only enters Rollback when it reports
            // an available archive.
            if (activeVideoChannel.IsArchiveAvailable)
                activeVideoChannel.SetState(VideoChannelStateType.Rollback);
        }

        /// <summary>
        /// Zoom goes to the view's zoom controller whatever channel is selected, and does not check
        /// that one exists.
        /// </summary>
        public void ZoomIn()
        {
            _globalEvents.ResetIdleTracking();
            _view.MonitorZoomController.ZoomInRequest();
        }

        public void ZoomOut()
        {
            _globalEvents.ResetIdleTracking();
            _view.MonitorZoomController.ZoomOutRequest();
        }

        /// <summary>
        /// Toggles play and pause. A Rollback channel changes its own CurrentPlaySpeed; an Archive
        /// channel goes through the archive controller.
        /// </summary>
        public void ChangeArchivePlayback()
        {
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;

            if (activeVideoChannel == null)
                return;

            if (activeVideoChannel.State == VideoChannelStateType.Rollback)
            {
                _globalEvents.ResetIdleTracking();
                
                var playbackMode = activeVideoChannel.CurrentPlaySpeed;

                // ToPlay and ToPause turn the current speed value into its playing or paused form.
                if (playbackMode.IsPause)
                    activeVideoChannel.CurrentPlaySpeed = activeVideoChannel.CurrentPlaySpeed.ToPlay();
                else
                    activeVideoChannel.CurrentPlaySpeed = activeVideoChannel.CurrentPlaySpeed.ToPause();
            }

            if (activeVideoChannel.State == VideoChannelStateType.Archive)
            {
                _globalEvents.ResetIdleTracking();

                if (_archiveController.IsArchivePlaying())
                {
                    _archiveController.PauseArchivePlaying();
                }
                else
                {
                    // Resumes at the archive panel play control's speed, converted to its playing
                    // form.
                    _archiveController.ChangePlaySpeed(_archiveController.ArchivePanel.PlayControl.PlaySpeed.ToPlay());
                }
            }
        }

        /// <summary>
        /// Both Rollback and Archive channels slow down through the archive panel's play control;
        /// other states are ignored.
        /// </summary>
        public void DecreaseSpeed()
        {
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;

            if (activeVideoChannel == null)
                return;                        

            if (activeVideoChannel.State == VideoChannelStateType.Rollback)
            {
                _globalEvents.ResetIdleTracking();

                // The rollback toolbar has no play control of its own: a channel under review plays
                // through the archive toolbar its archive substrate shows.
                _archiveController.ArchivePanel.PlayControl.DecreaseSpeed();
            }

            if (activeVideoChannel.State == VideoChannelStateType.Archive)
            {
                _globalEvents.ResetIdleTracking();

                _archiveController.ArchivePanel.PlayControl.DecreaseSpeed();
            }
        }

        /// <summary>
        /// Same routing as DecreaseSpeed, speeding up through the archive panel's play control.
        /// </summary>
        public void IncreaseSpeed()
        {
            var activeVideoChannel = _view.ChannelCollection.SelectedChannel;

            if (activeVideoChannel == null)
                return;            

            if (activeVideoChannel.State == VideoChannelStateType.Rollback)
            {
                _globalEvents.ResetIdleTracking();

                _archiveController.ArchivePanel.PlayControl.IncreaseSpeed();
            }

            if (activeVideoChannel.State == VideoChannelStateType.Archive)
            {
                _globalEvents.ResetIdleTracking();

                _archiveController.ArchivePanel.PlayControl.IncreaseSpeed();
            }
        }

        #endregion //end IJOYSTICCommandExecutor Methods

        #region Private Methods

        /// <summary>
        /// Открыт ли в данный момент календарь он же панель выбора позиции архива.
        /// </summary>
        private bool isCalendarOpen()
        {
            // Every calendar command depends on this test; a dialog object that has no Parent
            // counts as closed.
            return _archivePanel.ArchivePositionSelectorDialog != null && _archivePanel.ArchivePositionSelectorDialog.Parent != null;
        }

        /// <summary>
        /// Получить выбраный пикер в календаре. Если в данный момент выбранного пикера нет, то вернётся null.
        /// </summary>
        private IPicker getSelectedCalendarPicker()
        {
            // Reads the dialog without a null check, so callers must first confirm isCalendarOpen.
            var pickers = _archivePanel.ArchivePositionSelectorDialog.TimePicker.Pickers;
            return pickers.FirstOrDefault(picker => picker.IsSelected);
        }

        #endregion //end of Private Methods
    }
}
