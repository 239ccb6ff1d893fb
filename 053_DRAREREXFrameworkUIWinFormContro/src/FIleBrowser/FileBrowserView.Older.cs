/*
 * Shows folder contents as a details list, with a file-name box and a filter drop-down below it,
 * and turns user actions into events. A caller fills it through Reinitialize and the properties,
 * then listens for BackwardRequested, OpenFolderRequested, CurrentFilterChanged and
 * CurrentFileNameChanged. No selection field is kept: selectedItemType and selectedItemText read
 * the list view's first selected row, whose Tag holds the row's entity type. Clicking a LeafNode
 * row copies its name into the text box, and that edit in turn raises CurrentFileNameChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
    public partial class FileBrowserView : UserControl, DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser.Older.IFileBrowserView
    {
        #region Constructors

        public FileBrowserView()
        {
            InitializeComponent();

            // The designer leaves both images with empty key names; naming index 0 "file" and
            // index 1 "folder" here lets getImageKeyBy pick row icons by key.
            _imageList.Images.SetKeyName(0, FILE_IMAGE_KEY);
            _imageList.Images.SetKeyName(1, FOLDER_IMAGE_KEY);

            // A balloon tooltip for errors: SetErrorMessage shows it, and it is hidden when the
            // name text changes or the control becomes visible.
            _errorToolTip = new ToolTip();
            _errorToolTip.ToolTipIcon = ToolTipIcon.Error;
            _errorToolTip.ToolTipTitle = StringResources.FileBrowser_ErrorMessageHeader;
            _errorToolTip.IsBalloon = true;

           
            initializeDetailView();

            // The combo is meant to hold KeyValuePair items, so it shows each pair's Value, and
            // SelectedValue yields the Key that CurrentFilterChanged passes on.
            _cmbFileFilters.DisplayMember = BIND_PROPERTY_FOR_DISPLAY_MEMBER;
            _cmbFileFilters.ValueMember = BIND_PROPERTY_FOR_VALUE_MEMBER;

            _fileView.MouseDoubleClick += fileView_MouseDoubleClick;
            _fileView.MouseClick += fileView_MouseClick;
            _cmbFileFilters.SelectedIndexChanged += cmbFileFilters_SelectedIndexChanged;
            _fileNameText.TextChanged += fileNameText_TextChanged;
        }

        #endregion
        #region IFileBrowserView Members

        #region Properties

        public KeyValuePair<string, string>[] FileFilters
        {
            // The as cast returns null when DataSource holds anything other than a KeyValuePair
            // array.
            get { return _cmbFileFilters.DataSource as KeyValuePair<string, string>[]; }
            set { _cmbFileFilters.DataSource = value; }
        }

        public int CurrentFilter
        {
            // Reads -1 when no filter is selected.
            get { return _cmbFileFilters.SelectedIndex; }
            set { _cmbFileFilters.SelectedIndex = value; }
        }

        public bool CanCreateNewFile
        {
            // Disabling the box stops typing of a new name; SelectedFile still returns whatever
            // text it holds.
            get { return _fileNameText.Enabled; }
            set { _fileNameText.Enabled = value; }
        }

        public string SelectedFile
        {
            // The text box content, either typed or copied from a clicked LeafNode row, not the
            // list selection itself.
            get { return _fileNameText.Text; }
        }

        public string SelectedFolder
        {
            get
            {
                // Yields an empty string, not null, for no selection and for LeafNode or Backward
                // rows.
                if (selectedItemType.HasValue &&
                    selectedItemText != null &&
                    selectedItemType.Value == FileBrowserEntityType.Folder)
                {
                    return selectedItemText;
                }

                return string.Empty;
            }
        }

        #endregion Properties
        #region Events

        public event EventHandler BackwardRequested;
        public event DataEventHandler<string> OpenFolderRequested;

        public event DataEventHandler<string> CurrentFilterChanged;
        public event DataEventHandler<string> CurrentFileNameChanged;

        #endregion Events
        #region Methods

        public void Reinitialize(IEnumerable<FileBrowserEntity> displayingItems)
        {
            // Name text is cleared first, which raises CurrentFileNameChanged if it held text.
            // Each entity becomes a row of name and size cells with an icon key and a Tag holding
            // its type, which all later selection logic reads. An unsupported type throws from
            // getImageKeyBy, leaving the rows added so far.
            Guard.ArgumentNotNull(displayingItems, "displayingItems");

            _fileNameText.Text = string.Empty;
            _fileView.Items.Clear();
            foreach (FileBrowserEntity currentFileBrowserEntity in displayingItems)
            {
                _fileView.Items.Add(new ListViewItem(new[]
                                                         {
                                                             currentFileBrowserEntity.Name,
                                                             getFileSizeStringTo(currentFileBrowserEntity)
                                                         },
                                                     getImageKeyBy(currentFileBrowserEntity.Type))
                                        {
                                            Tag = currentFileBrowserEntity.Type
                                        });
            }
        }

        public void SetErrorMessage(string message)
        {
            // Focus goes to the name box before the balloon is shown at the box's location in this
            // control's coordinates for ERROR_TOOLTIP_DURATION milliseconds.
            _fileNameText.Focus();
            _errorToolTip.Show(message, this, _fileNameText.Location, ERROR_TOOLTIP_DURATION);
            _errorToolTip.Show(message, this, _fileNameText.Location, ERROR_TOOLTIP_DURATION);
        }

        public void SelectFileBrowserItem(string fileBrowserItemName)
        {
            // Selects the first row whose name matches exactly; for a LeafNode row the name is
            // also copied into the text box. With no match nothing changes.
            selectedItemText = fileBrowserItemName;
        }

        #endregion Methods

        #endregion IFileBrowserView Members
        #region Protected methods

        protected override void OnVisibleChanged(EventArgs e)
        {
            // When shown, the control resizes to fill its parent's client area, so it needs a
            // parent at that point, and drops any balloon left from earlier.
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Size = Parent.ClientSize;
                _errorToolTip.Hide(this);
            }
        }

        #endregion
        #region Private methods

        private void initializeDetailView()
        {
            // FullRowSelect lets a click on the size column select the row; the two columns are
            // 270 and 110 pixels wide.
            _fileView.View = View.Details;
            _fileView.FullRowSelect = true;
            _fileView.Columns.Add(StringResources.FileBrowser_FileNameColumnHeader_Text, FILE_NAME_COLUMN_HEADER_WIDTH);
            _fileView.Columns.Add(StringResources.FileBrowser_SizeColumnHeader_Text, SIZE_COLUMN_HEADER_WIDTH);
        }

        private void fileNameText_TextChanged(object sender, EventArgs e)
        {
            // Programmatic edits from Reinitialize and row clicks also pass through here, so they
            // too hide the error and raise the event.
            _errorToolTip.Hide(this);
            CallHelper.Call(CurrentFileNameChanged, this, _fileNameText.Text);
        }

        private void cmbFileFilters_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is null while nothing is selected, so no filter event is raised then.
            if (_cmbFileFilters.SelectedValue != null)
                onCurrentFilterChanged(_cmbFileFilters.SelectedValue.ToString());
        }

        private void fileView_MouseClick(object sender, MouseEventArgs e)
        {
            // Each click clears the name first, so selecting a folder or Backward row leaves the
            // box empty; only a LeafNode row refills it.
            _fileNameText.Text = string.Empty;

            string selectedItemText = this.selectedItemText;
            if (selectedItemType.HasValue && selectedItemText != null &&
                selectedItemType.Value == FileBrowserEntityType.LeafNode)
            {
                _fileNameText.Text = selectedItemText;
            }
        }

        private void fileView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            string selectedItemText = this.selectedItemText;
            // The two checks test distinct types, so at most one event fires; double-clicking a
            // LeafNode row raises none.
            if (selectedItemType.HasValue && selectedItemText != null &&
                selectedItemType.Value == FileBrowserEntityType.Backward)
            {
                onBackwardRequested();
            }

            if (selectedItemType.HasValue && selectedItemText != null &&
                selectedItemType.Value == FileBrowserEntityType.Folder)
            {
                onOpenFolderRequested(selectedItemText);
            }            
        }

        private void onOpenFolderRequested(string folderName)
        {
            CallHelper.Call(OpenFolderRequested, this, folderName);
        }

        private void onBackwardRequested()
        {
            CallHelper.Call(BackwardRequested, this);
        }

        private void onCurrentFilterChanged(string filterId)
        {
            CallHelper.Call(CurrentFilterChanged, this, filterId);
        }

        private FileBrowserEntityType? selectedItemType
        {
            get
            {
                // Null when no row is selected or its Tag is not an entity type.
                if (_fileView.SelectedItems.Count > 0 &&
                    _fileView.SelectedItems[0].Tag is FileBrowserEntityType)
                {
                    return (FileBrowserEntityType) _fileView.SelectedItems[0].Tag;
                }
                return null;
            }
        }

        private string selectedItemText
        {
            get
            {
                if (_fileView.SelectedItems.Count > 0)
                {
                    // The first column text, which Reinitialize sets to the entity name.
                    return _fileView.SelectedItems[0].Text;
                }
                return null;
            }
            set
            {
                int indexFileBrowserItem = -1;
                // Exact, case-sensitive comparison; the first matching row wins if names repeat.
                foreach (ListViewItem currentItem in _fileView.Items)
                {
                    if (currentItem.Text == value)
                    {
                        indexFileBrowserItem = currentItem.Index;
                        break;
                    }
                }

                if (indexFileBrowserItem >= 0)
                {
                    _fileView.Items[indexFileBrowserItem].Selected = true;
                    // Rows added by Reinitialize always carry a type in Tag, so this unboxing
                    // holds for them.
                    if ((FileBrowserEntityType)_fileView.Items[indexFileBrowserItem].Tag == FileBrowserEntityType.LeafNode)
                    {
                        _fileNameText.Text = _fileView.Items[indexFileBrowserItem].Text;
                    }
                }
            
            }
        }

        private static string getFileSizeStringTo(FileBrowserEntity entity)
        {
            // A size of zero leaves the size cell blank; for example, a 0-byte file shows no size,
            // just like a folder with Size 0.
            if (entity.Size == 0)
            {
                return string.Empty;
            }

            return
                StringResources.FileBrowser_FileSizePrefixFormat(entity.Size);
        }

        private static string getImageKeyBy(FileBrowserEntityType type)
        {
            switch (type)
            {
                // Backward rows share the folder icon; any other value is handed to
                // Guard.ThrowValueNotSupported.
                case FileBrowserEntityType.Folder:
                case FileBrowserEntityType.Backward:
                    return FOLDER_IMAGE_KEY;
                case FileBrowserEntityType.LeafNode:
                    return FILE_IMAGE_KEY;
                default:
                    Guard.ThrowValueNotSupported(type, "FileBrowserEntityType");
                    return null;
            }
        }

        #endregion
        #region Constants

        /// <summary>
        /// The tooltip duration is in milliseconds and the column widths in pixels; 270 + 110 = 380
        /// fits inside the 400-pixel list.
        /// </summary>
        private const int ERROR_TOOLTIP_DURATION = 5000;
        private const int FILE_NAME_COLUMN_HEADER_WIDTH = 270;
        private const int SIZE_COLUMN_HEADER_WIDTH = 110;

        private const string BIND_PROPERTY_FOR_DISPLAY_MEMBER = "Value";
        private const string BIND_PROPERTY_FOR_VALUE_MEMBER = "Key";

        private const string FILE_IMAGE_KEY = "file";
        private const string FOLDER_IMAGE_KEY = "folder";

        #endregion
        #region Fields

        private readonly ToolTip _errorToolTip;

        #endregion
    }
}
