using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Диалог для выбора файла в целевой директории
	/// </summary>
	public class OBSOLETE_MANAGEMENT_CONSOLE_OpenRemoteFileDialog : Form
	{
		/// <summary>
		/// Признак возможности выбора нескольких файлов
		/// </summary>
		public bool Multiselect
		{
			get
			{
				// Every property delegates to the panel, which holds the selection and view state.
				return _panel.Multiselect;
			}

			set
			{
				_panel.Multiselect = value;
			}
		}

		/// <summary>
		/// Выбранный файл
		/// </summary>
		public string FileName
		{
			get
			{
				return _panel.FileName;
			}

			set
			{
				_panel.FileName = value;
			}
		}

		/// <summary>
		/// Список выбранных файлов при возможности выбора нескольких файлов
		/// </summary>
		public string[] FileNames
		{
			get
			{
				return _panel.FileNames;
			}
		}

		public System.Windows.Forms.View View
		{
			get { return _panel.View; }
			set { _panel.View = value; }
		}

		public bool Editable
		{
			get { return _panel.Editable; }
			set { _panel.Editable = value; }
		}
		public string Filter
		{
			get { return _panel.Filter; }
			set { _panel.Filter = value; }
		}
		public int FilterIndex
		{
			get { return _panel.FilterIndex; }
			set { _panel.FilterIndex = value; }
		}
		
		/// <summary>
		/// Конструктор класса
		/// </summary>
		/// <param name="root">Корневой путь</param>
		public OBSOLETE_MANAGEMENT_CONSOLE_OpenRemoteFileDialog(string root, garvito.ngp.Common.IContainer container)
		{
			// Designer setup runs first. It also subscribes the Shown handler that refreshes the
			// panel.
			InitializeComponent();
			_panel = new OBSOLETE_MANAGEMENT_CONSOLE_RemoteFileBrowserPanel(root, container);
			Controls.Add(_panel);
			_panel.Dock = DockStyle.Fill;
			// The panel's OK is the only place here that sets DialogResult.OK.
			_panel.OkClicked += new EventHandler(_panel_OkClicked);
		}

		private void _panel_OkClicked(object sender, EventArgs e)
		{
			// Setting DialogResult before Close makes ShowDialog return OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void OpenRemoteFileDialog_Shown(object sender, EventArgs e)
		{
			// The listing is refreshed only once the form is shown, not in the constructor.
			_panel.UpdateView();
		}

		protected override void Dispose(bool disposing)
		{
			// Only designer components are disposed here. _panel sits in Controls, and the base
			// Form disposes its child controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		private OBSOLETE_MANAGEMENT_CONSOLE_RemoteFileBrowserPanel _panel;
		
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// OpenRemoteFileDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "OpenRemoteFileDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "OpenRemoteFileDialog";
			this.Shown += new System.EventHandler(this.OpenRemoteFileDialog_Shown);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
