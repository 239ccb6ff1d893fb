/*
 * Builds a strip of four alert buttons (alarm, warning, false, escalate), each created with either
 * its normal or its small skin, and turns their clicks into AlertResolved with a severity or into
 * AlertEscalated. Matching hot-key commands raise the same resolution events while the toolbar is
 * enabled. The constructor creates the buttons but only Populate adds them to Controls, after
 * which setAlertButtonsConstraints chains them left to right in the spring layout and returns the
 * width they need. ApplySkin separately resizes the toolbar from the widths of the controls it
 * holds. The constructor subscribes to the global hot-key manager and Dispose unsubscribes, so an
 * undisposed toolbar keeps reacting to hot keys.
 */
using static Norvivio.Bl.Events.AlertState.Types;
using DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate
{
    /// <summary>
    /// Bottom toolbar to display alert buttons
    /// </summary>
    public partial class SubstrateBottomToolbar : Widget.Widget, ISubstrateBottomToolbar
    {
        #region Constants definition

        /// <summary>
        /// Gap left before each button and after the last; the small variant uses the narrower
        /// value.
        /// </summary>
        const int ALERT_BUTTON_MARGIN = 4;
        const int ALERT_SMALL_BUTTON_MARGIN = 2;

        /// <summary>
        /// Each button has a normal and a small skin; _isSmall picks one when the button is
        /// created.
        /// </summary>
        public const string ALARM_SEVERITY_BUTTON_SKIN_ID = "{8F43DA72-1390-45ff-9F62-4971F2FAF6BD}";
        public const string ALARM_SEVERITY_SMALL_BUTTON_SKIN_ID = "{3E7E295D-F569-49F7-B6F1-7890F5B14D2F}";
        public const string WARNING_SEVERITY_BUTTON_SKIN_ID = "{A8CC32C7-EC9E-4832-AA11-E6019366CFF5}";
        public const string WARNING_SEVERITY_SMALL_BUTTON_SKIN_ID = "{FF6FEE68-0714-4BBA-885A-9307DFBFD82E}";
        public const string FALSE_SEVERITY_BUTTON_SKIN_ID = "{9885B1D4-B93B-4e20-B871-54815A10FA0A}";
        public const string FALSE_SEVERITY_SMALL_BUTTON_SKIN_ID = "{285BC470-F6BC-4CC0-9F12-B51A7A105C10}";
        public const string ESCALATE_BUTTON_SKIN_ID = "{2EC1AFB2-CBFD-4E2A-864A-0172A97E454F}";
        public const string ESCALATE_SMALL_BUTTON_SKIN_ID = "{7E820485-8970-49D1-98C0-3B9FB96CEBAF}";
        public const string ALERT_INFO_LABEL_SKIN_ID = "{972589A0-A5E7-46da-BB0F-6BE47CFA5974}";
        public const string PLAY_CONTROL_SKIN_ID = "{3FAF0779-1856-42f7-A820-AF2A4DCE1E05}";

        #endregion

        #region Fields

        /// <summary>
        /// Fixed at construction and shared by the layout constraints and both width calculations,
        /// so they agree.
        /// </summary>
        private readonly int _margin;
        /// <summary>
        /// Filled once by the create methods in the constructor; click handlers are bound to these
        /// instances.
        /// </summary>
        private ISimpleButton _alarmSeverityButton;
        private ISimpleButton _warningSeverityButton;
        private ISimpleButton _falseSeverityButton;
        private ISimpleButton _escalateButton;

        private readonly IGraphicControlsFactory _factory;
        private readonly SpringLayout _layout;
        private readonly bool _isSmall;

        #endregion

        #region Constructor

        public SubstrateBottomToolbar(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory, bool isSmall) 
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
            _isSmall = isSmall;
            _margin = isSmall ? ALERT_SMALL_BUTTON_MARGIN : ALERT_BUTTON_MARGIN;

            // Kept in a field so constraints can be set on it after construction, not just
            // assigned to Layout.
            _layout = new SpringLayout();
            Layout = _layout;
            // Kept on the top layer (as the rollback timeline is) when the substrate it lies in
            // passes its own layer on to it, so it and its buttons draw over the channel.
            PossibleLayers = new[] { factory.LayerFactory.GetTopLayer() };

            // Creation order does not matter for placement; the left-to-right order is fixed by
            // the array in setAlertButtonsConstraints.
            createAlarmSeverityButton();
            createFalseSeverityButton();
            createWarningSeverityButton();
            createEscalateButton();

            // Balanced by unsubscribeFromGlobalEvents in Dispose.
            subscribeToGlobalEvents();
        }

        #endregion

        #region BottomToolbar

        /// <summary>
        /// Occurs when an alert is resolved
        /// </summary>
        public event DataEventHandler<ESeverity> AlertResolved;

        /// <summary>
        /// Occurs when an alert is escalated
        /// </summary>
        public event EventHandler AlertEscalated;

        /// <summary>
        /// Populates collection with buttons
        /// </summary>
        public void Populate()
        {
            // Buttons exist from construction but are not shown or counted in ApplySkin's width
            // until this runs.
            Controls.Add(_alarmSeverityButton);
            Controls.Add(_warningSeverityButton);
            Controls.Add(_falseSeverityButton);
            Controls.Add(_escalateButton);
        }

        #endregion BottomToolbar

        #region IGraphicControl

        /// <summary>
        /// Applies skin to the control
        /// </summary>
        public override void ApplySkin()
        {
            base.ApplySkin();

            // Sums only controls already added: with margin 4 and four buttons 30 wide, width is 4
            // × (30 + 4) + 4 = 140; before Populate it is just the margin.
            int width = Controls.Sum(control => control.Size.Width + _margin) + _margin;
            Size = new global::System.Drawing.Size(width, Size.Height);
        }

        /// <summary>
        /// Performs the object finalization
        /// </summary>
        public override void Dispose()
        {
            // Detach from the global hot-key manager first so no command reaches a toolbar being
            // torn down.
            unsubscribeFromGlobalEvents();
            
            base.Dispose();
        }

        #endregion

        #region Helpers

        public void SetConstraints()
        {
            setAlertButtonsConstraints();
        }

        /// <summary>
        /// Adds the buttons, then anchors them, returning the computed width rather than changing
        /// Size.
        /// </summary>
        public int UpdateBottomToolbarCollection()
        {
            Populate();
            return setAlertButtonsConstraints();
        }

        private int setAlertButtonsConstraints()
        {
            // The first button is anchored to the toolbar's own left edge; each later one to the
            // previous button.
            IGraphicControl leftControl = this;
            int width = _margin;
            Edge edge = Edge.Left;

            // This array, not the creation order, sets the on-screen order: alarm, warning, false,
            // escalate.
            new[] { _alarmSeverityButton, _warningSeverityButton, _falseSeverityButton, _escalateButton }.ForEach(button =>
            {
                _layout.SetConstraint(Edge.Left, button, _margin, edge, leftControl);
                // Every button is pinned to the toolbar's top with no offset, so they share one
                // row.
                _layout.SetConstraint(Edge.Top, button, 0, Edge.Top, this);

                // After the first button, the anchor switches to the right edge of the previous
                // button.
                edge = Edge.Right;

                // Uses button.Width, so the result is right only after skins have sized the
                // buttons; four 30-wide buttons with margin 4 give 4 + 4 × 34 = 140.
                width += button.Width + _margin;
                leftControl = button;
            });

            return width;
        }

        private void createWarningSeverityButton()
        {
            _warningSeverityButton = createButton(_isSmall ? WARNING_SEVERITY_SMALL_BUTTON_SKIN_ID : WARNING_SEVERITY_BUTTON_SKIN_ID, 
                StringResources.VideoChannelSubstrate_WarningSeverityButton_ToolTipTitle, warningSeverityButton_Click);
        }

        private void createFalseSeverityButton()
        {
            _falseSeverityButton = createButton(_isSmall ? FALSE_SEVERITY_SMALL_BUTTON_SKIN_ID : FALSE_SEVERITY_BUTTON_SKIN_ID,
                StringResources.VideoChannelSubstrate_FalseSeverityButton_ToolTipTitle, falseSeverityButton_Click);
        }

        private void createAlarmSeverityButton()
        {
            _alarmSeverityButton = createButton(_isSmall ? ALARM_SEVERITY_SMALL_BUTTON_SKIN_ID : ALARM_SEVERITY_BUTTON_SKIN_ID, 
                StringResources.VideoChannelSubstrate_AlarmSeverityButton_ToolTipTitle, alarmSeverityButton_Click);
        }

        private void createEscalateButton()
        {
            _escalateButton = createButton(_isSmall ? ESCALATE_SMALL_BUTTON_SKIN_ID : ESCALATE_BUTTON_SKIN_ID, 
                StringResources.VideoChannelSubstrate_AlarmEscalateButton_ToolTipTitle, escalateButton_Click);
        }

        /// <summary>
        /// Each button gets its click handler, resizing on skin load, auto-size, the top layer and
        /// a tooltip title.
        /// </summary>
        private ISimpleButton createButton(string skinId, string toolTip, EventHandler clickHandler)
        {
            ISimpleButton button = _factory.CreateSimpleButton(skinId);
            button.Click += clickHandler;
            // Needed because the button's size is taken from its skin image once the skin is
            // applied.
            button.SkinApplied += simpleButtons_SkinApplied;
            button.AutoSize = true;
            button.Layer = _factory.LayerFactory.GetTopLayer();
            button.ToolTipInfo.Title = toolTip;
            return button;
        }

        /// <summary>
        /// Each resolution button maps to one severity; escalation carries none and raises a
        /// separate event.
        /// </summary>
        private void alarmSeverityButton_Click(object sender, EventArgs e)
        {
            onAlertResolved(ESeverity.SeverityAlarm);
        }

        private void escalateButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(AlertEscalated, this);
        }

        private void warningSeverityButton_Click(object sender, EventArgs e)
        {
            onAlertResolved(ESeverity.SeverityWarning);
        }

        private void falseSeverityButton_Click(object sender, EventArgs e)
        {
            // The false button reports SeverityWeak.
            onAlertResolved(ESeverity.SeverityWeak);
        }

        private void onAlertResolved(ESeverity severity)
        {
            CallHelper.Call<ESeverity>(AlertResolved, this, severity);
        }

        private void simpleButtons_SkinApplied(object sender, EventArgs e)
        {
            ISimpleButton button = sender as ISimpleButton;
            if (button != null)
            {
                // Size follows the normal-state background image of the button's style.
                button.Size = ResourceManager.GetResourceSize(button.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        private void subscribeToGlobalEvents()
        {
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            // Tolerates the hot-key manager being unavailable when the toolbar is disposed.
            var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (hotKeys != null)
            {
                hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // A disabled toolbar ignores hot keys, so only enabled toolbars raise resolutions from
            // commands.
            if (!IsEnabled)
            {
                return;
            }

            // Only the three resolution commands are handled; escalation has no hot-key path here
            // and any other command is ignored.
            var command = dataEventArgs.Command;
            if (command is SetAlarmAlertResolution)
            {
                onAlertResolved(ESeverity.SeverityAlarm);
            }
            else if (command is SetWarningAlertResolution)
            {
                onAlertResolved(ESeverity.SeverityWarning);
            }
            else if (command is SetFalseAlertResolution)
            {
                onAlertResolved(ESeverity.SeverityWeak);
            }
        }

        #endregion
    }
}
