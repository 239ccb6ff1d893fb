/*
 * Single-field editor for a tour name that fills the whole 138 by 20 strip. Its one text box feeds
 * a KeyUp handler that turns Return into SaveRequested and Escape into CancelRequested, both
 * raised with this control as sender. The name is read and written as a plain string through
 * TourName.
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
    public class ToursEditor : UserControl, IWinFormsControl
    {
        private IContainer components = null;
        private TextBox _toursNameTextBox;
        
        public ToursEditor()
        {
            InitializeComponent();

            _toursNameTextBox.AutoSize = true;
            _toursNameTextBox.KeyUp += textBox_KeyUp;
            // This assignment comes after InitializeComponent, which sets Multiline to true, so
            // the box ends up single-line.
            _toursNameTextBox.Multiline = false;
        }

        #region IWinFormControl Members

        public Control Control { get { return this; } }

        #endregion

        /// <summary>
        /// Assigning the name also focuses the text box, a side effect of every set.
        /// </summary>
        public string TourName { get { return _toursNameTextBox.Text; } set { _toursNameTextBox.Text = value; 
            _toursNameTextBox.Focus(); } }

        public void SetFocusToTourName()
        {
            _toursNameTextBox.Focus();
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return and Escape act; every other key is ignored.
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
            _toursNameTextBox = new TextBox();
            SuspendLayout();
            // 
            // _toursNameTextBox
            // 
            _toursNameTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                        | AnchorStyles.Left) 
                        | AnchorStyles.Right;
            _toursNameTextBox.Location = new Point(0, 0);
            _toursNameTextBox.Multiline = true;
            _toursNameTextBox.Name = "_toursNameTextBox";
            _toursNameTextBox.Size = new Size(138, 20);
            _toursNameTextBox.TabIndex = 1;
            // 
            // ToursEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_toursNameTextBox);
            Name = "ToursEditor";
            Size = new Size(138, 20);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Neither event carries the name; a listener reads TourName from the sender.
        /// </summary>
        public event EventHandler SaveRequested;
        public event EventHandler CancelRequested;
    }
}
