using System;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// TextBox control with additional button which opens external editor window with more space when clicked. 
    /// </summary>
    public class ExternalEditorTextBox : System.Windows.Forms.TextBox
    {
        private readonly System.Windows.Forms.Button _showEditorButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalEditorTextBox" /> class.
        /// </summary>
        public ExternalEditorTextBox()
        {
            // The ... button is docked to the right inside the text box and covers the last 25
            // pixels of it. TabStop is false, so Tab never moves focus onto the button.
            _showEditorButton = new System.Windows.Forms.Button
                                    {
                                        Cursor = Cursors.Default,
                                        Size = new System.Drawing.Size(25, this.ClientSize.Height),
                                        Dock = DockStyle.Right,
                                        Text = "...",
                                        FlatStyle = FlatStyle.System,
                                        UseVisualStyleBackColor = true,
                                        Name = "_showEditorButton",
                                        TabStop = false,
                                        Visible = true
                                    };
            // The Click handler and the Return key both go through onButtonClick, so subscribers
            // get a single ShowEditorButtonClicked event for either gesture.
            _showEditorButton.Click += (o, e) => onButtonClick();

            Controls.Add(_showEditorButton);
        }

        /// <summary>
        /// Occurs when Show external editor button clicked.
        /// </summary>
        public event EventHandler ShowEditorButtonClicked;

        /// <summary>
        /// Indicates if the Show external editor button in edit control should be visible.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Indicates if the Show external editor button in edit control should be visible.")]
        public bool ShowLettersButtonVisible
        {
            get
            {
                return _showEditorButton.Visible;
            }
            set
            {
                _showEditorButton.Visible = value;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return opens the editor instead of reaching the text box. Returning true without
            // calling the base marks the key as handled, so the parent form's AcceptButton is not
            // triggered from here.
            if (keyData == Keys.Return)
            {
                onButtonClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void onButtonClick()
        {
            CallHelper.Call(this, ShowEditorButtonClicked);
        }
    }
}
