using omg.org.CosTrading;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ConfiguratorInterface
{
    /// <summary>
    /// Диалог для открытия файлов на других хостах через HostAgent.
    /// </summary>
    public class OpenRemoteFileDialog : Form
    {
        private RemoteFileBrowserPanel _panel;
        private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Инициализирует диалоговое окно.
		/// </summary>
		/// <param name="root">Корневой каталог для просмотра.</param>
		/// <param name="container">Контейнер для доступа к удаленным службам.</param>
		public OpenRemoteFileDialog(string root, garvito.ngp.Application.IContainer container)
		{
            InitializeComponent();

            // Created after InitializeComponent so the form's size and scaling are already set
            // when the panel docks.
            _panel = new RemoteFileBrowserPanel(root, container);
			this.Controls.Add(_panel);
            _panel.Dock = DockStyle.Fill;
            // OK closes the dialog with DialogResult.OK; closing any other way leaves the default
            // result.
            _panel.OkClicked += new EventHandler(_panel_OkClicked);
		}

        private void _panel_OkClicked(object sender, EventArgs e)
        {
            // Set before Close so ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
		
		/// <summary>
		/// Признак возможности выбрать одновременно несколько файлов.
		/// </summary>
		public bool Multiselect
		{
			// All file-selection properties pass straight through to the panel, which holds the
			// state.
			get { return _panel.Multiselect; }
			set { _panel.Multiselect = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает полное имя выбираемого файла.
		/// </summary>
		public string FileName
		{
			get { return _panel.FileName; }
			set { _panel.FileName = value; }
		}

		/// <summary>
		/// Возвращает полные имена файлов, которые выбрал пользователь.
		/// </summary>
		public string[] FileNames
		{
			get { return _panel.FileNames; }
		}

		/// <summary>
		/// Возвращает или устанавливает вид списка файлов.
		/// </summary>
		public View View
		{
			get { return _panel.View; }
			set { _panel.View = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает возможность выбора произвольного имени файла.
		/// </summary>
		public bool Editable
		{
			get { return _panel.Editable; }
			set { _panel.Editable = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает фильтр имен файлов.
		/// </summary>
		public string Filter
		{
			get { return _panel.Filter; }
			set { _panel.Filter = value; }
		}

		/// <summary>
		/// Возвращает или устанавливает индекс выбранного фильтра.
		/// </summary>
		public int FilterIndex
		{
			get { return _panel.FilterIndex; }
			set { _panel.FilterIndex = value; }
		}

        private void OpenRemoteFileDialog_Shown(object sender, EventArgs e)
        {
            // The remote listing is loaded only when the form is first shown, not during
            // construction, so properties set before ShowDialog take effect first.
            _panel.UpdateView();
        }

        /// <summary>
        /// Освобождает используемые ресурсы.
        /// </summary>
        /// <param name="disposing">Признак освобождения управляемых ресурсов.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so this branch disposes nothing; the panel is
            // disposed as a child control by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MinimumSize equals the initial client size, so the dialog can grow but not shrink below
        /// 400×300.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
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
	}
}
