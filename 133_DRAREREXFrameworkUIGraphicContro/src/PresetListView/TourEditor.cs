/*
 * Inline editor for a tour entry. It lays a preset combo box and two small text boxes, one for
 * tour time and one for tour speed, side by side in a 138-pixel-wide strip. The constructor hooks
 * one KeyUp handler onto all three inputs, so Return in any of them raises SaveRequested and
 * Escape raises CancelRequested. Values are read and written as raw strings through the
 * properties, with no parsing or validation here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public class TourEditor : UserControl, IWinFormsControl
    {
        private IContainer components = null;
        private ComboBox _presetNameComboBox;
        private TextBox _tourTimeTextBox;
        private TextBox _tourSpeedTextBox;
        
        public TourEditor()
        {
            // Designer setup must run first; the fields used below are null until
            // InitializeComponent has created the controls.
            InitializeComponent();

            _tourTimeTextBox.AutoSize = true;
            _tourTimeTextBox.KeyUp += textBox_KeyUp;
            _tourSpeedTextBox.KeyUp += textBox_KeyUp;

            _presetNameComboBox.AutoSize = true;
            _presetNameComboBox.KeyUp += textBox_KeyUp;
        }

        #region IWinFormControl Members

        public Control Control { get { return this; } }

        #endregion

        public string TourTime { get { return _tourTimeTextBox.Text; } set { _tourTimeTextBox.Text = value; } }

        public string TourSpeed { get { return _tourSpeedTextBox.Text; } set { _tourSpeedTextBox.Text = value; } }

        /// <summary>
        /// Setting the preset also moves focus to the combo box, so every assignment to this
        /// property takes focus away from whichever control held it.
        /// </summary>
        public string PresetName { get { return _presetNameComboBox.Text; } set { _presetNameComboBox.Text = value; 
            _presetNameComboBox.Focus(); } }

        public ComboBox PresetCombo { get { return _presetNameComboBox; } }

        public void SetFocusToPresetName()
        {
            _presetNameComboBox.Focus();
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys other than Return and Escape fall through with no effect.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    onSaveRequested();
                    break;
                case Keys.Escape:
                    onCancelRequested();
                    break;
            }
        }

        private void onCancelRequested()
        {
            // Raised through the Call helper with this editor as the sender, so a listener can
            // tell which editor asked to cancel.
            CancelRequested.Call(this);
        }

        private void onSaveRequested()
        {
            SaveRequested.Call(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            _presetNameComboBox = new ComboBox();
            _tourTimeTextBox = new TextBox();
            _tourSpeedTextBox = new TextBox();
            SuspendLayout();
            // 
            // _presetNameComboBox
            // 
            _presetNameComboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                        | AnchorStyles.Left) 
                        | AnchorStyles.Right;
            _presetNameComboBox.Location = new Point(0, 0);
            _presetNameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _presetNameComboBox.Name = "_presetNameComboBox";
            _presetNameComboBox.Size = new Size(76, 20);
            _presetNameComboBox.TabIndex = 1;
            // 
            // _tourTimeTextBox
            // 
            _tourTimeTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                        | AnchorStyles.Left);
            _tourTimeTextBox.Location = new Point(77, 0);
            _tourTimeTextBox.Multiline = true;
            _tourTimeTextBox.Name = "_tourTimeTextBox";
            _tourTimeTextBox.Size = new Size(30, 20);
            _tourTimeTextBox.TabIndex = 2;
            _tourTimeTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // _tourSpeedTextBox
            // 
            _tourSpeedTextBox.Location = new Point(108, 0);
            _tourSpeedTextBox.Multiline = true;
            _tourSpeedTextBox.Name = "_tourSpeedTextBox";
            _tourSpeedTextBox.Size = new Size(30, 20);
            _tourSpeedTextBox.TabIndex = 2;
            _tourSpeedTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // TourEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_presetNameComboBox);
            Controls.Add(_tourTimeTextBox);
            Controls.Add(_tourSpeedTextBox);
            Name = "TourEditor";
            Size = new Size(138, 20);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Raised on Return from any of the three inputs; listeners read TourTime, TourSpeed and
        /// PresetName from the sender themselves. The designer widths add up to the strip's width:
        /// 76 + 1 + 30 + 1 + 30 = 138.
        /// </summary>
        public event EventHandler SaveRequested;
        public event EventHandler CancelRequested;
    }
}
