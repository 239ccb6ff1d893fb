/*
 * Builds a numeric keypad widget for entering a preset number. A label at the top shows the typed
 * digits, and a container below holds ten digit buttons plus Enter and Cancel in a four-row grid.
 * Clicking a digit starts an editing state, appends the digit while the value stays within the
 * allowed range, and enables Enter and Cancel. Enter raises PresetSelected with the parsed number,
 * and Cancel deletes the last digit. Callers can also push a number or a message into the label,
 * which ends editing. Sizes, margins and colors come from a DialerStyle, and layout constraints
 * are rebuilt whenever a skin is applied.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.Dialer
{
    public class Dialer : Widget.Widget, IDialer
    {
        public const string ENTER_BUTTON_SKIN_ID = @"{EEE4282B-55CC-4a16-A572-D594A93924FA}";
        public const string CANCEL_BUTTON_SKIN_ID = @"{9BABDFBD-394C-4ae5-A14D-9BDECD157E5C}";
        public const string PRESET_DISPLAY_LABEL_SKIN_ID = @"{743A0947-527A-4107-A5AF-4CFB6AAA102D}";

        /// <summary>
        /// Digit buttons in creation order, so a button's list index equals the digit it enters;
        /// setControlsConstraints requires exactly ten entries.
        /// </summary>
        private readonly IList<ISimpleButton> _numberButtonCollection;
        private readonly IGraphicControlsFactory _factory;

        /// <summary>
        /// Skin ids for the digit buttons, ordered zero to nine. createButtons stores each position
        /// as the button's Tag, and numberButtons_Click reads it back as the digit.
        /// </summary>
        public static readonly string[] NumberButtonsSkinCollection = new[]
            {
                "PTZ_Dialer_Zero", "PTZ_Dialer_One", "PTZ_Dialer_Two", "PTZ_Dialer_Three", "PTZ_Dialer_Four",
                "PTZ_Dialer_Five", "PTZ_Dialer_Six", "PTZ_Dialer_Seven", "PTZ_Dialer_Eight", "PTZ_Dialer_Nine"
            };

        private ISimpleButton _enterButton;
        private ISimpleButton _cancelButton;
        /// <summary>
        /// Holds all twelve buttons, gets its own SpringLayout in setControlsConstraints, and is
        /// placed directly below the preset label.
        /// </summary>
        private readonly IWidget _buttonsContainer;

        private DialerStyle _style;

        private readonly ILabel _presetDisplayLabel;
        private readonly SpringLayout _layout;

        /// <summary>
        /// Inclusive range for displayed and typed preset numbers. The maximum starts at 999, and
        /// the minimum keeps the int default of 0 unless it is assigned.
        /// </summary>
        private int _minAllowedPresetNumber;
        private int _maxAllowedPresetNumber;

        /// <summary>
        /// True while the user is typing digits. It decides the label's text color, and clearing it
        /// disables Enter and Cancel.
        /// </summary>
        private bool _isDialerInEditingState;

        public event DataEventHandler<int> PresetSelected;

        public Dialer(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = factory.ArgumentNotNull(nameof(factory));
            _numberButtonCollection = new List<ISimpleButton>();

            SetMaxAllowedPresetNumber(999);

            _layout = new SpringLayout();
            Layout = _layout;

            _style = new DialerStyle();
            // The initial size comes from the style's default rather than DialerSize, so a later
            // DialerSize assignment does not resize the widget here.
            Size = _style.DEFAULT_DIALER_SIZE;
            _isDialerInEditingState = false;
            _presetDisplayLabel = _factory.CreateLabel(PRESET_DISPLAY_LABEL_SKIN_ID);
            // Default label size until the label's skin is applied, when
            // presetDisplayLabel_SkinApplied replaces it with the background image size.
            _presetDisplayLabel.Size = _style.DEFAULT_PRESET_LABEL_SIZE;
            _presetDisplayLabel.SkinApplied += presetDisplayLabel_SkinApplied;
            Controls.Add(_presetDisplayLabel);
            _layout.SetConstraint(Edge.WEST, _presetDisplayLabel, 0, Edge.WEST, this);
            updatePresetDisplayLabelTextColor();

            // Created with an empty skin id; it groups the buttons and receives its own layout in
            // setControlsConstraints.
            _buttonsContainer = _factory.CreateWidget(string.Empty);
            Controls.Add(_buttonsContainer);
            _layout.SetConstraint(Edge.WEST, _buttonsContainer, 0, Edge.WEST, this);

            // The buttons must exist before setControlsConstraints runs, because it indexes all
            // ten digit buttons plus Enter and Cancel.
            createButtons();
            setControlsConstraints();

            // Enter and Cancel start disabled; the first digit click enables them.
            setControlButtonsEnableState(false);
        }

        public void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber)
        {
            _maxAllowedPresetNumber = maxAllowedPresetNumber;
        }

        /// <summary>
        /// Shows a caller-supplied number and ends any typing in progress, which also disables
        /// Enter and Cancel. Null clears the label. An out-of-range value logs an error and clears
        /// it too, so with the maximum at 999 a value of 1000 leaves the label empty.
        /// </summary>
        public void DisplayNumberInPresetLabel(int? presetNumber)
        {
            updateDialerEditingState(false);

            if (presetNumber.HasValue)
            {
                if (presetNumber.Value < _minAllowedPresetNumber || presetNumber.Value > _maxAllowedPresetNumber)
                {
                    Log.Error(string.Format("Cannot display the preset number {0}. The value is out of range [{1}, {2}].", presetNumber.Value, _minAllowedPresetNumber, _maxAllowedPresetNumber));
                    _presetDisplayLabel.Text = string.Empty;
                    return;
                }

                _presetDisplayLabel.Text = presetNumber.Value.ToString();
            }
            else
            {
                _presetDisplayLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Displays a message in the preset label and sets the label's tooltip
        /// </summary>
        public void DisplayMessageInPresetLabel(string message, string toolTipText, string toolTipTitle)
        {
            // Ends any typing first, so the message shows in the ready color and Enter and Cancel
            // are disabled.
            updateDialerEditingState(false);

            _presetDisplayLabel.Text = message;
            _presetDisplayLabel.ToolTipInfo.Text = toolTipText;
            _presetDisplayLabel.ToolTipInfo.Title = toolTipTitle;
        }

        /// <summary>
        /// Reads the style's DialerSize rather than the widget's current Size.
        /// </summary>
        public int ExpandedHeight { get { return _style.DialerSize.Height; } }

        /// <summary>
        /// Replacing the style does not re-layout immediately; later reads of _style, such as the
        /// next OnSkinApplied or label color update, pick up the new values.
        /// </summary>
        public DialerStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Resizes the buttons and rebuilds every constraint before the base handler runs, so the
        /// layout reflects the current style values after each skin change.
        /// </summary>
        protected override void OnSkinApplied()
        {
            setButtonsSize();
            setControlsConstraints();
            base.OnSkinApplied();
        }

        /// <summary>
        /// Creates digit buttons zero to nine with their index as Tag, then Enter and Cancel, all
        /// inside the buttons container, and sizes them from the style.
        /// </summary>
        private void createButtons()
        {
            for (int index = 0; index < NumberButtonsSkinCollection.Length; ++index)
            {
                var numberButton = _factory.CreateSimpleButton(NumberButtonsSkinCollection[index]);
                numberButton.Tag = index;
                _numberButtonCollection.Add(numberButton);
                _buttonsContainer.Controls.Add(numberButton);
                numberButton.Click += numberButtons_Click;
            }

            _enterButton = _factory.CreateSimpleButton(ENTER_BUTTON_SKIN_ID);
            _buttonsContainer.Controls.Add(_enterButton);
            _enterButton.ToolTipInfo.Title = StringResources.Dialer_EnterButton_ToolTipTitle;
            _enterButton.Click += enterButton_Click;

            _cancelButton = _factory.CreateSimpleButton(CANCEL_BUTTON_SKIN_ID);
            _buttonsContainer.Controls.Add(_cancelButton);
            _cancelButton.ToolTipInfo.Title = StringResources.Dialer_CancelButton_ToolTipTitle;
            _cancelButton.Click += cancelButton_Click;

            setButtonsSize();
        }

        private void setControlsConstraints()
        {
            // The label sits 7 below the dialer's top edge, and the container is anchored to the
            // label's bottom edge.
            _layout.SetConstraint(Edge.TOP, _presetDisplayLabel, 7, Edge.TOP, this);

            setButtonsContainerSize();
            _layout.SetConstraint(Edge.TOP, _buttonsContainer, 0, Edge.BOTTOM, _presetDisplayLabel);

            // A fresh layout is created on every call, so repeated calls from OnSkinApplied
            // replace the previous button constraints instead of adding to them.
            var rowsConstraintsLayout = new SpringLayout();
            _buttonsContainer.Layout = rowsConstraintsLayout;

            IGraphicControl topControl = _buttonsContainer;
            Edge topEngeEdge = Edge.TOP;

            // The loop reads up to index + 2 = 9 and the bottom row uses index 0, so any count
            // other than ten breaks the grid.
            Guard.Verify(_numberButtonCollection.Count == 10, "Unexpected number of items in the _numberButtonCollection.");

            // Index takes the values 1, 4 and 7, giving rows 1-2-3, 4-5-6 and 7-8-9. The first row
            // is anchored to the container's top edge, and each later row to the bottom of the
            // previous row's first button.
            for (int index = 1; index < _numberButtonCollection.Count; index = index + 3)
            {
                if (index > 1)
                {
                    topEngeEdge = Edge.BOTTOM;
                }

                setRowButtonsConstraint(rowsConstraintsLayout,
                                        topControl,
                                        topEngeEdge,
                                        _numberButtonCollection[index],
                                        _numberButtonCollection[index + 1],
                                        _numberButtonCollection[index + 2]);

                topControl = _numberButtonCollection[index];
            }

            // Bottom row is Cancel, 0, Enter, placed below the 7-8-9 row because the loop left the
            // anchor edge at BOTTOM.
            setRowButtonsConstraint(rowsConstraintsLayout, topControl, topEngeEdge, _cancelButton, _numberButtonCollection[0], _enterButton);
        }

        /// <summary>
        /// With default style values, width is 33*3 + 9*2 = 117 and height is (47 + 12)*4 = 236,
        /// which is room for four rows, each with its top margin.
        /// </summary>
        private void setButtonsContainerSize()
        {
            int width = _style.ButtonsSize.Width*3 + _style.HorizontalButtonMargin*2;
            int height = (_style.ButtonsSize.Height + _style.VerticalMargin)*4;
            _buttonsContainer.Size = new Size(width, height);
        }

        /// <summary>
        /// Pins the middle button's west edge to the container's west edge and its top to the given
        /// anchor plus VerticalMargin. The outer buttons share that top and are placed relative to
        /// the middle one by HorizontalButtonMargin, negated on the left side.
        /// </summary>
        private void setRowButtonsConstraint(SpringLayout layout,
                                             IGraphicControl topControl,
                                             Edge topEnge,
                                             ISimpleButton leftButton,
                                             ISimpleButton centerButton,
                                             ISimpleButton rightButton)
        {
            layout.SetConstraint(Edge.WEST, centerButton, 0, Edge.WEST, _buttonsContainer);
            layout.SetConstraint(Edge.TOP, centerButton, _style.VerticalMargin, topEnge, topControl);

            layout.SetConstraint(Edge.LEFT, leftButton, -_style.HorizontalButtonMargin, Edge.RIGHT, centerButton);
            layout.SetConstraint(Edge.TOP, leftButton, _style.VerticalMargin, topEnge, topControl);

            layout.SetConstraint(Edge.RIGHT, rightButton, _style.HorizontalButtonMargin, Edge.LEFT, centerButton);
            layout.SetConstraint(Edge.TOP, rightButton, _style.VerticalMargin, topEnge, topControl);
        }

        /// <summary>
        /// Applies ButtonsSize to every ISimpleButton in the container and skips any other
        /// controls.
        /// </summary>
        private void setButtonsSize()
        {
            foreach (var control in _buttonsContainer.Controls)
            {
                var button = control as ISimpleButton;
                if (button != null)
                {
                    button.Size = _style.ButtonsSize;
                }
            }
        }

        /// <summary>
        /// Once the label's skin is applied, the label's size follows its background image,
        /// replacing DEFAULT_PRESET_LABEL_SIZE, and the text color is reapplied.
        /// </summary>
        private void presetDisplayLabel_SkinApplied(object sender, EventArgs e)
        {
            _presetDisplayLabel.Size = ResourceManager.GetResourceSize(_presetDisplayLabel.BackgroundImage);
            updatePresetDisplayLabelTextColor();
        }

        private void updatePresetDisplayLabelTextColor()
        {
            // With default style values, the text is orange while editing and white otherwise.
            _presetDisplayLabel.Style.FontParams.Color = _isDialerInEditingState ? _style.PresetLabelEditingTextColor : _style.PresetLabelReadyTextColor;
        }

        /// <summary>
        /// Entering the editing state does not enable Enter and Cancel here; numberButtons_Click
        /// does that. Leaving the editing state disables both.
        /// </summary>
        private void updateDialerEditingState(bool newEditingState)
        {
            _isDialerInEditingState = newEditingState;
            updatePresetDisplayLabelTextColor();
            if (!_isDialerInEditingState)
            {
                setControlButtonsEnableState(false);
            }
        }

        #region Events Handlers

        private void numberButtons_Click(object sender, EventArgs e)
        {
            // The first digit after a displayed number or message clears the label, so typing
            // starts from empty text.
            if (!_isDialerInEditingState)
            {
                _presetDisplayLabel.Text = string.Empty;
                updateDialerEditingState(true);
            }

            setControlButtonsEnableState(true);

            var button = (ISimpleButton)sender;

            // Tag holds the boxed index set in createButtons, which equals the digit.
            int number = (int)button.Tag;
            // The digit is appended only when checkOverflow returns true; otherwise the click is
            // ignored, but editing has still begun and the buttons are enabled.
            if (checkOverflow(number))
            {
                _presetDisplayLabel.Text += number.ToString();
            }
        }

        /// <summary>
        /// Returns true when the digit may be appended. In range gives true. Above the maximum
        /// gives false, for example label 999 plus digit 1 is 9991, which exceeds 999. Below the
        /// minimum gives true, since further digits may reach the range. A failed parse leaves the
        /// out value at 0, so the result becomes 0 &lt; min. Leading zeros survive: label 0 plus
        /// digit 5 parses as 5, is accepted, and gives text 05.
        /// </summary>
        private bool checkOverflow(int inputNumber)
        {
            var overflow = true;

            int compinedInputNumber;
            if (!int.TryParse(_presetDisplayLabel.Text + inputNumber, out compinedInputNumber) ||
                compinedInputNumber < _minAllowedPresetNumber || compinedInputNumber > _maxAllowedPresetNumber)
            {
                overflow = compinedInputNumber < _minAllowedPresetNumber;
            }

            return overflow;
        }

        private void enterButton_Click(object sender, EventArgs e)
        {
            // An empty label selects nothing. In either case editing then ends and both control
            // buttons are disabled.
            if (_presetDisplayLabel.Text != string.Empty)
            {
                onPresetSelected(Convert.ToInt32(_presetDisplayLabel.Text));
            }
            updateDialerEditingState(false);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (_presetDisplayLabel.Text != string.Empty)
            {
                // While typing, Cancel removes the last digit, so 123 becomes 12. Otherwise it
                // clears a shown number or message entirely.
                _presetDisplayLabel.Text = _isDialerInEditingState ? _presetDisplayLabel.Text.Remove(_presetDisplayLabel.Text.Length - 1, 1) : string.Empty;
            }

            // Once the label is empty, editing ends and both control buttons are disabled.
            if (_presetDisplayLabel.Text == string.Empty)
            {
                setControlButtonsEnableState(false);
                updateDialerEditingState(false);
            }
        }

        #endregion

        /// <summary>
        /// Enter and Cancel are always enabled or disabled together.
        /// </summary>
        private void setControlButtonsEnableState(bool isEnabled)
        {
            _enterButton.IsEnabled = isEnabled;
            _cancelButton.IsEnabled = isEnabled;
        }

        private void onPresetSelected(int presetNumber)
        {
            PresetSelected.Call(this, presetNumber);
        }
    }
}
