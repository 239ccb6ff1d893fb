/*
 * Single-row editor with a centered id box and a name box. Releasing Enter in either box raises
 * SaveRequested, and releasing Escape raises CancelRequested. The id text is exposed through
 * PresetId, and its TextChanged is exposed through PresetIdChanged, so a listener can validate as
 * the user types. After the designer layout is built, the constructor switches both boxes to
 * single-line, auto-sized boxes.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public partial class PresetEditor : UserControl, IWinFormsControl
    {
        public PresetEditor()
        {
            InitializeComponent();
            ApplyThemeFont();

            _presetIdTextBox.AutoSize = true;
            _presetIdTextBox.KeyUp += textBox_KeyUp;
            _presetIdTextBox.Multiline = false;

            _presetNameTextBox.AutoSize = true;
            _presetNameTextBox.KeyUp += textBox_KeyUp;
            _presetNameTextBox.Multiline = false;
        }

        /// <summary>
        /// Subscriptions are forwarded straight to the id text box, so handlers receive that text
        /// box as sender, not the editor.
        /// </summary>
        public event EventHandler PresetIdChanged
        {
            add { _presetIdTextBox.TextChanged += value; }
            remove { _presetIdTextBox.TextChanged -= value; }
        }

        public event EventHandler SaveRequested;
        public event EventHandler CancelRequested;

        #region IWinFormsControl Members

        public Control Control { get { return this; } }

        public string PresetId 
        { 
            get { return _presetIdTextBox.Text; }
            set { _presetIdTextBox.Text = value; }
        }

        public string PresetName
        {
            get { return _presetNameTextBox.Text; }
            // Assigning a name also moves keyboard focus into the name box.
            set
            {
                _presetNameTextBox.Text = value;
                _presetNameTextBox.Focus();
            }
        }

        public void SetFocusToPresetName()
        {
            _presetNameTextBox.Focus();
        }

        public void SetPresetIdEditorBackColor(Color color)
        {
            _presetIdTextBox.BackColor = color;
        }
        #endregion

        /// <summary>
        /// Handled on key release. The two checks are independent, and each key maps to exactly one
        /// request.
        /// </summary>
        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                onCancelRequested();
            }
            if (e.KeyCode == Keys.Return)
            {
                onSaveRequested();
            }
        }

        private void onCancelRequested()
        {
            CancelRequested.Call(this);
        }

        private void onSaveRequested()
        {
            SaveRequested.Call(this);
        }

        /// <summary>
        /// Empty body; the constructor calls it after InitializeComponent.
        /// </summary>
        public void ApplyThemeFont()
        {
        }
        
    }
}
