/*
 * Collects the backup folder, the hosts to back up and whether to include the license, and exposes
 * them through Path, Servers and License. The constructor fills a checked host list and restores
 * the last folder from the configuration storage. When there are hosts, the list starts with a
 * select-all entry. After that, every change to the folder box is written back and saved at once,
 * whether it is typed or chosen in the browse dialog.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.BackupTool.Pages
{
	public class BackupPage : BasePage
	{
		private IConfigurationStorage	_configStorage;

		private IContainer		components;
		private TextBox			_textFolder;
		private Button			_buttonBrowse;
		private CheckedListBox	_listServers;
		private HeaderLabel3D	_labelFolder;
		private HeaderLabel3D	_labelServers;
		private FlowLayoutPanel	_backupListPanel;
		private CheckBox		_checkBoxLicense;

		public BackupPage(IList<String> hostNames) : base()
		{
			InitializeComponent();

			Header = StringResources.BackupTool_Backup_PageDescription;
			_labelFolder .Text	= StringResources.BackupTool_Backup_ChooseFolder;
			_labelServers.Text	= StringResources.BackupTool_Backup_ChooseServers;
			_buttonBrowse.Text	= StringResources.LicenseTool_LicenseKeyLoadPage_browseButton;
			_checkBoxLicense.Text = StringResources.BackupTool_BackupLicense;

			// The select-all entry sits at index 0 only when hosts exist. Servers filters it out
			// again by comparing the item text with Global_SelectAll.
			if (hostNames.Any())
				_listServers.Items.Add(StringResources.Global_SelectAll);

			_listServers.Items.AddRange(hostNames.ToArray());

			_configStorage	= ServiceLocator.GetInstance<IConfigurationStorage>();

			// The handler is attached before Text is assigned. So loading a stored path that
			// differs from the box's current text already runs it and saves that same path back to
			// storage.
			_textFolder.TextChanged	+= textFolder_TextChanged;
			_textFolder.Text		= _configStorage.EntryPathToDirectoryOfBackupTool;

			_listServers.ItemCheck	+= listServers_ItemCheck;
		}

		public void ApplyStyle(BackupWizardViewStyle style)
		{
			_labelFolder.ForeColor	= _labelServers.ForeColor = _checkBoxLicense.ForeColor = style.ForeColor;
		}

		public String	Path	{ get { return _textFolder.Text; } }
		public Boolean	License { get { return _checkBoxLicense.Checked; } }

		public IEnumerable<String> Servers
		{
			get
			{
				for (Int32 i = 0; i < _listServers.Items.Count; ++i)
				{
					// This is evaluated lazily: the check states are read when the sequence is
					// enumerated, not when the property getter is called.
					if (_listServers.GetItemChecked(i) && _listServers.Items[i] as String != StringResources.Global_SelectAll)
						yield return _listServers.Items[i] as String;
				}
			}
		}

		private void textFolder_TextChanged(Object sender, EventArgs e)
		{
			_configStorage.EntryPathToDirectoryOfBackupTool = _textFolder.Text;
			_configStorage.Save();
		}

		private void buttonBrowse_Click(Object sender, EventArgs e)
		{
			// SelectedPath starts at the current folder. If the dialog is cancelled, the text box
			// is left unchanged.
			FolderBrowserDialog dialog = new FolderBrowserDialog() { SelectedPath = _textFolder.Text };

			if (dialog.ShowDialog() == DialogResult.OK)
				_textFolder.Text = dialog.SelectedPath;
		}

		private void listServers_ItemCheck(Object sender, ItemCheckEventArgs e)
		{
			ListServerItemCheck(e, _listServers);
		}

		protected override void Dispose(Boolean disposing)
		{
			// The components container holds only the two header labels, which are created with
			// it. The other controls are children of the page and are disposed by the base
			// Dispose.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components			= new Container();
			_labelFolder		= new HeaderLabel3D(components);
			_textFolder			= new TextBox();
			_buttonBrowse		= new Button();
			_labelServers		= new HeaderLabel3D(components);
			_listServers		= new CheckedListBox();
			_backupListPanel	= new FlowLayoutPanel();
			_checkBoxLicense	= new CheckBox();
			_backupListPanel.SuspendLayout();

			_labelFolder.AutoSize		= true;
			_labelFolder.ColorFrom		= SystemColors.Control;
			_labelFolder.ColorTo		= SystemColors.ControlDark;
			_labelFolder.Gradient		= LinearGradientMode.Horizontal;
			_labelFolder.Location		= new Point(13, 9);
			_labelFolder.ManualColoring	= false;
			_labelFolder.Name			= "_labelFolder";
			_labelFolder.Size			= new Size(72, 13);
			_labelFolder.TabIndex		= 0;
			_labelFolder.Text			= "Choose folder";

			_textFolder.Location	= new Point(14, 26);
			_textFolder.Name		= "_textFolder";
			_textFolder.Size		= new Size(486, 20);
			_textFolder.TabIndex	= 1;

			_buttonBrowse.Location					= new Point(506, 24);
			_buttonBrowse.Name						= "_buttonBrowse";
			_buttonBrowse.Size						= new Size(90, 23);
			_buttonBrowse.TabIndex					= 2;
			_buttonBrowse.Text						= "Browse...";
			_buttonBrowse.UseVisualStyleBackColor	= true;
			_buttonBrowse.Click						+= buttonBrowse_Click;

			_labelServers.AutoSize			= true;
			_labelServers.ColorFrom			= SystemColors.Control;
			_labelServers.ColorTo			= SystemColors.ControlDark;
			_labelServers.Gradient			= LinearGradientMode.Horizontal;
			_labelServers.Location			= new Point(14, 59);
			_labelServers.ManualColoring	= false;
			_labelServers.Name				= "_labelServers";
			_labelServers.Size				= new Size(72, 13);
			_labelServers.TabIndex			= 3;
			_labelServers.Text				= "Choose folder";

			_listServers.CheckOnClick		= true;
			_listServers.FormattingEnabled	= true;
			_listServers.Location			= new Point(14, 75);
			_listServers.Name				= "_listServers";
			_listServers.Size				= new Size(582, 109);
			_listServers.TabIndex			= 4;

			_backupListPanel.Controls.Add(_checkBoxLicense);
			_backupListPanel.Location	= new Point(14, 190);
			_backupListPanel.Name		= "_backupListPanel";
			_backupListPanel.Size		= new Size(484, 23);
			_backupListPanel.TabIndex	= 6;

			_checkBoxLicense.AutoSize				= true;
			_checkBoxLicense.Checked				= true;
			_checkBoxLicense.CheckState				= CheckState.Checked;
			_checkBoxLicense.Location				= new Point(3, 3);
			_checkBoxLicense.Name					= "_checkBoxLicense";
			_checkBoxLicense.Size					= new Size(99, 17);
			_checkBoxLicense.TabIndex				= 2;
			_checkBoxLicense.Text					= "Backup license";
			_checkBoxLicense.UseVisualStyleBackColor	= true;

			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(_backupListPanel);
			Controls.Add(_listServers);
			Controls.Add(_labelServers);
			Controls.Add(_buttonBrowse);
			Controls.Add(_textFolder);
			Controls.Add(_labelFolder);
			Name = "BackupPage";
			Size = new Size(611, 258);
			_backupListPanel.ResumeLayout(false);
			_backupListPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
