/*
 * Places a borderless text box beside a search icon in a two-column panel and exposes the inner
 * box's text, selection and edit settings as its own. The inner box's TextChanged and GotFocus are
 * re-raised as this control's events. A border change on the inner box is set back to none, and
 * its back color is copied to this control and the panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;

namespace DRAREREX.Framework.UI.WinFormControls.TextEditorControl
{
    public class SearchTextBox : UserControl, ITextEditorControl
    {
        private IContainer components;
        private TableLayoutPanel _substrateLayoutPanel;
        private PictureBox _pictureBox;
        private System.Windows.Forms.TextBox _textBox;

        public SearchTextBox()
        {
            InitializeComponent();
        }

        public override string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public string SelectedText
        {
            get { return _textBox.SelectedText; }
        }

        public int SelectionLength
        {
            get { return _textBox.SelectionLength; }
            set
            {
                // Only 0 to Length is applied. Other values are silently ignored.
                if(value >= 0 && value <= _textBox.Text.Length)
                    _textBox.SelectionLength = value;
            }
        }

        public int SelectionStart
        {
            get { return _textBox.SelectionStart; }
            set
            {
                // Uses the same 0-to-Length guard as SelectionLength; values outside that range
                // are ignored.
                if(value >= 0 && value <= _textBox.Text.Length)
                    _textBox.SelectionStart = value;
            }
        }

        public bool Multiline
        {
            get { return _textBox.Multiline; }
            set { _textBox.Multiline = value; }
        }

        public int MaxTextLength
        {
            get { return _textBox.MaxLength; }
            set { _textBox.MaxLength = value; }
        }

        public bool ReadOnly
        {
            get { return _textBox.ReadOnly; }
            set { _textBox.ReadOnly = value; }
        }

        public int GetCharIndexFromPosition(Point pt)
        {
            // Converts to the inner box's coordinates by subtracting its left offset; Y is passed
            // through unchanged.
            var pos = new Point(pt.X - _textBox.Location.X, pt.Y);
            // A point left of the box gives index 0, and a point right of the measured text width
            // gives Length; for "abc", a point past the end returns 3.
            if(pos.X < 0)
                return 0;

            if( pos.X > TextRenderer.MeasureText(_textBox.Text, _textBox.Font).Width)
                return _textBox.Text.Length;

            return _textBox.GetCharIndexFromPosition(pos);
        }

        /// <summary>
        /// The height follows the inner box's bottom plus its vertical margin; with the designer
        /// values, 3 + 14 + 3 = 20. The width is the base value.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                return new Size(base.MinimumSize.Width, _textBox.Location.Y + _textBox.Height + _textBox.Margin.Vertical);
            }
            // Assignments are ignored, so callers cannot change this minimum.
            set
            {
            }
        }

        public override string ToString()
        {
            return Text;
        }

        Control IWinFormsControl.Control
        {
            get { return this; }
        }

        private void textBox_BorderStyleChanged(object sender, EventArgs e)
        {
            _textBox.BorderStyle = BorderStyle.None;
        }

        private void textBox_BackColorChanged(object sender, EventArgs e)
        {
            // Copying the color to the control and the panel makes the area around the borderless
            // box match it.
            BackColor = _textBox.BackColor;
            _substrateLayoutPanel.BackColor = _textBox.BackColor;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged(EventArgs.Empty);
        }

        private void textBox_GotFocus(object sender, EventArgs e)
        {
            OnGotFocus(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column 0 sizes to the icon and column 1 takes all remaining width for the text box. The
        /// panel is docked to the top, and the inner box is wired to the four handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SearchTextBox));
            _substrateLayoutPanel = new NonFlickerTableLayoutPanel(1);
            _pictureBox = new PictureBox();
            _textBox = new System.Windows.Forms.TextBox();
            _substrateLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_pictureBox).BeginInit();
            SuspendLayout();
            // 
            // _substrateLayoutPanel
            // 
            _substrateLayoutPanel.BackColor = Color.LightGray;
            _substrateLayoutPanel.ColumnCount = 2;
            _substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _substrateLayoutPanel.Controls.Add(_pictureBox, 0, 0);
            _substrateLayoutPanel.Controls.Add(_textBox, 1, 0);
            _substrateLayoutPanel.Dock = DockStyle.Top;
            _substrateLayoutPanel.Location = new Point(0, 0);
            _substrateLayoutPanel.Name = "_substrateLayoutPanel";
            _substrateLayoutPanel.RowCount = 1;
            _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _substrateLayoutPanel.Size = new Size(150, 20);
            _substrateLayoutPanel.TabIndex = 3;
            // 
            // _pictureBox
            // 
            _pictureBox.Dock = DockStyle.Fill;
            _pictureBox.Image = (Image)resources.GetObject("_pictureBox.Image");
            _pictureBox.Location = new Point(0, 0);
            _pictureBox.Margin = new Padding(0);
            _pictureBox.Name = "_pictureBox";
            _pictureBox.Size = new Size(18, 20);
            _pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            _pictureBox.TabIndex = 1;
            _pictureBox.TabStop = false;
            // 
            // _textBox
            // 
            _textBox.BorderStyle = BorderStyle.None;
            _textBox.Dock = DockStyle.Fill;
            _textBox.Location = new Point(20, 3);
            _textBox.Margin = new Padding(2, 3, 2, 0);
            _textBox.Name = "_textBox";
            _textBox.Size = new Size(128, 14);
            _textBox.TabIndex = 0;
            _textBox.BorderStyleChanged += textBox_BorderStyleChanged;
            _textBox.BackColorChanged += textBox_BackColorChanged;
            _textBox.TextChanged += textBox_TextChanged;
            _textBox.GotFocus += textBox_GotFocus;
            // 
            // SearchTextBox
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.LightGray;
            Controls.Add(_substrateLayoutPanel);
            Name = "SearchTextBox";
            Size = new Size(150, 20);
            _substrateLayoutPanel.ResumeLayout(false);
            _substrateLayoutPanel.PerformLayout();
            ((ISupportInitialize)_pictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
