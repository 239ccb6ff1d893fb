/*
 * Implements a number picker: a read-only label shows an integer, and two buttons on the right
 * step it up or down while they are held. Pressing a button starts the Scroller in that direction
 * and turns on animation. On each ProcessPrepareScene the scroller updates its accumulator and
 * speed and raises IncreaseOrDecreaseCurrentValue, which moves the value by one through setValue.
 * Releasing the button, or reaching a limit, stops the scroller and the animation. setValue checks
 * the range, updates the label and button states, and raises ValueChanged only for scroller steps,
 * while the Value setter changes the value without the event.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker
{
    [Serializable]
    public class PickerControl : Widget.Widget, INumberPicker
    {
        public const string NUMBER_PICKER_SKIN_ID = "{CF18DA72-4D7F-4400-91FC-B040E8F396ED}";
        public const string NUMBER_PICKER_INCREASE_BUTTON_SKIN_ID = "{2A906365-BB82-4B28-AB1D-4D0DC2E06934}";
        public const string NUMBER_PICKER_DECREASE_BUTTON_SKIN_ID = "{CE79B6D4-8D3A-4946-ABB1-793427363C9B}";
        public const string NUMBER_PICKER_VALUE_LABEL_SKIN_ID = "{F24438B9-A5A3-4DA2-8FCA-2CEB12A71771}";

        private readonly ISimpleButton _increaseButton;
        private readonly ISimpleButton _decreaseButton;
        private readonly SpringLayout _layout;
        private readonly ILabel _textLabel;

        /// <summary>
        /// The defaults span the whole int range until SetMinMaxConstraints narrows them; the value
        /// starts at 0.
        /// </summary>
        private int _minValue = Int32.MinValue;
        private int _maxValue = int.MaxValue;
        private int _value;

        private readonly Scroller _scroller;

        public PickerControl(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory, 
            ISimpleButton increaseButton, ISimpleButton decreaseButton, ILabel textLabel)
            : base(skinId, renderer, layerFactory)
        {
            _increaseButton = Guard.ArgumentNotNull(increaseButton, "increaseButton");
            _increaseButton.MouseDown += increaseButton_MouseDown;
            _increaseButton.MouseUp += increaseButton_MouseUp;
            Controls.Add(_increaseButton);

            _decreaseButton = Guard.ArgumentNotNull(decreaseButton, "decreaseButton");
            _decreaseButton.MouseDown += decreaseButton_MouseDown;
            _decreaseButton.MouseUp += decreaseButton_MouseUp;
            Controls.Add(_decreaseButton);

            _textLabel = Guard.ArgumentNotNull(textLabel, "textLabel");
            // Disabled so the label only displays the value; its text colour is set separately by
            // updateTextLabelColor.
            _textLabel.IsEnabled = false;
            _textLabel.Text = _value.ToString();
            // The colour is reapplied whenever the label's skin is applied, as well as when the
            // picker's enabled state changes.
            _textLabel.SkinApplied += textLabel_SkinApplied;
            Controls.Add(_textLabel);

            _layout = new SpringLayout();
            Layout = _layout;
            setControlConstraints();

            _scroller = new Scroller();
            _scroller.IncreaseOrDecreaseCurrentValue += scroller_IncreaseOrDecreaseCurrentValue;
        }

        public Color EnableLabelColor { get; set; }

        public Color DisableLabelColor { get; set; }

        protected override void ProcessPrepareScene()
        {
            // The scroller is advanced only here, and its event is what produces the repeated
            // steps while a button is held and animation is active.
            _scroller.UpdateScrollingAccumulatorAndSpeed();

            base.ProcessPrepareScene();
        }

        #region INumberPicker Members

        public event EventHandler ValueChanged;

        public int Value
        {
            get { return _value; }
            set { setValue(value, false); }
        }

        public void SetMinMaxConstraints(int minValue, int maxValue)
        {
            // Only stores the limits; the current value and the button states stay as they are
            // until the next setValue.
            _minValue = minValue;
            _maxValue = maxValue;
        }

        #endregion

        protected override void OnEnabledChanged()
        {
            base.OnEnabledChanged();

            updateTextLabelColor();
        }

        private void scroller_IncreaseOrDecreaseCurrentValue(object sender, DataEventArgs<bool> e)
        {
            // True means step up and false means step down; each step goes through setValue with
            // the event enabled.
            if (e.Data)
            {
                setValue(Value + 1);
            }
            else
            {
                setValue(Value - 1);
            }
        }

        private void increaseButton_MouseUp(object sender, MouseEventArgs e)
        {
            stopScrolling();
        }

        private void stopScrolling()
        {
            _scroller.StopScrolling();
            IsAnimationActive = false;
        }

        private void increaseButton_MouseDown(object sender, MouseEventArgs e)
        {
            _scroller.StartScrolling(true);
            IsAnimationActive = true;
        }

        private void decreaseButton_MouseUp(object sender, MouseEventArgs e)
        {
            stopScrolling();
        }

        private void decreaseButton_MouseDown(object sender, MouseEventArgs e)
        {
            _scroller.StartScrolling(false);
            IsAnimationActive = true;
        }

        private void setValue(int newValue, bool sendEvent = true)
        {
            // Out-of-range values are logged and ignored, leaving the value, the label and the
            // event untouched.
            if (newValue < _minValue || newValue > _maxValue)
            {
                Log.Debug("Argument is out of range.");
                return;
            }

            // Example: with max 10, stepping from 9 to 10 is accepted and stops scrolling here,
            // since no further step up is possible; a later setValue(11) would be rejected above.
            if (newValue >= _maxValue || newValue <= _minValue)
            {
                stopScrolling();
            }

            _value = newValue;
            _textLabel.Text = _value.ToString();
            // Each button is enabled only while a step in its direction stays in range, so at max
            // 10 the increase button is disabled.
            setButtonEnable();

            if (sendEvent)
            {
                onValueChanged();
            }

            // Layout is invalidated because the label text can change length, e.g. from 9 to 10.
            InvalidateLayout();
        }

        private void setButtonEnable()
        {
            _increaseButton.IsEnabled = _value < _maxValue;
            _decreaseButton.IsEnabled = _value > _minValue;
        }

        private void setControlConstraints()
        {
            // Both buttons are pinned to the right edge, increase at the top and decrease at the
            // bottom; the label fills the full height from the left edge to the increase button's
            // left edge.
            _layout.SetConstraint(Edge.Right, _increaseButton, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _increaseButton, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _decreaseButton, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _decreaseButton, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _textLabel, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _textLabel, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _textLabel, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Right, _textLabel, 0, Edge.Left, _increaseButton);
        }

        private void onValueChanged()
        {
            CallHelper.Call(ValueChanged, this);
        }

        private void textLabel_SkinApplied(object sender, EventArgs e)
        {
            updateTextLabelColor();
        }

        private void updateTextLabelColor()
        {
            Color textColor = DisableLabelColor;
            if (IsEnabled)
            {
                textColor = EnableLabelColor;
            }

            // A new style built from the current one, with its font colour set to the chosen
            // colour, is assigned back to the label.
            _textLabel.Style = new LabelStyle(_textLabel.Style) {FontParams = {Color = textColor}};
        }
    }
}
