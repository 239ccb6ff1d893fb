/*
 * Lets the user type, generate or copy a 32-byte key written as 64 hex digits, and apply it. The
 * constructor first builds the controls, then sets localized texts and fonts, then sets the button
 * states. Every text change repeats that button check, so Apply stays enabled only while the text
 * is exactly 64 hex digits. Generate fills the box from a cryptographic random source, which
 * raises the same check. Apply and Cancel carry OK and Cancel DialogResult values, and the caller
 * reads the entered value through Key.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class ArchiveEncryptionKeyDialog : Form, IArchiveEncryptionKeyDialog
	{
		private const int ENCRYPTION_KEY_LENGTH_BYTE = 32;
		/// <summary>
		/// The doubled braces survive string.Format as single ones, giving ^([0-9A-Fa-f]{64})$:
		/// exactly 64 hex digits in either case and nothing else, so 63 digits or a trailing space
		/// fails.
		/// </summary>
		private readonly System.Text.RegularExpressions.Regex _keyRegex = new System.Text.RegularExpressions.Regex(string.Format("^([0-9A-Fa-f]{{{0}}})$", ENCRYPTION_KEY_LENGTH_BYTE * 2));

		/// <summary>
		/// Both fonts are owned and disposed by this form; on Unix they are never created and stay
		/// null.
		/// </summary>
		private Font _baseFont;
		private Font _btnAndLabelFont;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Label _warningLabel;
		private System.Windows.Forms.Label _keyLabel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.TextBox _keyTextBox;
		private System.Windows.Forms.Button _generateButton;
		private System.Windows.Forms.Button _copyButton;
		private System.Windows.Forms.ToolTip _toolTip;

		public ArchiveEncryptionKeyDialog()
		{
			InitializeComponent();
			setupControls();
			// Must run after setupControls; with the box still empty it leaves Copy and Apply
			// disabled.
			activateControls();
		}

		private void setupControls()
		{
			this.Text = StringResources.ArchiveEncryptionKeyDialog_Caption;
			_okButton.Text = StringResources.Global_Apply;
			_cancelButton.Text = StringResources.Global_Cancel;
			_generateButton.Text = StringResources.Global_Generate;
			_copyButton.Text = StringResources.Global_Copy;
			_keyLabel.Text = StringResources.ArchiveEncryptionKeyDialog_AddKeyText + ":";
			_warningLabel.Text = StringResources.ArchiveEncryptionKeyDialog_KeepKeyWarning;
			_toolTip.SetToolTip(_keyTextBox, StringResources.ArchiveEncryptionKeyDialog_Key_TipTextFormat(ENCRYPTION_KEY_LENGTH_BYTE));
			// Typing stops at 64 characters, so the regex only has to reject text that is too
			// short or not hex.
			_keyTextBox.MaxLength = ENCRYPTION_KEY_LENGTH_BYTE * 2;

			// Widths are measured after the localized texts are set above, so these lines must
			// stay after them.
			_generateButton.Width = ButtonHelper.MeasureText(_generateButton);
			_copyButton.Width = ButtonHelper.MeasureText(_copyButton);
			ApplyProjectStandardFont();
		}

		private void ApplyProjectStandardFont()
		{
			// Returning here leaves the default fonts in place and the font fields null, which
			// Dispose allows for with ?.
			if (PortabilityUtils.IsRunUnderUnix)
			{
				return;
			}
			string fontName = GlobalizationUtils.IsKorean() ? "Malgun Gothic" : "Verdana";

			_baseFont = new Font(fontName, 8f, FontStyle.Regular);
			_btnAndLabelFont = new Font(fontName, 10, FontStyle.Regular);
			base.Font = _baseFont;
			_cancelButton.Font = _btnAndLabelFont;
			_okButton.Font = _btnAndLabelFont;
			_keyLabel.Font = _btnAndLabelFont;
		}

		#region IArchiveEncryptionKeyDialog

		[Category("Behavior")]
		[Description("Gets or sets a value indicating whether the Generate button is displayed")]
		public bool ShowGenerateButton
		{
			get
			{
				return _generateButton.Visible;
			}
			set
			{
				_generateButton.Visible = value;
			}
		}

		[Category("Behavior")]
		[Description("Gets or sets a value indicating whether the Copy button is displayed")]
		public bool ShowCopyButton
		{
			get
			{
				return _copyButton.Visible;
			}
			set
			{
				_copyButton.Visible = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Key
		{
			get
			{
				return _keyTextBox.Text;
			}
			set
			{
				_keyTextBox.Text = value;
			}
		}

		[Category("Appearance")]
		[Description("The title for the encryption key input control.")]
		public string TextLabel
		{
			get
			{
				return _keyLabel.Text;
			}

			set
			{
				_keyLabel.Text = value;
			}
		}
		#endregion

		/// <summary>
		/// Enables/disable the controls depend on the key TextBox
		/// </summary>
		private void activateControls()
		{
			// Copy needs only non-blank text, while Apply also needs the full hex match.
			_copyButton.Enabled = !string.IsNullOrWhiteSpace(_keyTextBox.Text);
			_okButton.Enabled = !string.IsNullOrWhiteSpace(_keyTextBox.Text) && _keyRegex.IsMatch(_keyTextBox.Text);
		}

		#region Event Handlers

		private void generateButton_Click(object sender, EventArgs e)
		{
			// Thirty-two random bytes become 64 hex digits, matching the pattern and the
			// MaxLength.
			var key = new byte[ENCRYPTION_KEY_LENGTH_BYTE];

			using (var rngCsp = new RNGCryptoServiceProvider())
			{
				rngCsp.GetBytes(key);
				// BitConverter gives uppercase pairs such as "0A-FF-..."; removing the dashes
				// leaves 64 digits. Setting Text raises TextChanged, which enables Apply and Copy.
				_keyTextBox.Text = BitConverter.ToString(key).Replace("-", string.Empty);
			}
		}

		private void copyButton_Click(object sender, EventArgs e)
		{
			// The button is enabled only for non-blank text, so an empty string is not sent here.
			Clipboard.SetText(_keyTextBox.Text);
		}

		private void keyTextBox_TextChanged(object sender, EventArgs e)
		{
			activateControls();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The container holds the tooltip; the two fonts are created outside it and must
				// be released on their own.
				components?.Dispose();
				_baseFont?.Dispose();
				_btnAndLabelFont?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Даний метод необхідний для іціалізації компонентів у вікні. Не змінюйте його.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();

			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this._keyLabel = new System.Windows.Forms.Label();
			this._warningLabel = new System.Windows.Forms.Label();
			this._keyTextBox = new System.Windows.Forms.TextBox();
			this._generateButton = new System.Windows.Forms.Button();
			this._copyButton = new System.Windows.Forms.Button();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);

			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();

			//
			// tableLayoutPanel1
			//
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tableLayoutPanel1.Controls.Add(this._cancelButton, 1, 1);
			tableLayoutPanel1.Controls.Add(this._okButton, 0, 1);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(15, 15);
			tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 2;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.Size = new System.Drawing.Size(786, 195);
			tableLayoutPanel1.TabIndex = 0;
			//
			// _cancelButton
			//
			this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(423, 155);
			this._cancelButton.Margin = new System.Windows.Forms.Padding(30, 10, 4, 4);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(168, 36);
			this._cancelButton.TabIndex = 4;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			//
			// _okButton
			//
			this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(195, 155);
			this._okButton.Margin = new System.Windows.Forms.Padding(4, 10, 30, 4);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(168, 36);
			this._okButton.TabIndex = 3;
			this._okButton.Text = "OK";
			this._okButton.UseVisualStyleBackColor = true;
			//
			// tableLayoutPanel2
			//
			tableLayoutPanel2.ColumnCount = 3;
			tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel2.Controls.Add(this._keyLabel, 0, 0);
			tableLayoutPanel2.Controls.Add(this._warningLabel, 0, 2);
			tableLayoutPanel2.Controls.Add(this._keyTextBox, 0, 1);
			tableLayoutPanel2.Controls.Add(this._generateButton, 1, 1);
			tableLayoutPanel2.Controls.Add(this._copyButton, 2, 1);
			tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 3;
			tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel2.Size = new System.Drawing.Size(786, 145);
			tableLayoutPanel2.TabIndex = 6;
			//
			// _keyLabel
			//
			this._keyLabel.AutoSize = true;
			this._keyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._keyLabel.Location = new System.Drawing.Point(5, 5);
			this._keyLabel.Margin = new System.Windows.Forms.Padding(5);
			this._keyLabel.Name = "_keyLabel";
			this._keyLabel.Size = new System.Drawing.Size(586, 20);
			this._keyLabel.TabIndex = 5;
			this._keyLabel.Text = "Encryption key:";
			//
			// _warningLabel
			//
			this._warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._warningLabel.Location = new System.Drawing.Point(5, 70);
			this._warningLabel.Margin = new System.Windows.Forms.Padding(5);
			this._warningLabel.Name = "_warningLabel";
			this._warningLabel.Size = new System.Drawing.Size(586, 72);
			this._warningLabel.TabIndex = 5;
			this._warningLabel.Text = "Warning.\nIt is extremely important to save the generated encryption key in a safe place to be able to decrypt the archive in case the system configuration is lost.";
			//
			// _keyTextBox
			//
			this._keyTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._keyTextBox.Location = new System.Drawing.Point(5, 35);
			this._keyTextBox.Margin = new System.Windows.Forms.Padding(5);
			this._keyTextBox.Name = "_keyTextBox";
			this._keyTextBox.Size = new System.Drawing.Size(586, 22);
			this._keyTextBox.TabIndex = 6;
			this._keyTextBox.TextChanged += new System.EventHandler(this.keyTextBox_TextChanged);
			//
			// _generateButton
			//
			this._generateButton.Location = new System.Drawing.Point(601, 35);
			this._generateButton.Margin = new System.Windows.Forms.Padding(5);
			this._generateButton.Name = "_generateButton";
			this._generateButton.Size = new System.Drawing.Size(85, 25);
			this._generateButton.TabIndex = 7;
			this._generateButton.Text = "Generate";
			this._generateButton.UseVisualStyleBackColor = true;
			this._generateButton.Click += new System.EventHandler(this.generateButton_Click);
			//
			// _copyButton
			//
			this._copyButton.Location = new System.Drawing.Point(696, 35);
			this._copyButton.Margin = new System.Windows.Forms.Padding(5);
			this._copyButton.Name = "_copyButton";
			this._copyButton.Size = new System.Drawing.Size(85, 25);
			this._copyButton.TabIndex = 8;
			this._copyButton.Text = "Copy";
			this._copyButton.UseVisualStyleBackColor = true;
			this._copyButton.Click += new System.EventHandler(this.copyButton_Click);
			//
			// ArchiveEncryptionKeyDialog
			//
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(816, 225);
			this.Controls.Add(tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArchiveEncryptionKeyDialog";
			this.Padding = new System.Windows.Forms.Padding(15);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set encryption key";

			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
