/*
 * Wizard page for choosing a backup to restore: a folder, a backup entry inside it, and the
 * servers whose .json files that entry holds. The folder text drives the page. Each change lists
 * the folder's subfolders, or the folder itself when its name is a timestamp. It then rebuilds the
 * server list and saves the folder path to configuration storage. Selecting an entry rebuilds the
 * server list from the resolved Path. Checking servers rebuilds Servers. Both of those raise
 * PageUpdated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.BackupTool.Pages
{
    public class RestorePage
        : BasePage
    {
        /// <summary>
        /// A null list turns off host filtering, so every .json file becomes a server entry.
        /// </summary>
        public RestorePage( IList<string> host_names )
        {
            _hostNames = host_names;

            InitializeComponent();

            Header = StringResources.BackupTool_Restore_PageDescription;
            _labelFolder.Text = StringResources.BackupTool_Restore_ChooseFolder;
            _labelFiles.Text = StringResources.BackupTool_Restore_ChooseFile;
            _labelServers.Text = StringResources.BackupTool_Backup_ChooseServers;
			_buttonBrowse.Text = StringResources.LicenseTool_LicenseKeyLoadPage_browseButton;
            _checkBoxLicense.Text = StringResources.BackupTool_RestoreLicense;

            Environment.GetFolderPath( Environment.SpecialFolder.Personal );

            _textFolder.TextChanged += textFolder_TextChanged;
            _configStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            // _configStorage must already be set, because this assignment fires
            // textFolder_TextChanged when the stored path is non-empty. That handler fills the
            // entry list and saves the path back.
            _textFolder.Text = _configStorage.EntryPathToDirectoryOfBackupTool;

            // No entry is selected yet, so Path is empty here. This only clears the server list
            // and resets Servers to an empty list.
            updateServerList();

            _listFiles.SelectedIndexChanged += listFiles_SelectedIndexChanged;
            _listServers.ItemCheck += listServers_ItemCheck;
        }

        public void ApplyStyle( BackupWizardViewStyle style )
		{
			_labelFolder.ForeColor = _labelServers.ForeColor = _labelFiles.ForeColor = _checkBoxLicense.ForeColor = style.ForeColor;
		}

        //
        // 當folder中的檔案名有所改變時
        //
        private void textFolder_TextChanged( object sender, EventArgs e )
        {
            // Any failure, such as an empty, invalid or missing folder, is swallowed. The entry
            // list has already been cleared, and the save below is skipped, so a bad path is never
            // stored.
            try
            {
                // 移除舊的檔案名
                _listFiles.Items.Clear();

                string folder = _textFolder.Text.Trim();
                string folderName = new DirectoryInfo( folder ).Name;

                // A folder whose own name is a timestamp is treated as a single backup and listed
                // as the only entry.
                if( isTimestamp( folderName ) )
                {
                    _listFiles.Items.Add( folderName );
                }
                else
                {
                    // 加入目的地資料夾底下所有的檔案名
                    Directory.GetDirectories( folder ).Select( o => System.IO.Path.GetFileName( o ) ).ForEach( o => _listFiles.Items.Add( o ) );

                    // A folder with no subfolders is listed as itself. For C:\b, the entry is "b",
                    // C:\b\b does not exist, and Path falls back to C:\b.
                    if (_listFiles.Items.Count == 0)
                    {
                        _listFiles.Items.Add(folderName);
                    }
                }

                // 更新backup server list
                updateServerList();

                // Reached only when the listing above succeeded, so only usable folders are saved.
                _configStorage.EntryPathToDirectoryOfBackupTool = folder;
                _configStorage.Save();
            }
            catch( Exception )
            { }
        }

		// 取得是否還原授權。
		public bool License
		{
			get { return _checkBoxLicense.Checked; }
		}

        // 取得或設定還原哪些 server。
        public IList<string> Servers { get; set; }

        // 取得要還原的 path
		public string Path
		{
			// Empty until an entry is selected. A timestamp-named folder is returned as is.
			// Otherwise the path is the folder joined with the selected entry, falling back to the
			// folder when that joined path is not a directory. Each read hits the file system.
			get
			{
				if( _listFiles.SelectedIndex < 0 ) return String.Empty;

				string folder = _textFolder.Text.Trim();
				string folderName = new DirectoryInfo( folder ).Name;

				// 如果 _textFolder 後面還有一個相同名稱的資料夾，
                // 那後面的就是要還原的 path，否則就直接回傳原有的 path
				if( isTimestamp( folderName ) ) return folder;

				string path = System.IO.Path.Combine( folder, _listFiles.Text );
				return Directory.Exists( path ) ? path : folder;
			}
		}

        //
        // 是否為時間標記
        //
        private bool isTimestamp( string name )
        {
            // The name must be exactly eight digits, a 'T' and six digits, with nothing before or
            // after.
            return _regex.IsMatch( name );
        }

        public event EventHandler PageUpdated;

        //
        // 選定檔案名稱時
        //
        private void listFiles_SelectedIndexChanged( object sender, EventArgs e )
        {
            updateServerList();

            PageUpdated.Call( this );
        }

        //
        // 更新server list
        // 1. 取得目的地資料夾底下所有的檔案名(不包含副檔名)
        // 2. 更新server list
        //
        private void updateServerList()
        {
            // 移除舊的server list
            _listServers.Items.Clear();

            // Rebuilding discards any earlier server checks, so Servers always starts empty after
            // a folder or entry change.
            Servers = new List<string>();

            if( Path == String.Empty ) return;

            // 取得所有的檔案名(不包含副檔名)
            var serverList = Directory
                .GetFiles( Path, "*.json" )
                .Select( System.IO.Path.GetFileNameWithoutExtension )
                .Where( name => _hostNames == null || _hostNames.Contains( name ) )
                .ToArray();

            // 加入server list
            _listServers.Items.AddRange( serverList );

            // The select-all row is added at index 0 only when at least one server file exists, so
            // an empty list stays empty.
            if( _listServers.Items.Count > 0 )
                _listServers.Items.Insert( 0, StringResources.Global_SelectAll );
        }

        //
        // 選擇目的地資料夾
        //
        private void buttonBrowse_Click( object sender, EventArgs e )
        {
            // 選擇目的地資料夾
            var dialog = new FolderBrowserDialog { SelectedPath = _textFolder.Text };

            // A cancelled dialog leaves the folder, and therefore both lists, unchanged.
            if( dialog.ShowDialog() != DialogResult.OK ) return;

            _textFolder.Text = dialog.SelectedPath;
        }

        //
        // 選擇要還原的server
        //
        private void listServers_ItemCheck( object sender, ItemCheckEventArgs e )
        {
            // The delegate rebuilds Servers from the checked rows, skipping the select-all row,
            // and then notifies listeners.
            ListServerItemCheck( e, _listServers, delegate( CheckedListBox _listServers )
            {
                Servers = new List<string>();
                _listServers.Items.ForEach( item =>
                {
                    // The select-all row is recognised by its text, not its index, and rows are
                    // mapped back to indices through IndexOf.
                    if( _listServers.GetItemChecked( _listServers.Items.IndexOf( item ) ) && item as string != StringResources.Global_SelectAll )
                        Servers.Add( item as string );
                } );

                PageUpdated.Call( this );
            } );
        }

        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _labelFolder = new HeaderLabel3D( components );
            _textFolder = new System.Windows.Forms.TextBox();
            _buttonBrowse = new System.Windows.Forms.Button();
            _labelServers = new HeaderLabel3D( components );
            _listFiles = new System.Windows.Forms.ListBox();
            _listServers = new System.Windows.Forms.CheckedListBox();
            _labelFiles = new HeaderLabel3D( components );
            _restoreListPanel = new System.Windows.Forms.FlowLayoutPanel();
            _checkBoxLicense = new System.Windows.Forms.CheckBox();
            _restoreListPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _labelFolder
            // 
            _labelFolder.AutoSize = true;
            _labelFolder.ColorFrom = System.Drawing.SystemColors.Control;
            _labelFolder.ColorTo = System.Drawing.SystemColors.ControlDark;
            _labelFolder.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            _labelFolder.Location = new System.Drawing.Point( 13, 9 );
            _labelFolder.ManualColoring = false;
            _labelFolder.Name = "_labelFolder";
            _labelFolder.Size = new System.Drawing.Size( 72, 13 );
            _labelFolder.TabIndex = 0;
            _labelFolder.Text = "Choose folder";
            // 
            // _textFolder
            // 
            _textFolder.Location = new System.Drawing.Point( 14, 26 );
            _textFolder.Name = "_textFolder";
            _textFolder.Size = new System.Drawing.Size( 486, 20 );
            _textFolder.TabIndex = 1;
            // 
            // _buttonBrowse
            // 
            _buttonBrowse.Location = new System.Drawing.Point( 506, 24 );
            _buttonBrowse.Name = "_buttonBrowse";
            _buttonBrowse.Size = new System.Drawing.Size( 90, 23 );
            _buttonBrowse.TabIndex = 2;
            _buttonBrowse.Text = "Browse...";
            _buttonBrowse.UseVisualStyleBackColor = true;
            _buttonBrowse.Click += buttonBrowse_Click;
            // 
            // _labelServers
            // 
            _labelServers.AutoSize = true;
            _labelServers.ColorFrom = System.Drawing.SystemColors.Control;
            _labelServers.ColorTo = System.Drawing.SystemColors.ControlDark;
            _labelServers.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            _labelServers.Location = new System.Drawing.Point( 306, 58 );
            _labelServers.ManualColoring = false;
            _labelServers.Name = "_labelServers";
            _labelServers.Size = new System.Drawing.Size( 80, 13 );
            _labelServers.TabIndex = 3;
            _labelServers.Text = "Choose servers";
            // 
            // _listFiles
            // 
            _listFiles.FormattingEnabled = true;
            _listFiles.Location = new System.Drawing.Point( 16, 74 );
            _listFiles.Name = "_listFiles";
            _listFiles.Size = new System.Drawing.Size( 287, 108 );
            _listFiles.TabIndex = 4;
            // 
            // _listServers
            // 
            _listServers.CheckOnClick = true;
            _listServers.FormattingEnabled = true;
            _listServers.Location = new System.Drawing.Point( 309, 74 );
            _listServers.Name = "_listServers";
            _listServers.Size = new System.Drawing.Size( 287, 109 );
            _listServers.TabIndex = 5;
            // 
            // _labelFiles
            // 
            _labelFiles.AutoSize = true;
            _labelFiles.ColorFrom = System.Drawing.SystemColors.Control;
            _labelFiles.ColorTo = System.Drawing.SystemColors.ControlDark;
            _labelFiles.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            _labelFiles.Location = new System.Drawing.Point( 13, 58 );
            _labelFiles.ManualColoring = false;
            _labelFiles.Name = "_labelFiles";
            _labelFiles.Size = new System.Drawing.Size( 59, 13 );
            _labelFiles.TabIndex = 6;
            _labelFiles.Text = "Choose file";
            // 
            // _restoreListPanel
            // 
            _restoreListPanel.Controls.Add( _checkBoxLicense );
            _restoreListPanel.Location = new System.Drawing.Point( 16, 189 );
            _restoreListPanel.Name = "_restoreListPanel";
            _restoreListPanel.Size = new System.Drawing.Size( 484, 23 );
            _restoreListPanel.TabIndex = 8;
            // 
            // _checkBoxLicense
            // 
            _checkBoxLicense.AutoSize = true;
            _checkBoxLicense.Checked = true;
            _checkBoxLicense.CheckState = System.Windows.Forms.CheckState.Checked;
            _checkBoxLicense.Location = new System.Drawing.Point( 3, 3 );
            _checkBoxLicense.Name = "_checkBoxLicense";
            _checkBoxLicense.Size = new System.Drawing.Size( 99, 17 );
            _checkBoxLicense.TabIndex = 2;
            _checkBoxLicense.Text = "Restore license";
            _checkBoxLicense.UseVisualStyleBackColor = true;
            // 
            // RestorePage
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add( _restoreListPanel );
            Controls.Add( _listServers );
            Controls.Add( _listFiles );
            Controls.Add( _buttonBrowse );
            Controls.Add( _textFolder );
            Controls.Add( _labelFolder );
            Controls.Add( _labelFiles );
            Controls.Add( _labelServers );
            Name = "RestorePage";
            Size = new System.Drawing.Size( 611, 258 );
            _restoreListPanel.ResumeLayout( false );
            _restoreListPanel.PerformLayout();
            ResumeLayout( false );
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Null means no filtering; otherwise only file names found in this list are shown as
        /// servers.
        /// </summary>
        private readonly IList<string> _hostNames;
        private readonly Regex _regex = new Regex( @"^\d{8}T\d{6}$" );
        private readonly IConfigurationStorage _configStorage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox _textFolder;
        private System.Windows.Forms.Button _buttonBrowse;
        private System.Windows.Forms.ListBox _listFiles;
        private System.Windows.Forms.CheckedListBox _listServers;
        private System.Windows.Forms.FlowLayoutPanel _restoreListPanel;
        private HeaderLabel3D _labelFolder;
        private HeaderLabel3D _labelServers;
        private HeaderLabel3D _labelFiles;
        private System.Windows.Forms.CheckBox _checkBoxLicense;
    }
}
