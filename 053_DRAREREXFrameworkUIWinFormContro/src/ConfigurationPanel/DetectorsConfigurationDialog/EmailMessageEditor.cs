/*
 * Edits an email subject and body shown inside a pop-up. The two text boxes act as buffers: only
 * Apply copies them into MessageSubject and MessageText, announces each through OnPropertyChanged
 * and closes the container. Cancel reloads the boxes from the stored values and closes, so the
 * next opening shows the last applied text. Setting either property from outside also refreshes
 * its box.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public class EmailMessageEditor : BaseMessageEditor
    {
        private string                      _messageSubject;
        private string                      _messageText;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _subjectLabel;
        private System.Windows.Forms.Label _messageLabel;
        private System.Windows.Forms.TextBox _subjectTextBox;
        private System.Windows.Forms.TextBox _messageTextBox;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _applyButton;
        
        #region Construction

        public EmailMessageEditor()
        {
            InitializeComponent();

            // The bracketed designer placeholder texts are replaced with localized strings once
            // InitializeComponent has created the controls.
            _cancelButton.Text = StringResources.Global_Cancel;
            _applyButton.Text = StringResources.Global_Apply;

            _subjectLabel.Text = StringResources.EmailMessageEditor_SubjectLabelText;
            _messageLabel.Text = StringResources.EmailMessageEditor_MessageLabelText;
        }

        #endregion
        
        #region External data properties

        public string MessageText
        {
            get
            {
                return _messageText;
            }
            set
            {
                // Assigning the value it already holds skips the text-box write, so any unapplied
                // edit in the box stays.
                if(_messageText != value)
                {
                    _messageText = value;
                    _messageTextBox.Text = MessageText;
                }
            }
        }
        
        public string MessageSubject
        {
            get 
            {
                return _messageSubject;
            }
            set 
            {
                if(_messageSubject != value)
                {
                    _messageSubject = value;
                    _subjectTextBox.Text = MessageSubject;
                }
            }
        }
        
        #endregion

        #region Commands

        private void cancelButton_Click(object sender, EventArgs e)
        {
            _messageTextBox.Text = MessageText;
            _subjectTextBox.Text = MessageSubject;
            CloseContainer();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Each property is assigned before its notification, so listeners read the new text.
            // The notification is raised even when the setter skipped an unchanged value.
            MessageSubject = _subjectTextBox.Text;
            OnPropertyChanged("MessageSubject");

            MessageText = _messageTextBox.Text;
            OnPropertyChanged("MessageText");

            CloseContainer();
        }
        
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._subjectLabel = new System.Windows.Forms.Label();
            this._subjectTextBox = new System.Windows.Forms.TextBox();
            this._messageTextBox = new System.Windows.Forms.TextBox();
            this._messageLabel = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._applyButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _subjectLabel
            // 
            this._subjectLabel.Location = new System.Drawing.Point(9, 8);
            this._subjectLabel.Name = "_subjectLabel";
            this._subjectLabel.Size = new System.Drawing.Size(257, 17);
            this._subjectLabel.TabIndex = 0;
            this._subjectLabel.Text = "[Subject]";
            // 
            // _subjectTextBox
            // 
            this._subjectTextBox.Location = new System.Drawing.Point(9, 28);
            this._subjectTextBox.Multiline = true;
            this._subjectTextBox.Name = "_subjectTextBox";
            this._subjectTextBox.Size = new System.Drawing.Size(392, 25);
            this._subjectTextBox.TabIndex = 1;
            // 
            // _messageTextBox
            // 
            this._messageTextBox.Location = new System.Drawing.Point(9, 82);
            this._messageTextBox.Multiline = true;
            this._messageTextBox.Name = "_messageTextBox";
            this._messageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._messageTextBox.Size = new System.Drawing.Size(392, 189);
            this._messageTextBox.TabIndex = 3;
            // 
            // _messageLabel
            // 
            this._messageLabel.Location = new System.Drawing.Point(9, 63);
            this._messageLabel.Name = "_messageLabel";
            this._messageLabel.Size = new System.Drawing.Size(316, 16);
            this._messageLabel.TabIndex = 2;
            this._messageLabel.Text = "[Message text]";
            // 
            // _cancelButton
            // 
            this._cancelButton.Location = new System.Drawing.Point(310, 283);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(91, 23);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "[Cancel]";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // _applyButton
            // 
            this._applyButton.Location = new System.Drawing.Point(213, 283);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(91, 23);
            this._applyButton.TabIndex = 5;
            this._applyButton.Text = "[Apply]";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // EmailMessageEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this._messageTextBox);
            this.Controls.Add(this._subjectTextBox);
            this.Controls.Add(this._subjectLabel);
            this.Name = "EmailMessageEditor";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.Size = new System.Drawing.Size(410, 315);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
