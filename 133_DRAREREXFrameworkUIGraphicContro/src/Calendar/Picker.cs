/*
 * Two-digit number field for a calendar time control. While unselected it shows only a label.
 * While selected it shows an editable text box over a two-part up/down button that fills the
 * widget. Arrow keys, the mouse wheel and the button (through a Scroller that repeats while held)
 * do not change the value here: they raise ValueChanged with +1 or -1 for a listener to apply.
 * Typed text and the MinValue, MaxValue and CurrentValue setters all go through setCurrentValue,
 * which keeps the value in range and copies it, zero-padded, into both the text box and the label.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;

namespace DRAREREX.Framework.UI.GraphicControls.Calendar
{
    public class Picker : Widget.Widget,IPicker
    {
        /// <summary>
        /// Step sizes carried by ValueChanged; the picker only reports them and never adds them to
        /// CurrentValue itself.
        /// </summary>
        private const int DECREASE_DELTA = -1;
        private const int INCREASE_DELTA = 1;
        /// <summary>
        /// Prefix that setCurrentValue uses to pad a single digit to two characters.
        /// </summary>
        private const string ZERO = "0";
        private const int TEXT_LABEL_HORIZONTAL_SHIFT = 1;
        public const string ACTIVE_TEXT_LABEL_SKIN_ID = "{9D32FDE5-680D-4F00-8F97-B848C7047DB7}";
        public const string TEXT_LABEL_SKIN_ID = "{EA565EC5-88E7-4121-AC54-A0304224266A}";
        public const string PICKER_BUTTON_SKIN_ID = "{1611AFE4-0AF8-4B68-BAB6-9D3E7A73DEE4}";

        private readonly IGraphicControlsFactory _factory;

        /// <summary>
        /// Decides which child controls are visible; see setControlVisibility.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// Upper bound used by setCurrentValue; it starts at 100, while the lower bound starts at
        /// 0.
        /// </summary>
        private int _maxValue = 100;
        private PickerButton _button;
        private TextBox _textBox;
        private readonly SpringLayout _layout;
        private ILabel _textLabel;
        private int _minValue;
        private int _currentValue;
        /// <summary>
        /// Cleared by setCurrentValue while it writes the text box, so the TextChanged raised by
        /// that write does not auto-advance with TimeChanged and TabPressed.
        /// </summary>
        private bool _doTab = true;
        /// <summary>
        /// Turns a held press on _button into repeated steps, reported through
        /// scroller_ValueChanged.
        /// </summary>
        private readonly Scroller _scroller;

        /// <summary>
        /// Constructor for <see cref="Picker"/>
        /// </summary>
        /// <param name="skinId"></param>
        /// <param name="renderer"></param>
        /// <param name="factory"></param>
        public Picker(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = factory.ArgumentNotNull("factory");
            _layout = new SpringLayout();
            // Layer must be set before createControls, which copies it to the text box.
            Layer = factory.LayerFactory.GetTopLayer();
            Layout = _layout;
            // Controls are created first because setConstraints and the Scroller both need
            // _button; setControlVisibility then starts the picker unselected, with only the label
            // shown.
            createControls();
            setConstraints();
            setControlVisibility();
            _scroller = new Scroller(this, _button);
            _scroller.ValueChanged += scroller_ValueChanged;
        }

        public override void Dispose()
        {
            // Switches off the animation that the Scroller turns on while the button is held, in
            // case disposal happens mid-hold.
            IsAnimationActive = false;
            base.Dispose();
        }

        public event DataEventHandler<int> ValueChanged;
        public event EventHandler TimeChanged;
        /// <summary>
        /// Raised with the Shift state and true after the Tab key, or with false, false when two
        /// typed digits auto-advance.
        /// </summary>
        public event KeyValueDataEventHandler<bool, bool> TabPressed;
        public event EventHandler SelectRequested;

        #region IPicker Members

        /// <summary>
        /// Is IPicker selected
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    // Normalizes the typed text before the selection flips, so a single typed "5"
                    // becomes "05" in both the text box and the label.
                    completeTextWithZeros();
                    if (!value && _textBox.IsFocusOwner)
                    {
                        _textBox.ReleaseFocus();
                    }
                    _isSelected = value;
                    setControlVisibility();
                }
            }
        }

        /// <summary>
        /// Gets or sets a minimum value for a picker
        /// </summary>
        public int MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                if (_minValue != value)
                {
                    _minValue = value;
                    // Re-applies the range to the existing value: a value of 5 becomes 10 when
                    // MinValue is raised to 10. No event is raised.
                    setCurrentValue(CurrentValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets a maximum value for a picker
        /// </summary>
        public int MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    // Re-applies the range: with a value of 30 and MaxValue lowered to 23, only
                    // the last digit is kept, giving 0 and the text "00".
                    setCurrentValue(CurrentValue, true);
                }
            }
        }

        /// <summary>
        /// Gets current value for a picker
        /// </summary>
        public int CurrentValue
        {
            get { return _currentValue; }

            set
            {
                // Equal values are skipped. Any other value passes through the range rules of
                // setCurrentValue, so the value read back can differ from the one set. No event is
                // raised.
                if (_currentValue != value)
                {
                    setCurrentValue(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets time control constraints
        /// </summary>
        public Rectangle TimeControlBounds { get; set; }

        /// <summary>
        /// Gets bounds of text label
        /// </summary>
        Rectangle textLabelBounds
        {
            get
            {
                // Returns a new copy of TimeControlBounds, so the label lies exactly over the text
                // box.
                return new Rectangle(TimeControlBounds.X, TimeControlBounds.Y, TimeControlBounds.Width, TimeControlBounds.Height);
            }
        }

        #endregion

        public void DecreaseValue()
        {
            onValueChanged(DECREASE_DELTA);
        }

        public void IncreaseValue()
        {
            onValueChanged(INCREASE_DELTA);
        }

        protected override void OnSkinApplied()
        {
            // The text box and label take TimeControlBounds as it stands when the skin is applied;
            // a later change to TimeControlBounds does not move them until the next skin.
            _textBox.Bounds = TimeControlBounds;
            _textLabel.Bounds = textLabelBounds;
            base.OnSkinApplied();
        }

        private void scroller_ValueChanged(object sender, EventArgs e)
        {
            // The scroller event has no direction, so the button half last under the cursor turns
            // each tick into +1 or -1.
            onValueChanged(getDelta());
        }

        /// <summary>
        /// Return delta due to button direction
        /// </summary>
        /// <returns></returns>
        private int getDelta()
        {
            // PickerButton sets IsDirectionPositive from the cursor's Y position against its upper
            // and lower image halves.
            return _button.IsDirectionPositive ? INCREASE_DELTA : DECREASE_DELTA;
        }

        /// <summary>
        /// Creates controls of a picker 
        /// </summary>
        private void createControls()
        {
            _button = new PickerButton(PICKER_BUTTON_SKIN_ID, _factory, _factory.CreateGraphicControlRenderer());
            Controls.Add(_button);

            _textBox = new TextBox(false, false);
            _textBox.SetFontParams(new FontParams(ThemeManager.CurrentTheme.GetNormalFont(10, FontStyle.Bold),
                Color.Black), TextFormatFlags.HorizontalCenter);
            // Matches the initial value 0 in padded form.
            _textBox.Text = "00";
            _textBox.TextChanged += textBox_TextChanged;
            _textBox.LostFocus += textBox_LostFocus;
            _textBox.KeyDown += textBox_KeyDown;
            _textBox.MouseDown += textBox_MouseDown;
            _textBox.Layer = Layer;//since textbox is hided at the beginning,
            //it is not raised above other layer and have to be setted it manually
            _textBox.ZOrder = 1;
            Controls.Add(_textBox);

            _textLabel = _factory.CreateLabel(TEXT_LABEL_SKIN_ID);
            _textLabel.MouseDown += textLabel_MouseDown;
            _textLabel.SkinApplied += textLabel_SkinApplied;
            Controls.Add(_textLabel);
        }

        protected override void OnMouseWheel(ChainedMouseEventArgs e)
        {
            // Only the sign of the wheel delta counts: a large delta still gives one step, and a
            // zero delta counts as a decrease.
            onValueChanged(e.Delta > 0 ? INCREASE_DELTA : DECREASE_DELTA);
            e.Trapped = true;
            base.OnMouseWheel(e);
        }

        private void textBox_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Selecting all on click lets the next typed digits replace the whole value.
            _textBox.SelectAll();
            e.Trapped = true;
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right act like Down and Up. Return and Tab raise TimeChanged, and Tab also
            // raises TabPressed with the Shift state. Other keys are left to the text box.
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Right:
                    {
                        IncreaseValue();
                    }
                    break;
                case Keys.Left:
                case Keys.Down:
                    {
                        DecreaseValue();
                    }
                    break;
                case Keys.Return:
                    {
                        onTimeChanged();
                    }
                    break;
                case Keys.Tab:
                    {
                        onTimeChanged();
                        TabPressed.Call(this, e.Shift, true);
                    }
                    break;
            }
        }

        private void textBox_LostFocus(object sender, EventArgs e)
        {
            // Leaving the text box commits the value the same way Return does.
            onTimeChanged();
        }

        private void textLabel_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // SelectRequested comes first so a listener can select the picker, which makes the
            // text box visible before it is asked for focus.
            onSelectRequested();
            _textBox.RequestFocus();
        }

        /// <summary>
        /// Request focus
        /// </summary>
        /// <returns></returns>
        public override bool RequestFocus()
        {
            onSelectRequested();
            // Returns false without focusing when the text box cannot take focus; SelectRequested
            // has already been raised by then.
            if (_textBox.CanFocus)
            {
                bool res = _textBox.RequestFocus(); ;
                _textBox.SelectAll();
                return res;
            }
            return false;
        }

        /// <summary>
        /// Set zero value
        /// </summary>
        private void completeTextWithZeros()
        {
            // TextChanged is detached so that writing the padded text cannot re-enter
            // textBox_TextChanged and auto-advance.
            _textBox.TextChanged -= textBox_TextChanged;
            int result;
            // Only the first two characters are parsed, and text that fails to parse counts as 0.
            // For example "7" gives 7, shown as "07".
            bool isSuccess = int.TryParse(_textBox.Text.Substring(0, Math.Min(_textBox.Text.Length, 2)), out result);
            setCurrentValue(isSuccess ? result : 0);
            _textBox.TextChanged += textBox_TextChanged;
        }

        /// <summary>
        /// Handles SkinApplied event of textLabel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textLabel_SkinApplied(object sender, EventArgs e)
        {
            // Re-applies the bounds after the label's own skin is applied.
            _textLabel.Bounds = textLabelBounds;
        }

        private void setControlVisibility()
        {
            _button.IsVisible = _isSelected;
            _textBox.IsVisible = _isSelected;
            _textLabel.IsVisible = !_isSelected;
        }

        /// <summary>
        /// Text changed handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Empty text is left alone, so clearing the box while typing does not force it back to
            // "0".
            if (string.IsNullOrEmpty(_textBox.Text))
            {
                return;
            }
            _textBox.TextChanged -= textBox_TextChanged;
            int result;
            bool isSuccess = int.TryParse(_textBox.Text.Substring(0, Math.Min(_textBox.Text.Length, 2)), out result);
            // Completion needs at least two characters and a successful parse. "5" gives doIt
            // false, so 5 stays unpadded and a second digit can be typed. "57" gives doIt true
            // and, with MaxValue 59, sets 57.
            bool doIt = isSuccess && _textBox.Text.Length > 1;
            setCurrentValue(isSuccess ? result : 0, doIt);
            _textBox.TextChanged += textBox_TextChanged;
            // _doTab is false when this change came from setCurrentValue writing the text, so only
            // typing auto-advances, by committing and raising TabPressed with false, false.
            if (_doTab && doIt)
            {
                onTimeChanged();
                TabPressed.Call(this, false, false);
            }
        }

        /// <summary>
        /// Sets current value in a scope and adds zeros into a text box 
        /// </summary>
        /// <param name="time"></param>
        private void setCurrentValue(int time, bool addZero = true)
        {
            // Above the maximum only the last digit is kept, and MinValue is not checked. With
            // MaxValue 23, typing "45" gives 45 - 10*4 = 5, shown as "05".
            if (time > MaxValue)
            {
                _currentValue = time - 10 * (time / 10);
            }
            else
            {
                // While a single digit is still being typed (addZero false) it is kept as typed,
                // so a leading zero can be entered; otherwise the value is held at MinValue.
                _currentValue = time < MinValue && addZero ? MinValue : time;
            }

            // Padding happens only when addZero is true and the value is below 10, so 7 becomes
            // "07".
            string newValue = (_currentValue < 10 && addZero ? ZERO : "") + _currentValue.ToString();

            if (newValue != _textBox.Text)
            {
                _doTab = false;
                _textBox.Text = newValue;
                _doTab = true;
            }

            // The label mirrors the same text so the unselected view shows the current value.
            if (newValue != _textLabel.Text)
            {
                _textLabel.Text = newValue;
            }
        }

        /// <summary>
        /// Setting constraints for a picker
        /// </summary>
        private void setConstraints()
        {
            // The button is stretched to all four edges of the picker.
            _layout.SetConstraint(Edge.Left, _button, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _button, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _button, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _button, 0, Edge.Bottom, this);
        }

        private void onSelectRequested()
        {
            SelectRequested.Call(this);
        }

        private void onTimeChanged()
        {
            TimeChanged.Call(this);
        }

        private void onValueChanged(int delta)
        {
            ValueChanged.Call(this, delta);
        }
    }
}
