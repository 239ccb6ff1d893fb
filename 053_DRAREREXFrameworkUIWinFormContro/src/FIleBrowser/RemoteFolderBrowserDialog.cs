/*
 * A modal dialog for picking a folder on a remote file system; it hosts a FileBrowserView above OK
 * and Cancel buttons and sizes itself to fit that view. The caller sets FileSystem, RootFolder and
 * optionally IsNobackNavigation before showing it; OnLoad then builds a FileBrowserController over
 * the view and starts it. On an OK close, the controller's selected folder becomes SelectedPath as
 * a universal path, and the dialog stays open while that path is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Norvivio.Bl.Config;

using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using FileInfo = Norvivio.Bl.Config.FileInfo;


namespace DRAREREX.Framework.UI.WinFormControls.FIleBrowser
{
    public class RemoteFolderBrowserDialog : Form, IRemoteFolderBrowserDialog
    {
        private readonly FileBrowserView _fileBrowserView;
        private FileBrowserController _controller;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Panel _contentPanel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

        public RemoteFolderBrowserDialog()
        {
            InitializeComponent();

            _cancelButton.Text = StringResources.Global_Cancel;
            _okButton.Text = StringResources.Global_Ok;

            _fileBrowserView = new FileBrowserView();
            _fileBrowserView.TabStop = true;
            _fileBrowserView.CanCreateNewFile = false;
            _contentPanel.Controls.Add(_fileBrowserView);
            // Following the view's Resize keeps the form matched to the view after later size
            // changes, not just at construction.
            _fileBrowserView.Resize += control_Resize;

            adjustSizeToFitNestedControl();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
        }

        public FileInfo RootFolder { get; set; }

        public bool IsNobackNavigation { private get; set; }

        public string SelectedPath { get; set; }

        public INodeRemoteFileSystem FileSystem { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without a root folder no controller is built, so an OK close can only keep whatever
            // SelectedPath already held.
            if (RootFolder == null)
            {
                return;
            }

            if (IsNobackNavigation)
            {
                _controller = new FileBrowserController(_fileBrowserView, "", FileSystem, StringResources.FolderBrowserAttributeCreator_FilterDescription, "^$");
                // The noback strategy is rooted at RootFolder.Path; the other branch sets no
                // strategy.
                _controller.NavigationStrategy = new NobackNavigationStrategy(RootFolder.Path, FileSystem, null, null);
            }
            else
            {
                _controller = new FileBrowserController(_fileBrowserView, "", FileSystem, StringResources.FolderBrowserAttributeCreator_FilterDescription, "^$");
            }
            // Only directories can be selected; null entries and backward entries are refused.
            _controller.CanSelect = file => file != null && file.IsDirectory && !file.IsBackward;

            _controller.RunAsync();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // The OK button and the Enter key both arrive here with DialogResult.OK; if no folder
            // resolves to a path, the close is cancelled and the dialog stays open.
            if (DialogResult == DialogResult.OK)
            {
                if (_controller != null)
                {
                    FileInfo selectedFolder = _controller.GetSelectedFolder();

                    SelectedPath = selectedFolder != null ? selectedFolder.GetUniversalPath() : string.Empty;
                }

                e.Cancel = string.IsNullOrEmpty(SelectedPath);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Masking with Keys.KeyCode ignores modifiers, so Shift+Enter also counts as OK and
            // Ctrl+Escape as Cancel.
            if ((keyData & Keys.KeyCode) == Keys.Return)
            {
                processDialogResult(DialogResult.OK);
                return true;
            }

            if ((keyData & Keys.KeyCode) == Keys.Escape)
            {
                processDialogResult(DialogResult.Cancel);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void control_Resize(object sender, EventArgs e)
        {
            adjustSizeToFitNestedControl();
        }

        private void adjustSizeToFitNestedControl()
        {
            // The form grows or shrinks by the gap between view and panel: a 400x300 view in a
            // 380x280 panel enlarges the form by 20 in each direction.
            int deltaWidth = _fileBrowserView.Size.Width - _contentPanel.Width;
            int deltaHeight = _fileBrowserView.Size.Height - _contentPanel.Height;

            Size = new Size(Size.Width + deltaWidth, Size.Height + deltaHeight);
        }

        private void processDialogResult(DialogResult dialogResult)
        {
            DialogResult = dialogResult;
            Close();
        }


        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._okButton = new System.Windows.Forms.Button();
            this._contentPanel = new System.Windows.Forms.Panel();
            this._cancelButton = new System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._contentPanel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._okButton, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._cancelButton, 2, 1);
            this._tableLayoutPanel.SetColumnSpan(this._contentPanel, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.TabIndex = 1;
            this._tableLayoutPanel.TabStop = true;
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // okButton
            // 
            this._okButton.AutoSize = true;
            this._okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._okButton.Margin = new System.Windows.Forms.Padding(6, 3, 3, 5);
            this._okButton.MinimumSize = new System.Drawing.Size(75, 23);
            this._okButton.Name = "_okButton";
            this._okButton.TabIndex = 1;
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.DialogResult = DialogResult.OK;
            // 
            // contentPanel
            // 
            this._contentPanel.AutoSize = true;
            this._contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.TabIndex = 0;
            this._contentPanel.TabStop = true;
            this._contentPanel.Margin = new System.Windows.Forms.Padding(1, 1, 3, 0);
            // 
            // cancelButton
            // 
            this._cancelButton.AutoSize = true;
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 4, 5);
            this._cancelButton.MinimumSize = new System.Drawing.Size(75, 23);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.TabIndex = 2;
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.DialogResult = DialogResult.Cancel;
            // 
            // DropDownDialogControl
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "DropDownDialogControl";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        DialogResult IRemoteFolderBrowserDialog.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }
    }
}
