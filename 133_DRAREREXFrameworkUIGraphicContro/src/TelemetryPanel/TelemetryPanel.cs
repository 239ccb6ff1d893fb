/*
 * Builds a camera-control panel widget from child controls made by a controls factory: continuous
 * and discrete joysticks, a levers panel, mode buttons, a step editor, a collapsible dialer, a
 * preset/tour panel, a patrol button and lock-notice labels. The constructor creates the children,
 * sizes them, lays them out and then hides the waiting logo, in that order, because each step
 * reads controls made by the one before. SetControlsAvailability stores a flag set in
 * _availableMode, and setJoystickMode reads it with IsContinuousMode to choose which control
 * variants are enabled and shown. Most public events add or remove their handlers directly on
 * child controls, so those children must exist before anyone subscribes.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteJoystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Joystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;


namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel
{
    /// <summary>
    /// Child controls live either directly in the panel (header label, presets/tours buttons, lock
    /// labels, unlock button) or inside _contentPanel, which ShowBlockingInfo hides as a whole.
    /// </summary>
    public class TelemetryPanel : Widget.Widget, ITelemetryPanel
    {
        /// <summary>
        /// Skin identifiers passed to the factory, one per child control; each string is used only
        /// as an opaque key.
        /// </summary>
        public const string DISCRETE_JOYSTICK_SKIN_ID = "{43E7853D-092D-46c0-9640-1EA2DBCC5667}";
        public const string DIALER_SKIN_ID = "{1CDB0AAE-2A96-43c6-81DF-EBBC58228D99}";
        public const string LEVERS_PANEL_SKIN_ID = "{3AC17AB2-0E23-43c2-AFC8-F03DC4921953}";
        public const string CONTINUOUS_BUTTON_SKIN_ID = "{F655F147-5BB5-49D6-A066-A5E4D66CD3D0}";
        public const string DISCRETE_BUTTON_SKIN_ID = "{847C00FB-5394-43D8-BCC2-74029CB3080A}";

        public const string PRESETS_BUTTON_SKIN_ID = "{15A6793A-1828-429F-8156-B454CA034868}";
        public const string TOURS_BUTTON_SKIN_ID = "{9D666F4C-E849-4B39-B2D0-24A892491528}";
        public const string TAKE_CONTROL_BUTTON_SKIN_ID = "4C6A89B3-EF83-424A-9449-95E976FCC0FA";

        public const string AUTO_BUTTON_SKIN_ID = "{E362B8B2-A315-458F-8E62-CDEAA33B7E1D}";

        public const string JOYSTICK_SKIN_ID = "{25180062-340D-4a9d-AB4E-F3EF65ECB750}";
        public const string PRESET_PANEL_SKIN_ID = "{0C53F431-CC7D-4807-ABF2-61D439A9B107}";
        public const string PATROL_PANEL_SKIN_ID = "{9DD9D7DF-F204-4277-88BC-EA218C6C62FE}";
        public const string HEADER_LABEL_SKIN_ID = "{9B557930-BACD-4fdd-99E2-8E921C733D9A}";

        public const string LOCKED_LABEL_SKIN_ID = "{200AE3FE-142D-4392-85F3-D4231FA466B4}";
        public const string COLLAPSIBLE_PANEL_HEADER_SKIN_ID = "{5FA801DC-9B54-4e5a-88D0-B2DED4C8C901}";
        public const string COLLAPSIBLE_PANEL_SKIN_ID = "{5F9C8668-CCAB-452f-B901-D5DDAA7FCC94}";

        /// <summary>
        /// Held for the widget's lifetime because createControls and createPatrolPanel build every
        /// child through it.
        /// </summary>
        private readonly IGraphicControlsFactory _controlsFactory;
        private ILeversPanel _leversPanel;

        private ISimpleButton _buttonContinuous;
        private ISimpleButton _buttonDiscrete;
        private ISimpleButton _buttonAutoFocus;

        private IJoystick _continuousJoystick;
        private IDiscreteJoystick _discreteJoystick;
        /// <summary>
        /// Starting step for both the discrete joystick and the levers panel; the step editor also
        /// starts at this value so all three agree.
        /// </summary>
        private const int DEFAULT_DISCRETE_STEP = 5;

        private IDialer _dialer;
        private IWidget _patrolPanel;
        private ISimpleButton _patrolButton;
        private ILabel _telemetryPresetsHeaderLabel;
        private IToggleButton _buttonPresets;
        private IToggleButton _buttonTours;
        private ITelemetryPresetPanel _presetPanel;

        private ILabel _ptzLockedLabel;
        private ILabel _takeControlLabel;
        private ISimpleButton _ptzUnlockButton;
        private ICollapsiblePanel _collapsiblePanel;
        /// <summary>
        /// Only changed through IsPatrolActive, which keeps the patrol button's checked flag and
        /// tooltip in step with it.
        /// </summary>
        private bool _isPatrolActive;
        /// <summary>
        /// Cached by setPresetsAvailability so that InitPresetView can re-apply enablement after
        /// reloading presets; both stay false until SetControlsAvailability runs.
        /// </summary>
        private bool _isPresetCommandAvailable = false;
        private bool _isToursCommandAvailable = false;

        /// <summary>
        /// Flags saved from the last SetControlsAvailability call, after any AnyStep rewrite; read
        /// by setJoystickMode and getControlAvailabilityParameters.
        /// </summary>
        private AvailableTelemetryMode _availableMode;
        /// <summary>
        /// Step editor for discrete mode; it is visible only while the panel is not in continuous
        /// mode.
        /// </summary>
        private readonly UniversalControls.SpinEdit _editStep = new SpinEdit(30, false, false);
        private IWidget _contentPanel;

        /// <summary>
        /// Forwards to the preset panel, so it is valid only after createControls has run.
        /// </summary>
        public bool IsWaitingLogoVisible
        {
            get { return _presetPanel.IsWaitingLogoVisible; }
            set { _presetPanel.IsWaitingLogoVisible = value; }
        }

        public bool IsPatrolActive
        {
            get { return _isPatrolActive; }

            // Acts only on a real change, so assigning the current value leaves the button state
            // and tooltip untouched.
            set
            {
                if (_isPatrolActive != value)
                {
                    _isPatrolActive = value;

                    if (_isPatrolActive)
                    {
                        // Sets or clears just the Checked bit, keeping any other state flags the
                        // button already holds.
                        _patrolButton.State |= ButtonState.Checked;
                    }
                    else
                    {
                        _patrolButton.State &= ~ButtonState.Checked;
                    }

                    // The tooltip switches between the stop and start titles so it describes what
                    // the next click will request.
                    _patrolButton.ToolTipInfo.Title = _isPatrolActive
                                                        ? StringResources.PTZPanel_PatrolStopButton_ToolTipTitle
                                                        : StringResources.PTZPanel_PatrolButton_ToolTipTitle;
                }
            }
        }

        /// <summary>
        /// Reads the discrete joystick's step, which the step editor keeps equal to the levers
        /// panel step.
        /// </summary>
        public int DiscreteJoystickStep
        {
            get { return _discreteJoystick.Step; }
        }

        public TelemetryPreset SelectedPreset
        {
            get { return _presetPanel.SelectedPreset; }
        }

        /// <summary>
        /// Raised with the opposite of the current patrol state when the patrol button is clicked;
        /// the panel does not change IsPatrolActive itself, so a listener has to set it to show the
        /// new state.
        /// </summary>
        public event DataEventHandler<bool> PatrolStateChangeRequested;

        /// <summary>
        /// Raised on every setJoystickMode call, after IsContinuousMode has been updated, even when
        /// the mode value did not change.
        /// </summary>
        public event EventHandler ContinuesModeSelectionChanged;

        /// <summary>
        /// Handlers are attached to the unlock button itself, so they fire on that button's Click
        /// with the button as sender.
        /// </summary>
        public event EventHandler UnlockPressed
        {
            add { _ptzUnlockButton.Click += value; }
            remove { _ptzUnlockButton.Click -= value; }
        }

        public event EventHandler AutoFocusPressed
        {
            add { _buttonAutoFocus.Click += value; }
            remove { _buttonAutoFocus.Click -= value; }
        }

        /// <summary>
        /// Handlers go straight onto the preset panel, beside the panel's own
        /// presetPanel_PresetRecalled handler that updates the dialer label.
        /// </summary>
        public event DataEventHandler<int> PresetRecalled
        {
            add { _presetPanel.PresetRecalled += value; }
            remove { _presetPanel.PresetRecalled -= value; }
        }

        public event DataEventHandler<int> PresetRemoved
        {
            add { _presetPanel.PresetRemoved += value; }
            remove { _presetPanel.PresetRemoved -= value; }
        }

        public event DataEventHandler<TelemetryPreset> PresetEdited
        {
            add { _presetPanel.PresetEdited += value; }
            remove { _presetPanel.PresetEdited -= value; }
        }

        public event DataEventHandler<TelemetryPreset> PresetAdded
        {
            add { _presetPanel.PresetAdded += value; }
            remove { _presetPanel.PresetAdded -= value; }
        }

        public event DataEventHandler<string> TourRemoved
        {
            add { _presetPanel.TourRemoved += value; }
            remove { _presetPanel.TourRemoved -= value; }
        }

        public event DataEventHandler<Pair<string, IList<string[]>>> TourAdded
        {
            add { _presetPanel.TourAdded += value; }
            remove { _presetPanel.TourAdded -= value; }
        }

        public event DataEventHandler<string> TourRecalled
        {
            add { _presetPanel.TourRecalled += value; }
            remove { _presetPanel.TourRecalled -= value; }
        }

        public event DataEventHandler<double> FocusLeverPositionChanged
        {
            add { _leversPanel.FocusLeverPositionChanged += value; }
            remove { _leversPanel.FocusLeverPositionChanged -= value; }
        }

        public event DataEventHandler<double> IrisLeverPositionChanged
        {
            add { _leversPanel.IrisLeverPositionChanged += value; }
            remove { _leversPanel.IrisLeverPositionChanged -= value; }
        }

        public event DataEventHandler<double> ZoomLeverPositionChanged
        {
            add { _leversPanel.ZoomLeverPositionChanged += value; }
            remove { _leversPanel.ZoomLeverPositionChanged -= value; }
        }

        /// <summary>
        /// A handler is attached to both joysticks, so it gets positions from whichever one is
        /// active: stick moves in continuous mode and position-change requests in discrete mode.
        /// </summary>
        public event DataEventHandler<PointF> JoystickPositionChanged
        {
            add
            {
                _continuousJoystick.StickPositionChanged += value;
                _discreteJoystick.PositionChangeRequested += value;
            }
            remove
            {
                _continuousJoystick.StickPositionChanged -= value;
                _discreteJoystick.PositionChangeRequested -= value;
            }
        }

        /// <summary>
        /// Steps run in a fixed order: Style must exist before its PanelWidth is read,
        /// IsContinuousMode starts as true before any mode logic runs, and the children must be
        /// created before setControlsSize, setConstraints and IsWaitingLogoVisible touch them.
        /// </summary>
        public TelemetryPanel(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            // A fresh default style; OnSkinApplied later re-applies its sizes when a skin arrives.
            Style = new TelemetryPanelStyle();
            Size = new Size(Style.PanelWidth, 0);
            _isPatrolActive = false;

            // Continuous mode is the default until SetControlsAvailability or a mode button picks
            // otherwise.
            IsContinuousMode = true;

            createControls();
            setControlsSize();
            setConstraints();
            setHeaderText();
            IsWaitingLogoVisible = false;
        }

        /// <summary>
        /// Shows the selected number in the dialer, loads the list and then applies the
        /// availability cached by the last SetControlsAvailability call; before any such call, both
        /// flags are false and the preset panel, dialer and tours button end up disabled.
        /// </summary>
        public void InitPresetView(IEnumerable<TelemetryPreset> presetCollection, int? selectedPresetNumber)
        {
            _dialer.DisplayNumberInPresetLabel(selectedPresetNumber);

            _presetPanel.IsWaitingLogoVisible = false;
            _presetPanel.LoadPresetsFromCollection(presetCollection, selectedPresetNumber);
            // Reloading could change enablement, so the cached flags are applied again here rather
            // than left to setPresetsAvailability.
            _presetPanel.IsEnabled = _dialer.IsEnabled = _isPresetCommandAvailable;

            _buttonTours.IsEnabled = _isToursCommandAvailable;
        }

        /// <summary>
        /// Only hides the waiting logo and loads tour names; enablement stays as it was.
        /// </summary>
        public void InitToursView(IEnumerable<string> tours)
        {
            _presetPanel.IsWaitingLogoVisible = false;
            _presetPanel.LoadTours(tours);
        }

        /// <summary>
        /// Blanks the dialer label, clears the list by loading an empty collection with no
        /// selection, shows the waiting logo and disables input until InitPresetView brings it
        /// back.
        /// </summary>
        public void InitPresetViewToWaitingState()
        {
            _dialer.DisplayNumberInPresetLabel(null);
            _dialer.IsEnabled = false;

            _presetPanel.LoadPresetsFromCollection(new Collection<TelemetryPreset>(), null);
            _presetPanel.IsWaitingLogoVisible = true;
            _presetPanel.IsEnabled = false;
        }

        /// <summary>
        /// Set only by setJoystickMode; getControlAvailabilityParameters reads it to keep a control
        /// in continuous mode when both variants are available.
        /// </summary>
        public bool IsContinuousMode { get; private set; }

        /// <summary>
        /// Normalises the flags, stores them, then updates joystick mode, auto-focus visibility and
        /// preset/tour availability. Continuous mode is chosen only if at least one continuous flag
        /// survives and the caller asked for it. Example: Continuous|AnyStep with
        /// isContinuesModeSelected true has its continuous flags removed, so setJoystickMode(false)
        /// runs.
        /// </summary>
        public void SetControlsAvailability(AvailableTelemetryMode availableMode, bool isContinuesModeSelected)
        {
            // When every AnyStep bit is present, the four continuous flags are swapped for the
            // matching low-speed flags, which pushes the joystick and all three levers into
            // discrete mode.
            if ((availableMode & AvailableTelemetryMode.AnyStep) == AvailableTelemetryMode.AnyStep)
            {
                availableMode &= ~(AvailableTelemetryMode.Continuous | AvailableTelemetryMode.FocusContinuous | AvailableTelemetryMode.IrisContinuous | AvailableTelemetryMode.ZoomContinuous);
                availableMode |= AvailableTelemetryMode.DiscreteLowSpeed | AvailableTelemetryMode.FocusLowSpeed | AvailableTelemetryMode.IrisLowSpeed | AvailableTelemetryMode.ZoomLowSpeed;
            }

            _availableMode = availableMode;

            // Must run after _availableMode is stored, because setJoystickMode and the helpers it
            // calls read that field.
            setJoystickMode(isContinuousModeAvailable(availableMode) && isContinuesModeSelected);
            setAutoFocusButtonAvailability(availableMode.IsSet(AvailableTelemetryMode.AutoFocus));
            setPresetsAvailability(availableMode);
        }

        /// <summary>
        /// True when any one of the four continuous flags (joystick, focus, iris, zoom) is set,
        /// even if the joystick's own Continuous flag is absent.
        /// </summary>
        private static bool isContinuousModeAvailable(AvailableTelemetryMode availableMode)
        {
            return (availableMode & (AvailableTelemetryMode.Continuous | AvailableTelemetryMode.FocusContinuous | AvailableTelemetryMode.IrisContinuous | AvailableTelemetryMode.ZoomContinuous)) > 0;
        }

        /// <summary>
        /// The same limit goes to both the preset panel and the dialer so that numbers typed in the
        /// dialer follow the list's bounds.
        /// </summary>
        public void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber)
        {
            _presetPanel.SetMaxAllowedPresetNumber(maxAllowedPresetNumber);
            _dialer.SetMaxAllowedPresetNumber(maxAllowedPresetNumber);
        }

        public void SelectPreset(int presetNumber)
        {
            _presetPanel.SelectPreset(presetNumber);
        }

        /// <summary>
        /// Returns the preset panel's result; dialer_PresetSelected uses a false result to show its
        /// not-found message.
        /// </summary>
        public bool SelectAndRecallPreset(int presetNumber)
        {
            return _presetPanel.SelectAndRecallPreset(presetNumber);
        }

        public void SetFocusLeverPosition(double leverPosition)
        {
            _leversPanel.SetFocusLeverPosition(leverPosition);
        }

        public void SetIrisLeverPosition(double leverPosition)
        {
            _leversPanel.SetIrisLeverPosition(leverPosition);
        }

        public void SetZoomLeverPosition(double leverPosition)
        {
            _leversPanel.SetZoomLeverPosition(leverPosition);
        }

        /// <summary>
        /// Sends the position to one joystick only, whichever is enabled and visible, trying
        /// continuous first; if neither qualifies the call does nothing.
        /// </summary>
        public void SetJoystickPosition(PointF position)
        {
            var continuousJoystick = _continuousJoystick.IsEnabled && _continuousJoystick.IsVisible ? _continuousJoystick : null;
            if (continuousJoystick != null)
            {
                // The continuous joystick takes the point as a stick position.
                continuousJoystick.SetStickPosition(position);
                return;
            }

            var discreteJoystick = _discreteJoystick.IsEnabled && _discreteJoystick.IsVisible ? _discreteJoystick : null;
            if (discreteJoystick != null)
            {
                // The discrete joystick takes the same point as a direction.
                discreteJoystick.SetDirection(position);
                return;
            }
        }

        public TelemetryPanelStyle Style { get; set; }

        /// <summary>
        /// With enable true, the lock labels and unlock controls are hidden and the preset/tour
        /// buttons and content panel shown; with enable false it is the reverse, and the unlock
        /// button and its label appear only if the panel itself is enabled. The locked-message text
        /// is updated in both cases.
        /// </summary>
        public void ShowBlockingInfo(bool enable, string text)
        {
            var takeControlVisibility = !enable;
            // The unlock button and its label share one visibility, gated by IsEnabled so a
            // disabled panel never offers to take control.
            _ptzUnlockButton.IsVisible = _takeControlLabel.IsVisible = takeControlVisibility && IsEnabled;
            _ptzLockedLabel.IsVisible = _telemetryPresetsHeaderLabel.IsVisible = takeControlVisibility;
            // Hiding the content panel also fires its VisibleChanged handler, which re-runs
            // setJoystickMode.
            _buttonPresets.IsVisible = _buttonTours.IsVisible = _contentPanel.IsVisible = !takeControlVisibility;

            // The caller's text goes on a new line under the fixed locked message.
            _ptzLockedLabel.Text = StringResources.PTZPanel_PTZ_Locked_Message + Environment.NewLine + text;
        }

        /// <summary>
        /// Sizes from Style are re-applied and the width reset before the base class finishes
        /// applying the skin.
        /// </summary>
        protected override void OnSkinApplied()
        {
            setControlsSize();
            Size = new Size(Style.PanelWidth, 0);

            base.OnSkinApplied();
        }

        /// <summary>
        /// A hidden panel reports an empty preferred size, so it takes up no room in its parent's
        /// layout.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            return IsVisible ? base.GetPreferredSize(proposedSize) : Size.Empty;
        }

        /// <summary>
        /// Decides the continuous/discrete variant and the enablement of one control from a pair of
        /// flags in _availableMode. Continuous support wins: the control stays continuous if the
        /// panel is in continuous mode, or if there is no discrete variant and AnyStep is not fully
        /// set. With only the discrete flag the control is discrete and enabled; with neither it is
        /// discrete and disabled.
        /// </summary>
        private void getControlAvailabilityParameters(AvailableTelemetryMode continuousModeFlag, AvailableTelemetryMode discreteModeFlag, out bool isContinuousMode, out bool isEnabled)
        {
            var isContinuousEnabled = (_availableMode & continuousModeFlag) == continuousModeFlag;
            var isDiscreteEnabled = (_availableMode & discreteModeFlag) == discreteModeFlag;
            var isAnyControlSelected = (_availableMode & AvailableTelemetryMode.AnyStep) == AvailableTelemetryMode.AnyStep;

            if (isContinuousEnabled)
            {
                // Example: FocusContinuous alone, IsContinuousMode false, AnyStep not fully set
                // gives false || (true && true) = true, so focus stays continuous because it has
                // no discrete form.
                isContinuousMode = IsContinuousMode || (!isDiscreteEnabled && !isAnyControlSelected);
                isEnabled = true;
            }
            else if (isDiscreteEnabled)
            {
                isContinuousMode = false;
                isEnabled = true;
            }
            else
            {
                isContinuousMode = false;
                isEnabled = false;
            }
        }

        /// <summary>
        /// Stores both flags for InitPresetView, then enables the preset panel and dialer together,
        /// and the tours button on its own.
        /// </summary>
        private void setPresetsAvailability(AvailableTelemetryMode availableMode)
        {
            _isPresetCommandAvailable = (availableMode & AvailableTelemetryMode.Presets) == AvailableTelemetryMode.Presets;
            _isToursCommandAvailable = (availableMode & AvailableTelemetryMode.Tours) == AvailableTelemetryMode.Tours;

            _presetPanel.IsEnabled = _dialer.IsEnabled = _isPresetCommandAvailable;
            _buttonTours.IsEnabled = _isToursCommandAvailable;
        }

        /// <summary>
        /// Both joysticks share enablement, but only one is visible at a time, chosen by
        /// isContinuousMode.
        /// </summary>
        private void setJoystickAvailability(bool isContinuousMode, bool isEnabled)
        {
            _continuousJoystick.IsEnabled = isEnabled;
            _discreteJoystick.IsEnabled = isEnabled;

            _continuousJoystick.IsVisible = isContinuousMode;
            _discreteJoystick.IsVisible = !isContinuousMode;
        }

        /// <summary>
        /// The presets and tours toggles are kept mutually exclusive and match the preset panel's
        /// mode.
        /// </summary>
        private void setPresetTourMode(bool isPresetMode)
        {
            _presetPanel.SetPresetTourMode(isPresetMode);

            _buttonPresets.IsToggleOn = isPresetMode;
            _buttonTours.IsToggleOn = !isPresetMode;
        }

        /// <summary>
        /// Applies a joystick mode to the mode buttons, the step editor, each lever and the
        /// joysticks, then rebuilds the layout. It is reached from SetControlsAvailability, both
        /// mode buttons and a change in the content panel's visibility.
        /// </summary>
        private void setJoystickMode(bool isContinuousMode)
        {
            // The continuous button is enabled only when it would switch to a mode the flags
            // support, that is, while in discrete mode with Continuous set.
            _buttonContinuous.IsEnabled = !isContinuousMode && (_availableMode & AvailableTelemetryMode.Continuous) == AvailableTelemetryMode.Continuous;
            // The discrete button is enabled only when the continuous one is not and
            // DiscreteLowSpeed is set; it is shown only in continuous mode, when switching to
            // discrete makes sense.
            _buttonDiscrete.IsEnabled = !_buttonContinuous.IsEnabled && (_availableMode & AvailableTelemetryMode.DiscreteLowSpeed) == AvailableTelemetryMode.DiscreteLowSpeed;

            _buttonDiscrete.IsVisible = isContinuousMode;

            _editStep.IsVisible = !isContinuousMode;

            // Stored before the event and before the lever checks, because
            // getControlAvailabilityParameters reads IsContinuousMode.
            IsContinuousMode = isContinuousMode;

            CallHelper.Call(this, ContinuesModeSelectionChanged);

            bool isEnabled;

            // From here the isContinuousMode parameter is reused as an out variable, so each lever
            // gets its own result and the joystick mode stored above is no longer read.
            getControlAvailabilityParameters(AvailableTelemetryMode.FocusContinuous, AvailableTelemetryMode.FocusLowSpeed, out isContinuousMode, out isEnabled);
            _leversPanel.SetFocusLeverAvailability(isContinuousMode, isEnabled);

            getControlAvailabilityParameters(AvailableTelemetryMode.IrisContinuous, AvailableTelemetryMode.IrisLowSpeed, out isContinuousMode, out isEnabled);
            _leversPanel.SetIrisLeverAvailability(isContinuousMode, isEnabled);

            getControlAvailabilityParameters(AvailableTelemetryMode.ZoomContinuous, AvailableTelemetryMode.ZoomLowSpeed, out isContinuousMode, out isEnabled);
            _leversPanel.SetZoomLeverAvailability(isContinuousMode, isEnabled);

            // The joystick pair goes through the same rule, using the Continuous and
            // DiscreteLowSpeed flags.
            getControlAvailabilityParameters(AvailableTelemetryMode.Continuous, AvailableTelemetryMode.DiscreteLowSpeed, out isContinuousMode, out isEnabled);
            setJoystickAvailability(isContinuousMode, isEnabled);

            // Visibility has just changed, so the layouts are built again.
            setConstraints();
        }

        private void setAutoFocusButtonAvailability(bool isAvailable)
        {
            _buttonAutoFocus.IsVisible = isAvailable;
        }

        /// <summary>
        /// Needs _contentPanel to exist already, since the patrol panel is added to it.
        /// </summary>
        private void createPatrolPanel()
        {
            _patrolPanel = _controlsFactory.CreateWidget(PATROL_PANEL_SKIN_ID);
            _contentPanel.Controls.Add(_patrolPanel);
            _patrolButton = _controlsFactory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            _patrolButton.Click += new EventHandler(patrolButton_Click);
            _patrolPanel.Controls.Add(_patrolButton);
            _patrolButton.Text = StringResources.PTZPanel_PatrolButton_Text;
            _patrolButton.ToolTipInfo.Title = StringResources.PTZPanel_PatrolButton_ToolTipTitle;
            var patrolLayout = new SpringLayout();
            _patrolPanel.Layout = patrolLayout;
            // The patrol button is centred both ways inside its panel.
            patrolLayout.SetConstraint(Edge.VerticalCenter, _patrolButton, 0, Edge.VerticalCenter, _patrolPanel);
            patrolLayout.SetConstraint(Edge.HorizontalCenter, _patrolButton, 0, Edge.HorizontalCenter, _patrolPanel);
        }

        /// <summary>
        /// Raises the request only; the button's checked state changes when IsPatrolActive is set
        /// in response.
        /// </summary>
        private void patrolButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, PatrolStateChangeRequested, !IsPatrolActive);
        }

        /// <summary>
        /// Creates every child control, wires its handlers and sets starting values; setConstraints
        /// positions them later.
        /// </summary>
        private void createControls()
        {
            #region Creating & Intializing Controls
            // The content panel is created first because the controls below, including the patrol
            // panel, are added to it.
            _contentPanel = _controlsFactory.CreateWidget(string.Empty);
            Controls.Add(_contentPanel);

            // Showing or hiding the content panel re-applies the current mode, which also rebuilds
            // the layout.
            _contentPanel.VisibleChanged += (o, e) => setJoystickMode(IsContinuousMode);

            _dialer = _controlsFactory.CreateDialer(DIALER_SKIN_ID);
            _dialer.PresetSelected += dialer_PresetSelected;
            _dialer.SkinApplied += dialer_SkinApplied;

            _collapsiblePanel = _controlsFactory.CreateCollapsiblePanel(COLLAPSIBLE_PANEL_SKIN_ID,
                                                                        COLLAPSIBLE_PANEL_HEADER_SKIN_ID,
                                                                        StringResources.PTZPanel_DialerHeader,
                                                                        StringResources.PTZPanel_DialerHeaderTooltip);
            // The dialer starts collapsed inside the collapsible panel.
            _collapsiblePanel.IsCollapsed = true;
            _collapsiblePanel.ContentPanel = _dialer;
            _contentPanel.Controls.Add(_collapsiblePanel);

            _continuousJoystick = _controlsFactory.CreateJoystick(JOYSTICK_SKIN_ID);
            _contentPanel.Controls.Add(_continuousJoystick);

            _discreteJoystick = _controlsFactory.CreateDiscreteJoystick(DISCRETE_JOYSTICK_SKIN_ID);
            // Starts hidden to match the continuous-mode default.
            _discreteJoystick.IsVisible = false;
            _discreteJoystick.Step = DEFAULT_DISCRETE_STEP;
            _contentPanel.Controls.Add(_discreteJoystick);

            _leversPanel = _controlsFactory.CreateLeversPanel(LEVERS_PANEL_SKIN_ID);
            _leversPanel.Step = DEFAULT_DISCRETE_STEP;
            _contentPanel.Controls.Add(_leversPanel);

            _buttonContinuous = _controlsFactory.CreateSimpleButton(CONTINUOUS_BUTTON_SKIN_ID);
            _buttonContinuous.ToolTipInfo.Title = StringResources.TelemetryPanel_ContinuousButton_ToolTip;
            // The mode buttons switch mode directly, without checking the flags again; their
            // IsEnabled state set in setJoystickMode stops clicks in unsupported modes.
            _buttonContinuous.Click += (o, e) => setJoystickMode(true);

            _buttonDiscrete = _controlsFactory.CreateSimpleButton(DISCRETE_BUTTON_SKIN_ID);
            _buttonDiscrete.Click += (o, e) => setJoystickMode(false);
            _buttonDiscrete.ToolTipInfo.Title = StringResources.TelemetryPanel_DiscreteButton_ToolTip;
            _buttonDiscrete.IsVisible = false;

            _contentPanel.Controls.Add(_buttonContinuous);
            _contentPanel.Controls.Add(_buttonDiscrete);

            _editStep.IsVisible = false;
            _contentPanel.Controls.Add(_editStep);
            // The step range is 1 to 10, starting at DEFAULT_DISCRETE_STEP (5).
            _editStep.Min = 1;
            _editStep.Max = 10;
            _editStep.Value = DEFAULT_DISCRETE_STEP;
            // Each edit copies the value to the discrete joystick and then to the levers panel,
            // keeping their steps equal.
            _editStep.ValueChanged += (o, e) => _leversPanel.Step = _discreteJoystick.Step = _editStep.Value;

            _presetPanel = _controlsFactory.CreateTelemetryPresetPanel(PRESET_PANEL_SKIN_ID);
            _presetPanel.PresetRecalled += presetPanel_PresetRecalled;
            _contentPanel.Controls.Add(_presetPanel);

            _telemetryPresetsHeaderLabel = _controlsFactory.CreateLabel(HEADER_LABEL_SKIN_ID);
            Controls.Add(_telemetryPresetsHeaderLabel);

            // Presets start toggled on; the tours toggle starts off.
            _buttonPresets = _controlsFactory.CreateSimpleToggleButton(PRESETS_BUTTON_SKIN_ID);
            _buttonPresets.ToolTipInfo.Title = StringResources.PTZPanel_PTZ_Presets;
            _buttonPresets.IsToggleOn = true;
            _buttonPresets.Click += (o, e) => setPresetTourMode(true);

            _buttonTours = _controlsFactory.CreateSimpleToggleButton(TOURS_BUTTON_SKIN_ID);
            _buttonTours.Click += (o, e) => setPresetTourMode(false);
            _buttonTours.ToolTipInfo.Title = StringResources.PTZPanel_PTZ_Tours;

            Controls.Add(_buttonPresets);
            Controls.Add(_buttonTours);

            // Both lock labels use the same skin; they start hidden until ShowBlockingInfo shows
            // them.
            _ptzLockedLabel = _controlsFactory.CreateLabel(LOCKED_LABEL_SKIN_ID);
            _ptzLockedLabel.IsVisible = false;
            Controls.Add(_ptzLockedLabel);

            _takeControlLabel = _controlsFactory.CreateLabel(LOCKED_LABEL_SKIN_ID);
            _takeControlLabel.Text = StringResources.PTZPanel_UnlockButton_Text + ":";
            _takeControlLabel.IsVisible = false;
            Controls.Add(_takeControlLabel);

            _ptzUnlockButton = _controlsFactory.CreateSimpleButton(TAKE_CONTROL_BUTTON_SKIN_ID);
            _ptzUnlockButton.IsVisible = false;
            Controls.Add(_ptzUnlockButton);

            createPatrolPanel();
            // _isPatrolActive is already false from the constructor, so the setter's change check
            // leaves the texts set in createPatrolPanel as they are.
            IsPatrolActive = false;
            _buttonAutoFocus = _controlsFactory.CreateSimpleButton(AUTO_BUTTON_SKIN_ID);
            _buttonAutoFocus.AutoSize = true;
            _buttonAutoFocus.IsVisible = false;
            _contentPanel.Controls.Add(_buttonAutoFocus);
            #endregion
        }

        /// <summary>
        /// A new dialer skin can change its expanded height, so the collapsible panel's expanded
        /// size is updated to match.
        /// </summary>
        private void dialer_SkinApplied(object sender, EventArgs e)
        {
            _collapsiblePanel.ContentPanelExpandedHeight = _dialer.ExpandedHeight;
        }

        /// <summary>
        /// Keeps the dialer's label showing the number of the preset just recalled from the list.
        /// </summary>
        private void presetPanel_PresetRecalled(object sender, DataEventArgs<int> e)
        {
            _dialer.DisplayNumberInPresetLabel(e.Data);
        }

        /// <summary>
        /// The dialer's number is looked up in the preset panel; when no preset is selected and
        /// recalled, the dialer shows a not-found message with a hint.
        /// </summary>
        private void dialer_PresetSelected(object sender, DataEventArgs<int> e)
        {
            if (!_presetPanel.SelectAndRecallPreset(e.Data))
            {
                _dialer.DisplayMessageInPresetLabel(StringResources.PTZPanel_PresetNotFound,
                                                    StringResources.PTZPanel_PresetNotFoundHintText,
                                                    StringResources.PTZPanel_PresetNotFoundHintTitle);
            }
        }

        /// <summary>
        /// Only heights come from Style; each width is kept as it is.
        /// </summary>
        private void setControlsSize()
        {
            _telemetryPresetsHeaderLabel.Size = new Size(_telemetryPresetsHeaderLabel.Width, Style.HeaderLabelHeight);
            _patrolPanel.Size = new Size(_patrolPanel.Size.Width, Style.PatrolPanelHeight);
        }

        private void setHeaderText()
        {
            _telemetryPresetsHeaderLabel.Text = StringResources.PTZPanel_PTZ_Locked;
        }

        /// <summary>
        /// Builds new SpringLayouts on every call, replacing the old ones. The outer layout puts
        /// the header at the top, the content panel beneath it down to the bottom, and the lock
        /// notice stacked above the unlock button. Inside the content panel, controls stack upward
        /// from the bottom: patrol panel, joystick, levers, mode buttons, collapsible dialer, then
        /// the preset panel filling the rest up to the top.
        /// </summary>
        private void setConstraints()
        {
            var layout = new SpringLayout();
            Layout = layout;
            // The content panel starts at the bottom of the header label and stretches to the
            // panel's bottom and sides.
            layout.SetConstraint(Edge.Top, _contentPanel, 0, Edge.Bottom, _telemetryPresetsHeaderLabel);
            layout.SetConstraint(Edge.Bottom, _contentPanel, 0, Edge.Bottom, this);
            layout.SetConstraint(Edge.Left, _contentPanel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _contentPanel, 0, Edge.Right, this);

            layout.SetConstraint(Edge.VerticalCenter, _ptzUnlockButton, 0, Edge.VerticalCenter, _contentPanel);
            layout.SetConstraint(Edge.HorizontalCenter, _ptzUnlockButton, 0, Edge.HorizontalCenter, this);

            // The locked label sits 10 pixels above the take-control label, which sits on top of
            // the unlock button, which is centred on the content panel.
            layout.SetConstraint(Edge.Bottom, _ptzLockedLabel, -10, Edge.Top, _takeControlLabel);
            layout.SetConstraint(Edge.Left, _ptzLockedLabel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _ptzLockedLabel, 0, Edge.Right, this);

            layout.SetConstraint(Edge.Bottom, _takeControlLabel, 0, Edge.Top, _ptzUnlockButton);
            layout.SetConstraint(Edge.Left, _takeControlLabel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _takeControlLabel, 0, Edge.Right, this);

            layout.SetConstraint(Edge.Top, _telemetryPresetsHeaderLabel, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, _telemetryPresetsHeaderLabel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _telemetryPresetsHeaderLabel, 0, Edge.Right, this);

            // The presets and tours buttons are pinned to the top corners, left and right, in the
            // same row as the header label.
            layout.SetConstraint(Edge.Top, _buttonPresets, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Top, _buttonTours, 0, Edge.Top, this);

            layout.SetConstraint(Edge.Left, _buttonPresets, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _buttonTours, 0, Edge.Right, this);

            var contentLayout = new SpringLayout();
            _contentPanel.Layout = contentLayout;

            contentLayout.SetConstraint(Edge.Bottom, _patrolPanel, 0, Edge.Bottom, _contentPanel);
            contentLayout.SetConstraint(Edge.Left, _patrolPanel, 0, Edge.Left, _contentPanel);
            contentLayout.SetConstraint(Edge.Right, _patrolPanel, 0, Edge.Right, _contentPanel);

            contentLayout.SetConstraint(Edge.Bottom, _continuousJoystick, 0, Edge.Top, _patrolPanel);
            contentLayout.SetConstraint(Edge.HorizontalCenter, _continuousJoystick, 0, Edge.HorizontalCenter, _contentPanel);

            // The discrete joystick is centred on the continuous one so both occupy the same spot
            // when the mode switches.
            contentLayout.SetConstraint(Edge.VerticalCenter, _discreteJoystick, 0, Edge.VerticalCenter, _continuousJoystick);
            contentLayout.SetConstraint(Edge.HorizontalCenter, _discreteJoystick, 0, Edge.HorizontalCenter, _continuousJoystick);

            contentLayout.SetConstraint(Edge.Bottom, _leversPanel, 0, Edge.Top, _continuousJoystick);
            contentLayout.SetConstraint(Edge.Left, _leversPanel, 0, Edge.Left, _contentPanel);
            contentLayout.SetConstraint(Edge.Right, _leversPanel, 0, Edge.Right, _contentPanel);

            // Both mode buttons sit on top of the levers panel, continuous at the left and
            // discrete at the right; the step editor is centred over the discrete button.
            contentLayout.SetConstraint(Edge.Bottom, _buttonContinuous, 0, Edge.Top, _leversPanel);
            contentLayout.SetConstraint(Edge.Bottom, _buttonDiscrete, 0, Edge.Top, _leversPanel);
            contentLayout.SetConstraint(Edge.Left, _buttonContinuous, 0, Edge.Left, _contentPanel);
            contentLayout.SetConstraint(Edge.Right, _buttonDiscrete, 0, Edge.Right, _contentPanel);

            contentLayout.SetConstraint(Edge.VerticalCenter, _editStep, 0, Edge.VerticalCenter, _buttonDiscrete);
            contentLayout.SetConstraint(Edge.HorizontalCenter, _editStep, 0, Edge.HorizontalCenter, _buttonDiscrete);

            // The -8 offset places the auto-focus button's top 8 pixels above the levers panel's
            // bottom, overlapping it, and 6 pixels in from its left edge.
            contentLayout.SetConstraint(Edge.Top, _buttonAutoFocus, -8, Edge.Bottom, _leversPanel);
            contentLayout.SetConstraint(Edge.Left, _buttonAutoFocus, 6, Edge.Left, _leversPanel);

            contentLayout.SetConstraint(Edge.Bottom, _collapsiblePanel, 0, Edge.Top, _buttonContinuous);
            contentLayout.SetConstraint(Edge.Left, _collapsiblePanel, 0, Edge.Left, _contentPanel);
            contentLayout.SetConstraint(Edge.Right, _collapsiblePanel, 0, Edge.Right, _contentPanel);

            // The preset panel takes whatever height is left between the top of the content panel
            // and the collapsible dialer.
            contentLayout.SetConstraint(Edge.Bottom, _presetPanel, 0, Edge.Top, _collapsiblePanel);
            contentLayout.SetConstraint(Edge.Top, _presetPanel, 0, Edge.Top, _contentPanel);
            contentLayout.SetConstraint(Edge.Left, _presetPanel, 0, Edge.Left, _contentPanel);
            contentLayout.SetConstraint(Edge.Right, _presetPanel, 0, Edge.Right, _contentPanel);
        }

        /// <summary>
        /// Passes straight to the preset panel's own flag, which is separate from the IsEnabled
        /// that setPresetsAvailability and InitPresetView set.
        /// </summary>
        public bool PresetPanelEnabled
        {
            get
            {
                return _presetPanel.PresetPanelEnabled;
            }
            set
            {
                _presetPanel.PresetPanelEnabled = value;
            }
        }

        /// <summary>
        /// Lets the owner enable or disable the patrol button without changing its checked state.
        /// </summary>
        public bool PatrolButtonEnabled
        {
            get
            {
                return _patrolButton.IsEnabled;
            }
            set { _patrolButton.IsEnabled = value; }
        }
    }
}
