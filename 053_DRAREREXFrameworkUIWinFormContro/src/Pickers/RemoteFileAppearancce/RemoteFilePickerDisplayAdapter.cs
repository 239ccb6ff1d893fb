/*
 * Builds a picker display from a host control holding a file-path text box, an error label on its
 * left and a button on its right that opens the drop-down. The text box's left edge and width are
 * recomputed to fill the space between the label and the button. This happens on host resize, text
 * change, button visibility change and error status change. Initialize ties the picker's read-only
 * state to the button's visibility and its error status to the label and its tooltip. Clicking the
 * button checks it and raises DropDown, and AdjustForCloseDropDown unchecks it. Hovering shows the
 * full path as a tooltip when it does not fit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.TextEditorControl;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers.RemoteFileAppearancce
{
    public class RemoteFilePickerDisplayAdapter : PickerDisplayAdapterBase
    {
        /// <summary>
        /// Gap in pixels between the error label and the text box, and between the text box and the
        /// button.
        /// </summary>
        private const int INDENT = 5;
        private readonly Size _dropDownButtonDefaultSize = new Size(29, 21);
        private readonly CustomCheckBox _dropDownButton;
        private readonly FilePathTextBox _textBox;
        private readonly Control _displayControl;

        private readonly ToolTip _toolTip;

        public RemoteFilePickerDisplayAdapter()
        {
            // Initial size used by alignControls below: the 29-wide button lands at Left 121, and
            // with no error label the text box gets width 121 - 5 = 116.
            _displayControl = new Control { Size = new Size(150, 21) };
            // AutoCheck is off so clicks do not toggle it; Checked changes only in
            // dropDownButton_Click and AdjustForCloseDropDown, marking the drop-down as open.
            _dropDownButton = new CustomCheckBox
            {
                Appearance = System.Windows.Forms.Appearance.Button,
                AutoCheck = false,
                UseVisualStyleBackColor = true,
                ImageAlign = ContentAlignment.MiddleCenter,
                Size = _dropDownButtonDefaultSize
            };
            _dropDownButton.Click += dropDownButton_Click;
            _textBox = new FilePathTextBox();
            _textBox.MouseHover += textBox_MouseHover;
            _textBox.TextChanged += textBox_TextChanged;

            _displayControl.Controls.Add(_textBox);
            _displayControl.Controls.Add(_dropDownButton);
            _displayControl.Controls.Add(ErrorControl);
            alignControls();
            _displayControl.SizeChanged += displayControl_SizeChanged;

            // Zero delay makes the tooltip appear as soon as the pointer hovers.
            _toolTip = new ToolTip {InitialDelay = 0};
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            updateTextBoxWidth();
        }

        public override int PreferredHeight
        {
            // Replaces the font-based height with the taller child, e.g. text box 20 and button 21
            // give 21.
            get { return Math.Max(_textBox.Height, _dropDownButton.Height); }
        }

        public override Control DisplayControl
        {
            get { return _displayControl; }
        }

        public Image DropDownImage
        {
            get { return _dropDownButton.Image; }
            set
            {
                _dropDownButton.Image = value;
                // A new image may change the button's size, so the picker height is refreshed.
                updateLayout();
            }
        }

        public override void AdjustForCloseDropDown()
        {
            _dropDownButton.Checked = false;
        }

        public override void Initialize(IPickerControl pickerControl)
        {
            // The base call must come first so Picker is set before setReadOnlyState and the event
            // subscriptions read it.
            base.Initialize(pickerControl);
            setReadOnlyState();
            _textBox.SizeChanged += textBox_SizeChanged;
            // This color holds until the picker's ForeColor changes, when OnForeColorChanged
            // copies the picker's color instead.
            _textBox.ForeColor = OemUiTuning.LabelTextColor;
            _dropDownButton.SizeChanged += dropDownButton_SizeChanged;
            _dropDownButton.VisibleChanged += dropDownButton_VisibleChanged;
            Picker.ReadOnlyChanged += picker_ReadOnlyChanged;
            Picker.ErrorStatusChanged += picker_ErrorStatusChanged;
        }

        private void picker_ErrorStatusChanged(object sender, DataEventArgs<string> e)
        {
            // A null or empty message hides the label; the width is recomputed because the label
            // takes space on the left.
            ErrorControl.Visible = !string.IsNullOrEmpty(e.Data);
            _toolTip.SetToolTip(ErrorControl, e.Data);
            updateTextBoxWidth();
        }

        protected override void OnFontChanged()
        {
            // Unlike the base, only the inner text box is updated and the height is not set here;
            // it follows through textBox_SizeChanged if the text box resizes.
            _textBox.Font = PickerControl.Font;
        }

        protected override void OnForeColorChanged()
        {
            _textBox.ForeColor = PickerControl.ForeColor;
        }

        protected override void OnTextChanged()
        {
            _textBox.Text = PickerControl.Text;
        }

        protected override void OnEnter()
        {
            _textBox.Focus();
        }

        private void picker_ReadOnlyChanged(object sender, EventArgs e)
        {
            setReadOnlyState();
        }

        private void setReadOnlyState()
        {
            // Hiding the button fires VisibleChanged, which widens the text box into the freed
            // space.
            _dropDownButton.Visible = !Picker.IsReadOnly;
        }

        private void dropDownButton_SizeChanged(object sender, EventArgs e)
        {
            updateLayout();
        }

        private void dropDownButton_VisibleChanged(object sender, EventArgs e)
        {
            updateTextBoxWidth();
        }

        private void updateTextBoxWidth()
        {
            // Example with host width 150 and button Left 121: visible button gives maxWidth 116,
            // a 16-wide visible error label gives Left 21 and width 95, and a hidden button gives
            // width 150 - 21 = 129.
            var maxWidth = _dropDownButton.Visible ? _dropDownButton.Left - INDENT : _displayControl.ClientSize.Width;
            _textBox.Left = ErrorControl.Visible ? ErrorControl.Width + INDENT : 0;
            _textBox.Width = maxWidth - _textBox.Left;
           
        }

        private void textBox_SizeChanged(object sender, EventArgs e)
        {
            updateLayout();
        }

        private void updateLayout()
        {
            // Null until Initialize runs, e.g. when DropDownImage is set earlier.
            if (PickerControl != null)
            {
                PickerControl.Height = PreferredHeight;
            }
        }

        private void displayControl_SizeChanged(object sender, EventArgs e)
        {
            alignControls();
        }

        private void dropDownButton_Click(object sender, EventArgs e)
        {
            // Checked is set before DropDown is raised, so handlers already see the pressed state.
            _dropDownButton.Checked = true;
            OnDropDown();
        }

        private void alignControls()
        {
            _dropDownButton.Left = _displayControl.Width - _dropDownButton.Width;
            // Vertical centering uses integer division: a host of 21 and a text box of 20 give Top
            // 0.
            _textBox.Top = (_displayControl.Height - _textBox.Height) / 2;
            ErrorControl.Top = (_displayControl.Height - ErrorControl.Height) / 2;
            updateTextBoxWidth();
        }

        //این تابع ایجاد شده تا برای نمایش Multiline شدن نام مسیر فایل ها که درون فرم نمایش داده میشوند
        //هنگامی که به این کادر مسیر های طولانی بدهیم
        private void textBox_MouseHover(object sender, EventArgs e)
        {
            var tmp = string.Empty;

            // Texts of three characters or fewer never get a tooltip.
            if (_textBox.TextLength > 3)
            {
                var startPoint = _textBox.GetPositionFromCharIndex(0).X;
                // Character positions give left edges, so the last character's right edge is
                // estimated by adding the gap from the previous one, e.g. 200 + (200 - 193) = 207.
                var endPointLast = (2 * _textBox.GetPositionFromCharIndex(_textBox.Text.Length - 1).X) - _textBox.GetPositionFromCharIndex(_textBox.Text.Length - 2).X;

                if (startPoint > _textBox.Width || endPointLast >= _textBox.Width)
                {
                    // The full text becomes the tooltip only when it runs past the box; otherwise
                    // tmp stays empty and clears any earlier tooltip.
                    tmp = _textBox.Text;
                }
            }

            // Reassigns only when the text differs, so repeated hovers over unchanged text leave
            // the tooltip alone.
            if (_toolTip.GetToolTip(_textBox) != tmp)
            {
                _toolTip.SetToolTip(_textBox, tmp);
            }
            
        }
    }
}
