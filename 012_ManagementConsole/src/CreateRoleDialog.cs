using System;
using System.Drawing;
using System.Windows.Forms;

namespace ManagementConsole
{
	/// <summary>
	/// Asks for the name of a new role; it opens at the given screen point. OK needs a name.
	/// </summary>
	public class CreateRoleDialog : Form
	{
		private Label labelName;
		private TextBox textName;
		private Button buttonOK;
		private Button buttonCancel;

		public CreateRoleDialog(Point location)
		{
			InitializeComponent();
			Location = location;
		}

		/// <summary>Имя роли</summary>
		public string RoleName
		{
			get { return textName.Text; }
		}

		private void textName_TextChanged(object sender, EventArgs e)
		{
			buttonOK.Enabled = textName.Text.Length > 0;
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
			this.labelName.Text = "Role name:";
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(80, 12);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(192, 20);
			this.textName.TabIndex = 0;
			this.textName.TextChanged += new EventHandler(this.textName_TextChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Enabled = false;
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
			// CreateRoleDialog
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
			this.Name = "CreateRoleDialog";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Create role";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
