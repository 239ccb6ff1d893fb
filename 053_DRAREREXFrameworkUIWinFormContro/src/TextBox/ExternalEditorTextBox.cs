using System;
using System.Windows.Forms;

using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.WinFormControls.TextBox
{
	/// <summary>
	/// Represents a TextBox with external editor.
	/// </summary>
	public class ExternalEditorTextBox : System.Windows.Forms.TextBox
	{
		private readonly System.Windows.Forms.Button _showEditorButton;
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalEditorTextBox"/> class.
		/// </summary>
		public ExternalEditorTextBox()
		{
			_showEditorButton = new System.Windows.Forms.Button()
				{
					Cursor = Cursors.Default,
					Size = new System.Drawing.Size(25, ClientSize.Height),
					Dock = DockStyle.Right,
					Text = "...",
					FlatStyle = FlatStyle.System,
					UseVisualStyleBackColor = true,
					Name = "_showEditorButton",
					TabStop = false,
					Visible = true
				};
			_showEditorButton.Click += (o, e) => onButtonClick();
			Controls.Add(_showEditorButton);
		}
		
		#region events
		
		/// <summary>
		/// Occurs when button for external editor was clicked.
		/// </summary>
		public event System.EventHandler ShowEditorButtonClicked;
		
		#endregion
		
		#region properties
		
		/// <summary>
		/// Gets or sets a value indicating whether the show editor button in edit control should be visible. The default value is true.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Indicates if the Show external editor button in edit control should be visible.")]
		public bool ShowLettersButtonVisible
		{
			// Shows or hides the "..." button that raises ShowEditorButtonClicked. The default is
			// true because the button is created visible.
			get { return _showEditorButton.Visible; }
			set { _showEditorButton.Visible = value; }
		}
		
		#endregion
		
		/// <summary>
		/// Processes a keyboard message. Here - handles Enter key to open external editor.
		/// </summary>
		/// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference, that represents the Win32 message to process.</param>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values that represents the key to process.</param>
		/// <returns>
		/// true if the keystroke was processed and consumed by the control; otherwise, false to allow further processing.
		/// </returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only plain Return matches, since Shift+Return or Ctrl+Return give other Keys values.
			// It is consumed here, so the key goes no further and the editor event is raised
			// instead.
			if (keyData == Keys.Return)
			{
				onButtonClick();
				return true;
			}
			
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		private void onButtonClick()
		{
			// Both the button click and the Return key end here, so subscribers get one event for
			// either.
			this.Call(ShowEditorButtonClicked);
		}
	}
}
