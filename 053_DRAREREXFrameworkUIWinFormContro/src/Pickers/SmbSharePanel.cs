/*
 * Panel where the user enters a network path, login and password, then asks to connect. The panel
 * does no connecting itself: the button raises Connect, or Cancel while IsProgress is set, and the
 * owner must handle the work and toggle IsProgress. The path is normalised to backslashes before
 * Connect is raised. The button stays disabled while the path is empty, and Enter in any text box
 * acts as a click.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
	public class SmbSharePanel : UserControl
	{
		#region Constructors

		public SmbSharePanel()
		{
			InitializeComponent();
			_layoutPanel.BackColor = System.Drawing.Color.Transparent;
			_buttonConnect.Text = StringResources.ConnectionForm_ButtonConnectText;
			_textBoxPath.MakeEnterInvite(StringResources.NewSmbSettingsPanel_NetworkPath);
			_textBoxUser.MakeEnterInvite(StringResources.NewSmbSettingsPanel_Login);
			_textBoxPassword.MakeEnterInvite(StringResources.NewSmbSettingsPanel_Password);

			// Prefills the login with the current Windows account; if that lookup fails, the field
			// is left empty.
			try
			{
				var identity = WindowsIdentity.GetCurrent();
				User = identity.Name;
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region UI

		private bool _isProgress;

		/// <summary>
		/// Путь подключения
		/// </summary>
		public string Path
		{
			// Each getter passes the same resource string that the constructor gave to
			// MakeEnterInvite for that box.
			get { return _textBoxPath.TextNoInvite(StringResources.NewSmbSettingsPanel_NetworkPath); }
			set { _textBoxPath.Text = value; }
		}

		/// <summary>
		/// Логин
		/// </summary>
		public string User
		{
			get { return _textBoxUser.TextNoInvite(StringResources.NewSmbSettingsPanel_Login); }
			set { _textBoxUser.Text = value; }
		}

		/// <summary>
		/// Пароль
		/// </summary>
		public string Password
		{
			get { return _textBoxPassword.TextNoInvite(StringResources.NewSmbSettingsPanel_Password); }
			set { _textBoxPassword.Text = value; }
		}

		/// <summary>
		/// Событие, длолжно быть обработано в конкретной реализации при нажатии на кнопку "Подключить"
		/// </summary>
		public event EventHandler Connect;

		/// <summary>
		/// Событие при нажатии кнопки отмены
		/// </summary>
		public event EventHandler Cancel;

		/// <summary>
		/// задать - установить состояние выполнения длительной операции - посылается запрос подключения, и соответственно - получения ответа
		/// </summary>
		public bool IsProgress
		{
			// Write-only. In progress, the button shows the cancel text, the three text boxes are
			// disabled and the marquee bar is shown. Setting the same value again does nothing.
			set
			{
				if (_isProgress == value)
				{
					return;
				}
				
				_isProgress = value;
				_buttonConnect.Text = value ? StringResources.Global_Cancel : StringResources.ConnectionForm_ButtonConnectText;
				new[] { _textBoxPath, _textBoxUser, _textBoxPassword }.ForEach(o => o.Enabled = !value);
				_progressBar.Visible = value;
			}
		}

		#endregion

		// при клике на подключение
		private void btnAdd_Click(object sender, EventArgs e)
		{
			// While a connection is in progress the same button cancels instead of connecting.
			if (_isProgress)
			{
				Cancel.Call(this);
				return;
			}

			// For example "//server/share/" becomes "\\server\share" before Connect is raised.
			Path = Path.Replace("/", "\\").TrimEnd('\\');
			Connect.Call(this);
		}
		
		private void textBoxPath_TextChanged(object sender, EventArgs e)
		{
			// Keeps the button disabled, as the designer first sets it, until a path is entered.
			_buttonConnect.Enabled = !string.IsNullOrEmpty(Path);
		}

		private void textBoxPath_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Path, login and password boxes all use this handler. Handled stops the text box from
			// taking the Enter key, then the button click runs.
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				_buttonConnect.PerformClick();
			}
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox _textBoxPath;
		private System.Windows.Forms.Button _buttonConnect;
		private System.Windows.Forms.TextBox _textBoxDomain;
		private System.Windows.Forms.TextBox _textBoxUser;
		private System.Windows.Forms.TextBox _textBoxPassword;
		private System.Windows.Forms.TableLayoutPanel _layoutPanel;
		private ProgressBar _progressBar;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit Dispose, not during finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._textBoxPath = new System.Windows.Forms.TextBox();
			this._buttonConnect = new System.Windows.Forms.Button();
			this._textBoxUser = new System.Windows.Forms.TextBox();
			this._textBoxPassword = new System.Windows.Forms.TextBox();
			this._layoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._progressBar = new System.Windows.Forms.ProgressBar();
			this._layoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _textBoxPath
			// 
			this._textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._textBoxPath.Name = "_textBoxPath";
			this._textBoxPath.Size = new System.Drawing.Size(230, 20);
			this._textBoxPath.TabIndex = 0;
			this._textBoxPath.TextChanged += new System.EventHandler(this.textBoxPath_TextChanged);
			this._textBoxPath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPath_KeyPress);
			// 
			// _buttonConnect
			// 
			this._buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._buttonConnect.Enabled = false;
			this._buttonConnect.Name = "_buttonConnect";
			this._buttonConnect.Size = new System.Drawing.Size(230, 31);
			this._buttonConnect.TabIndex = 3;
			this._buttonConnect.Text = "[Добавить хранилище]";
			this._buttonConnect.UseVisualStyleBackColor = true;
			this._buttonConnect.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// _textBoxUser
			// 
			this._textBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._textBoxUser.Name = "_textBoxUser";
			this._textBoxUser.Size = new System.Drawing.Size(230, 20);
			this._textBoxUser.TabIndex = 1;
			this._textBoxUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPath_KeyPress);
			// 
			// _textBoxPassword
			// 
			this._textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._textBoxPassword.Name = "_textBoxPassword";
			this._textBoxPassword.PasswordChar = '*';
			this._textBoxPassword.Size = new System.Drawing.Size(230, 20);
			this._textBoxPassword.TabIndex = 2;
			this._textBoxPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPath_KeyPress);
			// 
			// _layoutPanel
			// 
			this._layoutPanel.ColumnCount = 1;
			this._layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanel.Controls.Add(this._textBoxPath, 0, 1);
			this._layoutPanel.Controls.Add(this._textBoxUser, 0, 3);
			this._layoutPanel.Controls.Add(this._textBoxPassword, 0, 5);
			this._layoutPanel.Controls.Add(this._progressBar, 0, 6);
			this._layoutPanel.Controls.Add(this._buttonConnect, 0, 7);
			this._layoutPanel.Location = new System.Drawing.Point(21, 24);
			this._layoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._layoutPanel.Name = "_layoutPanel";
			this._layoutPanel.RowCount = 8;
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._layoutPanel.AutoSize = true;
			this._layoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._layoutPanel.Dock = DockStyle.Top;
			// 
			// _progressBar
			// 
			this._progressBar.Dock = DockStyle.Fill;
			this._progressBar.MarqueeAnimationSpeed = 15;
			this._progressBar.Name = "_progressBar";
			this._progressBar.Size = new System.Drawing.Size(215, 10);
			this._progressBar.Style = ProgressBarStyle.Marquee;
			this._progressBar.Visible = false;
			// 
			// SmbSharePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this._layoutPanel);
			this.DoubleBuffered = true;
			this.Name = "SmbSharePanel";
			this.Size = new System.Drawing.Size(255, 150);
			this._layoutPanel.ResumeLayout(false);
			this._layoutPanel.PerformLayout();
			Margin = Padding.Empty;
			Padding = Padding.Empty;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
