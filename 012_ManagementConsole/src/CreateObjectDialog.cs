using System;
using System.Drawing;
using System.Windows.Forms;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using GuiClient;

namespace ManagementConsole
{
	/// <summary>
	/// Asks for what a new object needs: its id, its startup type and the formats of its short and long
	/// friendly names (shown expanded, edited in a FriendlyNameDialog). It opens at the given screen point.
	/// OK needs an id.
	/// </summary>
	public class CreateObjectDialog : Form
	{
		private readonly FriendlyNameFormatter _formatter;
		private string _friendlyNameShort = string.Empty;
		private string _friendlyNameLong = string.Empty;
		private Label labelID;
		private TextBox textID;
		private Label labelStartupType;
		private ComboBox comboStartupType;
		private Label labelShort;
		private Label labelShortName;
		private Button buttonEditShort;
		private Label labelLong;
		private Label labelLongName;
		private Button buttonEditLong;
		private Button buttonOK;
		private Button buttonCancel;

		public CreateObjectDialog(Point location, FriendlyNameFormatter formatter)
		{
			_formatter = formatter;
			InitializeComponent();
			Location = location;
			comboStartupType.DataSource = StartupTypeItem.CreateStartupTypeArray();
			comboStartupType.DisplayMember = "dm";
			comboStartupType.ValueMember = "vm";
		}

		/// <summary>Идентификатор объекта</summary>
		public string ID
		{
			get { return textID.Text; }
		}

		/// <summary>Тип запуска объекта</summary>
		public StartupType StartupType
		{
			get { return ((StartupTypeItem)comboStartupType.SelectedItem).vm; }
		}

		/// <summary>Формат короткого имени</summary>
		public string FriendlyNameShort
		{
			get { return _friendlyNameShort; }
			set
			{
				_friendlyNameShort = value;
				UpdateNames();
			}
		}

		/// <summary>Формат длинного имени</summary>
		public string FriendlyNameLong
		{
			get { return _friendlyNameLong; }
			set
			{
				_friendlyNameLong = value;
				UpdateNames();
			}
		}

		/// <summary>Shows the names the formats give for the id typed so far.</summary>
		private void UpdateNames()
		{
			_formatter.ObjectId = textID.Text;
			_formatter.ShortFriendlyName = _formatter.Format(_friendlyNameShort);
			labelShortName.Text = _formatter.ShortFriendlyName;
			labelLongName.Text = _formatter.Format(_friendlyNameLong);
		}

		private void textID_TextChanged(object sender, EventArgs e)
		{
			buttonOK.Enabled = textID.Text.Length > 0;
			UpdateNames();
		}

		private void buttonEditShort_Click(object sender, EventArgs e)
		{
			FriendlyNameDialog form = new FriendlyNameDialog(_friendlyNameShort, _formatter);
			form.DefaultFormat = _formatter.GetDefault(true);
			if (form.ShowDialog(this) == DialogResult.OK)
				FriendlyNameShort = form.Format;
			UpdateNames();
		}

		private void buttonEditLong_Click(object sender, EventArgs e)
		{
			FriendlyNameDialog form = new FriendlyNameDialog(_friendlyNameLong, _formatter);
			form.DefaultFormat = _formatter.GetDefault(false);
			if (form.ShowDialog(this) == DialogResult.OK)
				FriendlyNameLong = form.Format;
			UpdateNames();
		}

		private void InitializeComponent()
		{
			this.labelID = new Label();
			this.textID = new TextBox();
			this.labelStartupType = new Label();
			this.comboStartupType = new ComboBox();
			this.labelShort = new Label();
			this.labelShortName = new Label();
			this.buttonEditShort = new Button();
			this.labelLong = new Label();
			this.labelLongName = new Label();
			this.buttonEditLong = new Button();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// labelID
			// 
			this.labelID.AutoSize = true;
			this.labelID.Location = new System.Drawing.Point(12, 15);
			this.labelID.Name = "labelID";
			this.labelID.Text = "ID:";
			// 
			// textID
			// 
			this.textID.Location = new System.Drawing.Point(100, 12);
			this.textID.Name = "textID";
			this.textID.Size = new System.Drawing.Size(272, 20);
			this.textID.TabIndex = 0;
			this.textID.TextChanged += new EventHandler(this.textID_TextChanged);
			// 
			// labelStartupType
			// 
			this.labelStartupType.AutoSize = true;
			this.labelStartupType.Location = new System.Drawing.Point(12, 42);
			this.labelStartupType.Name = "labelStartupType";
			this.labelStartupType.Text = "Startup type:";
			// 
			// comboStartupType
			// 
			this.comboStartupType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboStartupType.Location = new System.Drawing.Point(100, 39);
			this.comboStartupType.Name = "comboStartupType";
			this.comboStartupType.Size = new System.Drawing.Size(150, 21);
			this.comboStartupType.TabIndex = 1;
			// 
			// labelShort
			// 
			this.labelShort.AutoSize = true;
			this.labelShort.Location = new System.Drawing.Point(12, 71);
			this.labelShort.Name = "labelShort";
			this.labelShort.Text = "Short name:";
			// 
			// labelShortName
			// 
			this.labelShortName.AutoEllipsis = true;
			this.labelShortName.Location = new System.Drawing.Point(100, 71);
			this.labelShortName.Name = "labelShortName";
			this.labelShortName.Size = new System.Drawing.Size(236, 20);
			// 
			// buttonEditShort
			// 
			this.buttonEditShort.Location = new System.Drawing.Point(342, 66);
			this.buttonEditShort.Name = "buttonEditShort";
			this.buttonEditShort.Size = new System.Drawing.Size(30, 23);
			this.buttonEditShort.TabIndex = 2;
			this.buttonEditShort.Text = "...";
			this.buttonEditShort.Click += new EventHandler(this.buttonEditShort_Click);
			// 
			// labelLong
			// 
			this.labelLong.AutoSize = true;
			this.labelLong.Location = new System.Drawing.Point(12, 100);
			this.labelLong.Name = "labelLong";
			this.labelLong.Text = "Long name:";
			// 
			// labelLongName
			// 
			this.labelLongName.AutoEllipsis = true;
			this.labelLongName.Location = new System.Drawing.Point(100, 100);
			this.labelLongName.Name = "labelLongName";
			this.labelLongName.Size = new System.Drawing.Size(236, 20);
			// 
			// buttonEditLong
			// 
			this.buttonEditLong.Location = new System.Drawing.Point(342, 95);
			this.buttonEditLong.Name = "buttonEditLong";
			this.buttonEditLong.Size = new System.Drawing.Size(30, 23);
			this.buttonEditLong.TabIndex = 3;
			this.buttonEditLong.Text = "...";
			this.buttonEditLong.Click += new EventHandler(this.buttonEditLong_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new System.Drawing.Point(216, 132);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(297, 132);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// CreateObjectDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(384, 167);
			this.Controls.Add(this.labelID);
			this.Controls.Add(this.textID);
			this.Controls.Add(this.labelStartupType);
			this.Controls.Add(this.comboStartupType);
			this.Controls.Add(this.labelShort);
			this.Controls.Add(this.labelShortName);
			this.Controls.Add(this.buttonEditShort);
			this.Controls.Add(this.labelLong);
			this.Controls.Add(this.labelLongName);
			this.Controls.Add(this.buttonEditLong);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateObjectDialog";
			this.StartPosition = FormStartPosition.Manual;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
