/*
 * A dialog for editing a list of file paths. The constructor wraps each incoming path in a list
 * item (an audio-specific item when the filter type is Audio) and holds the items in a BindingList
 * shown by the list box. The selected item is shown in a PropertyGrid, so edits change the item
 * itself. Add appends an item with an empty path and selects it, Remove deletes the selection, and
 * OK discards items whose path is still null or empty before closing with DialogResult.OK. Files
 * reads the current paths from the items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class RemoteFileListEditorView : Form, IRemoteFileListEditorView
    {
        /// <summary>
        /// BindingList raises ListChanged on every add or remove, which refreshes the bound list
        /// box and updates the Remove button.
        /// </summary>
        private readonly BindingList<IRemoteFileListItem> _files;
        private readonly FileBrowserFilterType _fileFilterType;
        private readonly ITypeDescriptorContext _context;

        private Font _baseFont;

        /// <summary>
        /// files is enumerated once, here. On Unix the parent is not set as Owner; elsewhere it is.
        /// </summary>
        public RemoteFileListEditorView(ITypeDescriptorContext context, IEnumerable<string> files, FileBrowserFilterType fileFilterType, Form parent)
        {
            InitializeComponent();
            ApplyProjectStandardFont();
            if (PortabilityUtils.IsRunUnderUnix)
            {
                using (CreateGraphics())
                {
                    //Touching to Graphics to set resolution on unix graphics.
                }
            }
            else
            {
                Owner = parent;
            }
            _context = context;
            // This must be assigned before the items are built, because createRemoteFileListItem
            // reads it to choose the item type.
            _fileFilterType = fileFilterType;
            _files = new BindingList<IRemoteFileListItem>(files.Select(f => createRemoteFileListItem(f, _context)).ToList());
            _files.ListChanged += onFilesChanged;

            // Binding happens after the ListChanged subscription, so later list changes keep the
            // Remove button state in step.
            _fileListBox.DataSource = _files;

            Text = StringResources.RemoteFileListEditor_Title;
            _addFileButton.Text = StringResources.ListEditor_AddButton;
            _removeFileButton.Text = StringResources.Global_RemoveButtonCaption;
            _okButton.Text = StringResources.Global_Ok;
            _cancelButton.Text = StringResources.Global_Cancel;
            _filesCaptionLabel.Text = StringResources.RemoteFileListEditorView_FilesLabel + ":";
            _propertiesCaptionLabel.Text = StringResources.Global_Properties + ":";

            updateRemoveButton();
        }

        /// <summary>
        /// On Unix the designer font is left unchanged. Elsewhere the form creates and owns
        /// _baseFont, and Dispose releases it.
        /// </summary>
        private void ApplyProjectStandardFont()
        {
            if (PortabilityUtils.IsRunUnderUnix)
                return;

            var korFonts = GlobalizationUtils.IsKorean() ? "Malgun Gothic" : "Verdana";
            _baseFont = new Font(korFonts, 8, FontStyle.Regular);
            Font = _baseFont;
        }

        /// <summary>
        /// A lazy projection: each enumeration reflects the list at that moment. Because edits
        /// change the items directly, they show up here even if the dialog was cancelled.
        /// </summary>
        public IEnumerable<string> Files
        {
            get { return _files.Select(f => f.FilePath); }
        }

        private IRemoteFileListItem createRemoteFileListItem(string filePath, ITypeDescriptorContext parent)
        {
            RemoteFileListItem remoteFile;
            if (_fileFilterType == FileBrowserFilterType.Audio)
            {
                remoteFile = new AudioRemoteFileListItem(filePath, parent);
            }
            else
            {
                remoteFile = new RemoteFileListItem(filePath, parent);
            }
            return remoteFile;
        }

        /// <summary>
        /// The new item starts with an empty path. Selecting it lets the user fill the path in
        /// through the property grid, and OK drops it if it is left empty.
        /// </summary>
        private void addFileButton_Click(object sender, EventArgs e)
        {
            _files.Add(createRemoteFileListItem("", _context));
            _fileListBox.SelectedItem = _files.Last();
        }

        private void removeFileButton_Click(object sender, EventArgs e)
        {
            _files.Remove(_fileListBox.SelectedItem as IRemoteFileListItem);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Entries that were added but never given a path are removed before the dialog reports
            // OK.
            _files.RemoveMany(_files.Where(f => f.FilePath.IsNullOrEmpty()));
            DialogResult = DialogResult.OK;
            Close();
        }

        private void fileListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            _propertyGrid.SelectedObject = _fileListBox.SelectedItem;
        }

        private void onFilesChanged(object sender, EventArgs e)
        {
            updateRemoveButton();
        }

        /// <summary>
        /// The button depends only on whether the list has any items, not on whether an item is
        /// selected.
        /// </summary>
        private void updateRemoveButton()
        {
            _removeFileButton.Enabled = _files.Count > 0;
        }

        #region Component Designer generated code

        private IContainer components;
        private TableLayoutPanel _mainTable;
        private System.Windows.Forms.Button _addFileButton;
        private System.Windows.Forms.Button _removeFileButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private Label _filesCaptionLabel;
        private Label _propertiesCaptionLabel;
        private ListBox _fileListBox;
        private PropertyGrid _propertyGrid;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // _baseFont is null on Unix, so the null-conditional call is needed.
                _baseFont?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainTable = new System.Windows.Forms.TableLayoutPanel();
            this._addFileButton = new System.Windows.Forms.Button();
            this._removeFileButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._filesCaptionLabel = new System.Windows.Forms.Label();
            this._propertiesCaptionLabel = new System.Windows.Forms.Label();
            this._fileListBox = new System.Windows.Forms.ListBox();
            this._propertyGrid = new System.Windows.Forms.PropertyGrid();
            this._mainTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainTable
            // 
            this._mainTable.ColumnCount = 5;
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this._mainTable.Controls.Add(this._addFileButton, 0, 2);
            this._mainTable.Controls.Add(this._removeFileButton, 1, 2);
            this._mainTable.Controls.Add(this._okButton, 3, 2);
            this._mainTable.Controls.Add(this._cancelButton, 4, 2);
            this._mainTable.Controls.Add(this._filesCaptionLabel, 0, 0);
            this._mainTable.Controls.Add(this._propertiesCaptionLabel, 2, 0);
            this._mainTable.Controls.Add(this._fileListBox, 0, 1);
            this._mainTable.Controls.Add(this._propertyGrid, 2, 1);
            this._mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTable.Location = new System.Drawing.Point(0, 0);
            this._mainTable.Margin = new System.Windows.Forms.Padding(0);
            this._mainTable.Name = "_mainTable";
            this._mainTable.RowCount = 3;
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this._mainTable.Size = new System.Drawing.Size(734, 361);
            this._mainTable.TabIndex = 0;
            // 
            // _addFileButton
            // 
            this._addFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._addFileButton.Location = new System.Drawing.Point(8, 329);
            this._addFileButton.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this._addFileButton.Name = "_addFileButton";
            this._addFileButton.Size = new System.Drawing.Size(89, 24);
            this._addFileButton.TabIndex = 0;
            this._addFileButton.Text = "Add";
            this._addFileButton.UseVisualStyleBackColor = true;
            this._addFileButton.Click += new System.EventHandler(this.addFileButton_Click);
            // 
            // _removeFileButton
            // 
            this._removeFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._removeFileButton.Location = new System.Drawing.Point(103, 329);
            this._removeFileButton.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this._removeFileButton.Name = "_removeFileButton";
            this._removeFileButton.Size = new System.Drawing.Size(89, 23);
            this._removeFileButton.TabIndex = 1;
            this._removeFileButton.Text = "Remove";
            this._removeFileButton.UseVisualStyleBackColor = true;
            this._removeFileButton.Click += new System.EventHandler(this.removeFileButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(542, 329);
            this._okButton.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 23);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(637, 329);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _filesCaptionLabel
            // 
            this._filesCaptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this._filesCaptionLabel.AutoSize = true;
            this._mainTable.SetColumnSpan(this._filesCaptionLabel, 2);
            this._filesCaptionLabel.Location = new System.Drawing.Point(8, 17);
            this._filesCaptionLabel.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this._filesCaptionLabel.Name = "_filesCaptionLabel";
            this._filesCaptionLabel.Size = new System.Drawing.Size(31, 13);
            this._filesCaptionLabel.TabIndex = 4;
            this._filesCaptionLabel.Text = "Files:";
            // 
            // _propertiesCaptionLabel
            // 
            this._propertiesCaptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this._propertiesCaptionLabel.AutoSize = true;
            this._mainTable.SetColumnSpan(this._propertiesCaptionLabel, 3);
            this._propertiesCaptionLabel.Location = new System.Drawing.Point(208, 17);
            this._propertiesCaptionLabel.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
            this._propertiesCaptionLabel.Name = "_propertiesCaptionLabel";
            this._propertiesCaptionLabel.Size = new System.Drawing.Size(57, 13);
            this._propertiesCaptionLabel.TabIndex = 5;
            this._propertiesCaptionLabel.Text = "Properties:";
            // 
            // _fileListBox
            // 
            this._mainTable.SetColumnSpan(this._fileListBox, 2);
            this._fileListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fileListBox.FormattingEnabled = true;
            this._fileListBox.Location = new System.Drawing.Point(8, 30);
            this._fileListBox.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this._fileListBox.Name = "_fileListBox";
            this._fileListBox.Size = new System.Drawing.Size(184, 291);
            this._fileListBox.TabIndex = 6;
            this._fileListBox.IntegralHeight = false;
            this._fileListBox.SelectedValueChanged += new System.EventHandler(this.fileListBox_SelectedValueChanged);
            // 
            // _propertyGrid
            // 
            this._mainTable.SetColumnSpan(this._propertyGrid, 3);
            this._propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propertyGrid.HelpVisible = false;
            this._propertyGrid.Location = new System.Drawing.Point(208, 30);
            this._propertyGrid.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this._propertyGrid.Name = "_propertyGrid";
            this._propertyGrid.Size = new System.Drawing.Size(518, 291);
            this._propertyGrid.TabIndex = 7;
            this._propertyGrid.ToolbarVisible = false;
            this._propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            // 
            // RemoteFileListEditorView
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(734, 361);
            this.Controls.Add(this._mainTable);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "RemoteFileListEditorView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remote files editor";
            this._mainTable.ResumeLayout(false);
            this._mainTable.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
