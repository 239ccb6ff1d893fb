using System;
using System.Windows.Forms;
using garvito.ngp.Common;

namespace GuiClient
{
	/// <summary>
	/// Edits the format of a friendly name (see FriendlyNameFormatter) and shows the name it gives.
	/// "Default" puts back DefaultFormat.
	/// </summary>
	public class FriendlyNameDialog : Form
	{
		private readonly FriendlyNameFormatter _formatter;
		private TextBox textFormat;
		private Label labelPreview;
		private Button buttonDefault;
		private Button buttonOK;
		private Button buttonCancel;

		public FriendlyNameDialog(string format, FriendlyNameFormatter formatter)
		{
			_formatter = formatter;
			InitializeComponent();
			textFormat.Text = format;
		}

		/// <summary>Формат, который ставит кнопка "Default"</summary>
		public string DefaultFormat { get; set; }

		/// <summary>Формат имени</summary>
		public string Format
		{
			get { return textFormat.Text; }
		}

		private void textFormat_TextChanged(object sender, EventArgs e)
		{
			labelPreview.Text = _formatter.Format(textFormat.Text);
		}

		private void buttonDefault_Click(object sender, EventArgs e)
		{
			textFormat.Text = DefaultFormat ?? string.Empty;
		}

		private void InitializeComponent()
		{
			this.textFormat = new TextBox();
			this.labelPreview = new Label();
			this.buttonDefault = new Button();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// textFormat
			// 
			this.textFormat.Location = new System.Drawing.Point(12, 12);
			this.textFormat.Name = "textFormat";
			this.textFormat.Size = new System.Drawing.Size(360, 20);
			this.textFormat.TabIndex = 0;
			this.textFormat.TextChanged += new EventHandler(this.textFormat_TextChanged);
			// 
			// labelPreview
			// 
			this.labelPreview.AutoEllipsis = true;
			this.labelPreview.Location = new System.Drawing.Point(12, 40);
			this.labelPreview.Name = "labelPreview";
			this.labelPreview.Size = new System.Drawing.Size(360, 20);
			this.labelPreview.TabIndex = 1;
			// 
			// buttonDefault
			// 
			this.buttonDefault.Location = new System.Drawing.Point(12, 70);
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.Size = new System.Drawing.Size(75, 23);
			this.buttonDefault.TabIndex = 2;
			this.buttonDefault.Text = "Default";
			this.buttonDefault.Click += new EventHandler(this.buttonDefault_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(216, 70);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(297, 70);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// FriendlyNameDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(384, 105);
			this.Controls.Add(this.textFormat);
			this.Controls.Add(this.labelPreview);
			this.Controls.Add(this.buttonDefault);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FriendlyNameDialog";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Friendly name";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
