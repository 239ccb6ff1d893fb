/*
 * Shows a modal dialog where the user picks a folder under RootFolder and reads the choice back
 * through SelectedPath. OnLoad builds a FileBrowserController over the embedded FileBrowserView.
 * IsNobackNavigation chooses between a root-bounded and an unlimited navigation strategy. When the
 * dialog closes with OK, the controller's selected folder becomes SelectedPath with forward
 * slashes, and closing is refused while that path is empty. Enter and Escape close the dialog as
 * OK and Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
    public class RemoteFolderBrowserDialog : Form, IRemoteFolderBrowserDialog
    {
        private readonly FileBrowserView _fileBrowserView;
        private FileBrowserController _controller;

        public RemoteFolderBrowserDialog()
            : base()
        {
            InitializeComponent();

            _cancelButton.Text = LocalizableResources.StringResources.Global_Cancel;
            _okButton.Text = LocalizableResources.StringResources.Global_Ok;

            _fileBrowserView = new FileBrowserView();
            _fileBrowserView.TabStop = true;

            _contentPanel.Controls.Add(_fileBrowserView);

            // Resizing the view regrows the form, and the immediate call fits the form to the
            // view's initial size.
            _fileBrowserView.Resize += control_Resize;
            adjustSizeToFitNestedControl();

            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
        }

        public RemoteFolder RootFolder { get; set; }
        public bool IsNobackNavigation { private get; set; }
        public string SelectedPath { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // With no RootFolder no controller is made, so OnClosing leaves SelectedPath unchanged
            // and OK then closes only if it was already non-empty.
            if (RootFolder != null)
            {
                if (IsNobackNavigation)
                {
                    _controller = new FileBrowserController(_fileBrowserView, RootFolder, string.Empty, false, new NobackNavigationStrategy(RootFolder),
                                                            LocalizableResources.StringResources.FolderBrowserAttributeCreator_FilterDescription,
                                                            "^$");
                    // The return keeps the unlimited-strategy controller below from replacing this
                    // one.
                    return;
                }

                _controller = new FileBrowserController(_fileBrowserView, RootFolder, string.Empty, false, new UnlimitedNavigationStrategy(),
                                        LocalizableResources.StringResources.FolderBrowserAttributeCreator_FilterDescription,
                                        "^$");
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult == DialogResult.OK)
            {
                if (_controller != null)
                {
                    var folder = _controller.GetSelectedFolder();
                    // Backslashes become forward slashes, e.g. a\b gives a/b; no selected folder
                    // yields an empty path.
                    SelectedPath = folder != null ? folder.Path.Replace("\\", "/") : string.Empty;
                }

                // An empty path cancels the close, keeping the dialog open after OK.
                e.Cancel = string.IsNullOrEmpty(SelectedPath);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Masking with KeyCode ignores modifier keys, so Shift+Enter also confirms.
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
            // The form grows or shrinks by the gap between view and panel; e.g. a view 400 wide in
            // a panel 380 wide turns a form 500 wide into 520.
            var widthDifference = _fileBrowserView.Size.Width - _contentPanel.Width;
            var heightDifference = _fileBrowserView.Size.Height - _contentPanel.Height;

            Size = new Size(Size.Width + widthDifference, Size.Height + heightDifference);
        }

        private void processDialogResult(DialogResult dialogResult)
        {
            DialogResult = dialogResult;
            Close();
        }

        DialogResult IRemoteFolderBrowserDialog.ShowDialog(IWin32Window owner)
        {
            return this.ShowDialog(owner);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new TableLayoutPanel();
            this._okButton = new global::System.Windows.Forms.Button();
            this._contentPanel = new Panel();
            this._cancelButton = new global::System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // - tableLayoutPanel
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._contentPanel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._okButton, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._cancelButton, 2, 1);
            this._tableLayoutPanel.SetColumnSpan(this._contentPanel, 3);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.TabIndex = 1;
            this._tableLayoutPanel.TabStop = true;
            this._tableLayoutPanel.Margin = new Padding(0);

            // - okButton
            this._okButton.AutoSize = true;
            this._okButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._okButton.Margin = new Padding(6, 3, 3, 5);
            this._okButton.MinimumSize = new Size(75, 23);
            this._okButton.Name = "_okButton";
            this._okButton.TabIndex = 1;
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.DialogResult = DialogResult.OK;

            // - contentPanel
            this._contentPanel.AutoSize = true;
            this._contentPanel.Dock = DockStyle.Fill;
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.TabIndex = 0;
            this._contentPanel.TabStop = true;
            this._contentPanel.Margin = new Padding(1, 1, 3, 0);

            // - cancelButton
            this._cancelButton.AutoSize = true;
            this._cancelButton.Margin = new Padding(3, 3, 4, 5);
            this._cancelButton.MinimumSize = new Size(75, 23);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.TabIndex = 2;
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.DialogResult = DialogResult.Cancel;

            // - FormControl
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Margin = new Padding(0);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "FormControl";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Panel _contentPanel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

        #endregion
    }
}
