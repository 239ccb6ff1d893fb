using System;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.WinFormControls.TextBox
{
	/// <summary>
	/// Represents a smart TextBox.
	/// </summary>
	public class SmartTextBox : System.Windows.Forms.TextBox, ISmartTextBox, IPasswordTextBox
	{
		/// <summary>
		/// ProcessCmdKey compares this with ==, so only Ctrl+C with no other modifier matches.
		/// </summary>
		private const Keys COPY_KEYS = Keys.C | Keys.Control;
		/// <summary>
		/// 30000 ms is 30 seconds that shown password characters stay visible before they are
		/// masked again.
		/// </summary>
		private const int HIDE_PASSWORD_AFTER_MILLISECONDS = 30000;
		
		/// <summary>
		/// Used in password mode. It offers only Insert, which pastes, so the menu gives no way to
		/// copy or cut.
		/// </summary>
		private class PasswordContextMenu : System.Windows.Forms.ContextMenu
		{
			public PasswordContextMenu()
			{
				MenuItems.Add(new System.Windows.Forms.MenuItem(StringResources.Global_Insert, insertItem_Click));
			}
			
			private void insertItem_Click(object sender, EventArgs e)
			{
				// SourceControl is the control the menu was opened on. If that is not a TextBox,
				// nothing is pasted.
				var control = SourceControl as System.Windows.Forms.TextBox;
				control?.Paste();
			}
		}
		
		#region private variables
		
		private System.Windows.Forms.Button _showLettersButton;
		private Timer _hidePasswordTimer;
		private Font _normalFont;
		private Font _autoFont;
		private string _promptText;
		private bool _isPasswordMode;
		private bool _isShowLettersButton;
		
		#endregion
		
		#region properties
		
		/// <summary>
		/// Gets or sets a value indicating whether the button to show password characters should be visible. The default value is false.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Indicates whether the button to show password characters should be visible.")]
		public bool ShowLettersButtonVisible
		{
			// This stays false until the setter has created the button.
			get { return _showLettersButton?.Visible ?? false; }
			set
			{
				// The button is created the first time this is set, even when it is set to false.
				// It shows only in password mode as well, see updateLettersButtonImage.
				initializeShowLettersButton();
				_isShowLettersButton = value;
				updateLettersButtonImage();
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the control is in password mode. The default value is false.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Indicates whether the control is in password mode.")]
		public bool IsPasswordMode
		{
			get { return _isPasswordMode; }
			set
			{
				_isPasswordMode = value;
				// Switching the mode re-applies masking, so text that was revealed is masked again
				// on entering password mode.
				MaskInputLetters();
				updateContextMenu();
			}
		}


		/// <summary>
		/// Gets or sets the font for TextBox if it is normal.
		/// </summary>
		public Font NormalFont
		{
			// Created on first read and then kept.
			get { return _normalFont ?? (_normalFont = FontFactory.MakeShortSpaceFont(7.01f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)1)); }
			set { _normalFont = value; }
		}
		
		/// <summary>
		/// Gets or sets the font for TextBox if it is of automatic type.
		/// </summary>
		public Font AutoFont
		{
			get { return _autoFont ?? (_autoFont = FontFactory.MakeShortSpaceFont(7.01f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)1));}
			set { _autoFont = value; }
		}
		
		/// <summary>
		/// Gets or sets the text that indicates the TextBox to be within Automatic state. 
		/// </summary>
		public string PromptText
		{
			get { return _promptText; }
			set
			{
				if (_promptText == value)
					return;
				
				_promptText = value;
				updateTextBox();
			}
		}
		
		#endregion
		
		#region public methods
		
		/// <summary>
		/// Masks lettes that is inputed by user.
		/// </summary>
		public void MaskInputLetters()
		{
			UseSystemPasswordChar = IsPasswordMode;
			updateLettersButtonImage();
		}
		
		#endregion
		
		private void updateContextMenu()
		{
			// The menu is replaced only when the mode and the menu type disagree, so a menu of the
			// right kind is kept.
			if (_isPasswordMode && !(ContextMenu is PasswordContextMenu))
			{
				setContextMenu<PasswordContextMenu>();
				return;
			}
			
			if (!_isPasswordMode && ContextMenu is PasswordContextMenu)
			{
				setContextMenu<System.Windows.Forms.ContextMenu>();
			}
		}
		
		private void setContextMenu<T>() where T : System.Windows.Forms.ContextMenu, new()
		{
			// The previous menu, of whatever type, is disposed before it is replaced.
			ContextMenu?.Dispose();
			ContextMenu = null;
			ContextMenu = new T();
		}
		
		private void updateLettersButtonImage()
		{
			if (_showLettersButton == null)
			{
				return;
			}
			
			// The button is visible only when both password mode and ShowLettersButtonVisible are
			// on.
			_showLettersButton.Visible = _isPasswordMode && _isShowLettersButton;
			if (_showLettersButton.Visible)
			{
				// OpenEye is shown while characters are masked, and CrossedEye while they are
				// shown.
				_showLettersButton.Image = UseSystemPasswordChar ? OemResources.OpenEye : OemResources.CrossedEye;
			}
		}
		
		private void initializeShowLettersButton()
		{
			if (_showLettersButton != null)
				return;

			_showLettersButton = new System.Windows.Forms.Button()
				{
					Cursor = Cursors.Default,
					Size = new Size(25, ClientSize.Height),
					Dock = DockStyle.Right,
					ImageAlign = ContentAlignment.MiddleCenter,
					FlatStyle = FlatStyle.Flat,
					ForeColor = Color.White,
					BackColor = Color.Transparent,
					Name = "_showLettersButton",
					TabStop = false,
					Visible = false
				};
			_showLettersButton.FlatAppearance.BorderSize = 0;
			_showLettersButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
			_showLettersButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
			_showLettersButton.Click += (o, e) => onClickShowLetters();
			updateLettersButtonImage();
			Controls.Add(_showLettersButton);
		}
		
		/// <summary>
		/// Stops the timer and start it if password is shown.
		/// </summary>
		private void startStopTimer()
		{
			// Stopping first means every reveal restarts the full 30-second countdown instead of
			// continuing an earlier one.
			stopTimer();
			if (!UseSystemPasswordChar)
				startTimer();
		}

		private void startTimer()
		{
			if (_hidePasswordTimer == null)
			{
				// The timer is created once, on the first reveal, and reused after that.
				_hidePasswordTimer = new Timer { Interval = HIDE_PASSWORD_AFTER_MILLISECONDS };
				_hidePasswordTimer.Tick += (s, e) => hidePasswordTimer_Tick();
			}
			
			_hidePasswordTimer.Start();
		}

		private void stopTimer()
		{
			_hidePasswordTimer?.Stop();
		}

		private void hidePasswordTimer_Tick()
		{
			// The timer is stopped on its first tick, so it acts as a one-shot.
			stopTimer();
			UseSystemPasswordChar = true;
			updateLettersButtonImage();
		}

		private void updateTextBox()
		{
			// The prompt is written into Text only when the box is empty, a prompt exists and the
			// box has no focus.
			if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(PromptText) && !Focused)
			{
				Text = PromptText;
				// This must follow the assignment. Setting Text re-enters OnTextChanged, and that
				// pass sees non-empty Text and applies the normal style.
				setDefaultStyle();
				return;
			}

			setStyle();
		}

		private void setStyle()
		{
			ForeColor = Color.Black;
			Font = _normalFont;
		}

		private void setDefaultStyle()
		{
			ForeColor = Color.DimGray;
			Font = _autoFont;
		}

		#region event handlers
		
		private void onClickShowLetters()
		{
			// This toggles masking. startStopTimer then leaves the timer running only while
			// characters are shown.
			UseSystemPasswordChar = !UseSystemPasswordChar;
			updateLettersButtonImage();
			startStopTimer();
		}
		
		#endregion
		
		#region overridden methods

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.TextBox"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			_hidePasswordTimer?.Dispose();
			_normalFont?.Dispose();
			_autoFont?.Dispose();
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// Processes a keyboard message.
		/// </summary>
		/// <param name="msg">The command to process.</param>
		/// <param name="keyData">The key to process.</param>
		/// <returns>
		/// true if the keystroke was processed and consumed by the control; otherwise, false to allow further processing.
		/// </returns>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			// In password mode Ctrl+C is swallowed, so masked text cannot be copied with the
			// keyboard.
			if (IsPasswordMode && keyData == COPY_KEYS)
			{
				return true;
			}
			
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.TextChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			// The prompt and style are updated before TextChanged subscribers are notified.
			updateTextBox();
			base.OnTextChanged(e);
		}
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			updateTextBox();
			base.OnLostFocus(e);
		}
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			// Any Text equal to PromptText counts as the prompt and is cleared on focus, whoever
			// entered it.
			if (this.Text == PromptText)
			{
				Text = string.Empty;
				setStyle();
			}

			base.OnGotFocus(e);
		}
		
		#endregion
		
		#region component designer generated code
		
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		
		#endregion
		#region IPasswordTextBox implementation
		
		/// <summary>
		/// The explicit implementation routes the interface's BorderStyle to the TextBox's own
		/// property.
		/// </summary>
		BorderStyle IPasswordTextBox.BorderStyle
		{
			get => BorderStyle;
			set => BorderStyle = value;
		}
		
		#endregion
	}
}
