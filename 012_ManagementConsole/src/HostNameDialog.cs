using System;
using System.Windows.Forms;

namespace ManagementConsole
{
	/// <summary>
	/// Asks for the name of a host to add to the domain.
	/// </summary>
	public class HostNameDialog : Form
	{
		private Label labelName;
		private TextBox textName;
		private Button buttonOK;
		private Button buttonCancel;

		public HostNameDialog()
		{
			InitializeComponent();
		}

		/// <summary>Имя хоста</summary>
		public string HostName
		{
			get { return textName.Text; }
		}

		private void InitializeComponent()
		{
			this.labelName = new Label();
			this.textName = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(12, 15);
			this.labelName.Name = "labelName";
			this.labelName.Text = "Host name:";
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(80, 12);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(192, 20);
			this.textName.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(116, 44);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(197, 44);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// HostNameDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(284, 79);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HostNameDialog";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Add host";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
