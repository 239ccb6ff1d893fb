/*
 * Edits one folder path for imported video. A header label sits above a two-column table that
 * holds a text box and a browse button. SetBindings binds the text box to the data source's
 * PathToDirectoryOfImportingVideo property. The browse button opens a folder picker seeded with
 * the current text and writes back only on OK.
 */
#region Using Directives

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;

#endregion

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion //Using Directives

    public sealed class ImportSettingsEditor : BaseGeneralSettingsEditor
    {
        #region Constants

        /// <summary>
        /// Must match a property name on the bound data source, because the text box binding looks
        /// it up by this string.
        /// </summary>
        private const string BIND_PROPERTY_PATH_TO_DIRECTORY_OF_IMPORTING_VIDEO = "PathToDirectoryOfImportingVideo";

        #endregion //Constants

        #region Fields

        private readonly FolderBrowserDialog _folderBrowserDialog;
        private IContainer components;
        private UserControl _importLeftPaneGroup;
        private HeaderLabel3D _importingVideoLabel;
        private Button _videoImportDirectoryButton;
        private TextBox _pathToDirectoryOfImportingVideoTextBox;
        private NonFlickerTableLayoutPanel _pathToDirectoryOfImportingVideoLayoutPanel;

        #endregion //Fields

        #region Constructor

        public ImportSettingsEditor(IUIControlsFactory controlsFactory)
        {
            _folderBrowserDialog = new FolderBrowserDialog();

            // Must run before the lines below, which use the label and text box that it creates.
            InitializeComponent();
            Dock = DockStyle.Fill;

            AssignText(_importingVideoLabel, StringResources.ImportSettingsEditor_VideoImportGroupBox);

            _pathToDirectoryOfImportingVideoTextBox.BackColor = BackColor;

            WinFormControlAppearanceSetter.SetAppearance(this);
        }
        #endregion //Constructor

        #region Protected methods
        protected override void SetBindings()
        {
            base.SetBindings();

            // Ties the text box Text to the data source property, so edits in the box flow to that
            // property.
            SetBinding(_pathToDirectoryOfImportingVideoTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_PATH_TO_DIRECTORY_OF_IMPORTING_VIDEO);
        }

        protected override void ClearBindings()
        {
            // Clearing first lets a later SetBindings add the Text binding again without clashing
            // with an existing one.
            _pathToDirectoryOfImportingVideoTextBox.DataBindings.Clear();
        }
        #endregion //Protected Methods

        #region Private methods
        public string PathToDirectoryOfImportingVideo
        {
            get { return _pathToDirectoryOfImportingVideoTextBox.Text; }
            set { _pathToDirectoryOfImportingVideoTextBox.Text = value; }
        }

        private void videoImportDirectoryButton_Click(object sender, EventArgs e)
        {
            _folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            // Seeding SelectedPath opens the picker at the current folder. On cancel the text box
            // keeps its value.
            _folderBrowserDialog.SelectedPath = _pathToDirectoryOfImportingVideoTextBox.Text;
            if (_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                _pathToDirectoryOfImportingVideoTextBox.Text = _folderBrowserDialog.SelectedPath;
            }
        }
        #endregion //Private Methods

        #region Component Designer generated code

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// The table gives column 0 a fixed 420 pixels for the text box and column 1 an auto-sized
        /// column for the button. The label is added to the group after the table, so with both
        /// docked to the top the label sits above the table.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container ();

            _importLeftPaneGroup = new UserControl ();
            _importingVideoLabel = new HeaderLabel3D (components);
            _pathToDirectoryOfImportingVideoLayoutPanel = new NonFlickerTableLayoutPanel(1);
            _pathToDirectoryOfImportingVideoTextBox = new TextBox ();
            _videoImportDirectoryButton = new Button ();

            _pathToDirectoryOfImportingVideoLayoutPanel.SuspendLayout ();

            ((ISupportInitialize) (this)).BeginInit ();
            SuspendLayout ();

            // _importingVideoLabel
            _importingVideoLabel.Dock = DockStyle.Top;
            _importingVideoLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            _importingVideoLabel.Location = new System.Drawing.Point (0, 44);
            _importingVideoLabel.Margin = new Padding(0);
            _importingVideoLabel.Name = "_importingVideoLabel";
            _importingVideoLabel.ShowGradient = true;
            _importingVideoLabel.Size = new System.Drawing.Size (450, 22);
            _importingVideoLabel.TabIndex = 21;
            _importingVideoLabel.Text = " [Path to folder of importing video] ";
            _importingVideoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            _videoImportDirectoryButton.Location = new System.Drawing.Point (422, 1);
            _videoImportDirectoryButton.Margin = new Padding (0, 0, 0, 1);
            _videoImportDirectoryButton.Name = "_videoImportDirectoryButton";
            _videoImportDirectoryButton.Size = new System.Drawing.Size (27, 20);
            _videoImportDirectoryButton.TabIndex = 1;
            _videoImportDirectoryButton.Text = "...";
            _videoImportDirectoryButton.UseVisualStyleBackColor = true;
            _videoImportDirectoryButton.Click += videoImportDirectoryButton_Click;

            _pathToDirectoryOfImportingVideoLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _pathToDirectoryOfImportingVideoLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            _pathToDirectoryOfImportingVideoLayoutPanel.ColumnCount = 2;
            _pathToDirectoryOfImportingVideoLayoutPanel.ColumnStyles.Add (new ColumnStyle (SizeType.Absolute,420f));
            _pathToDirectoryOfImportingVideoLayoutPanel.ColumnStyles.Add (new ColumnStyle ());
            _pathToDirectoryOfImportingVideoLayoutPanel.Controls.Add (_videoImportDirectoryButton, 1, 0);
            _pathToDirectoryOfImportingVideoLayoutPanel.Controls.Add (_pathToDirectoryOfImportingVideoTextBox, 0, 0);
            _pathToDirectoryOfImportingVideoLayoutPanel.Dock = DockStyle.Top;
            _pathToDirectoryOfImportingVideoLayoutPanel.Location = new System.Drawing.Point (0, 66);
            _pathToDirectoryOfImportingVideoLayoutPanel.Name = "_pathToDirectoryOfImportingVideoLayoutPanel";
            _pathToDirectoryOfImportingVideoLayoutPanel.RowCount = 1;
            _pathToDirectoryOfImportingVideoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 63F));
            _pathToDirectoryOfImportingVideoLayoutPanel.Size = new System.Drawing.Size (450, 22);
            _pathToDirectoryOfImportingVideoLayoutPanel.TabIndex = 22;

            _pathToDirectoryOfImportingVideoTextBox.BorderStyle = BorderStyle.FixedSingle;
            _pathToDirectoryOfImportingVideoTextBox.Dock = DockStyle.Fill;
            _pathToDirectoryOfImportingVideoTextBox.Location = new System.Drawing.Point (1, 1);
            _pathToDirectoryOfImportingVideoTextBox.Margin = new Padding(0);
            _pathToDirectoryOfImportingVideoTextBox.Name = "_pathToDirectoryOfImportingVideoTextBox";
            _pathToDirectoryOfImportingVideoTextBox.Size = new System.Drawing.Size (420, 20);
            _pathToDirectoryOfImportingVideoTextBox.TabIndex = 0;

            _importLeftPaneGroup.BorderStyle = BorderStyle.FixedSingle;
            _importLeftPaneGroup.Controls.Add (_pathToDirectoryOfImportingVideoLayoutPanel);
            _importLeftPaneGroup.Controls.Add (_importingVideoLabel);
            _importLeftPaneGroup.Location = new System.Drawing.Point (0, 0);
            _importLeftPaneGroup.Name = "_importLeftPaneGroup";
            _importLeftPaneGroup.Size = new System.Drawing.Size (452, 46);
            _importLeftPaneGroup.TabIndex = 0;

            AutoScaleDimensions = new System.Drawing.SizeF (6f, 13f);
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add (_importLeftPaneGroup);

            Margin = new Padding(0);
            Name = "ImportSettingsEditor";
            Size = new System.Drawing.Size (667, 68);

            _pathToDirectoryOfImportingVideoLayoutPanel.ResumeLayout (false);

            _pathToDirectoryOfImportingVideoLayoutPanel.PerformLayout ();

            ((ISupportInitialize) (this)).EndInit ();
            ResumeLayout (false);
        }
        #endregion //Component Designer code
    }
}
