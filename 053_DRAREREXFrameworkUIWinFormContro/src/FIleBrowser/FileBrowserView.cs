/*
 * A WinForms user control that lists folder entries in a details ListView, with a file-name text
 * box and a filter combo box, and exposes them through IFileBrowserView properties and events.
 * Reinitialize fills the list. BeginUpdate and EndUpdate nest through a counter and show a gray
 * placeholder row while loading, and that row can't be selected. Selecting a row clears the typed
 * name and raises SelectedFileChanged. Double-clicking ".." raises BackwardRequested, and
 * double-clicking a folder raises OpenFolderRequested. Errors appear as a balloon tooltip over the
 * text box, which is hidden again when the text changes or the control becomes visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Config;

namespace DRAREREX.Framework.UI.WinFormControls.FIleBrowser
{
	public partial class FileBrowserView : UserControl, IFileBrowserView
	{		
		/// <summary>
		/// Milliseconds the error balloon stays open on each Show call.
		/// </summary>
		private const int ERROR_TOOLTIP_DURATION = 5000;
		private const int FILE_NAME_COLUMN_HEADER_WIDTH = 270;
		private const int SIZE_COLUMN_HEADER_WIDTH = 110;

		/// <summary>
		/// The combo box binds to KeyValuePair items: the list shows Value, and SelectedValue
		/// yields Key, which is passed on as the filter id.
		/// </summary>
		private const string BIND_PROPERTY_FOR_DISPLAY_MEMBER = "Value";
		private const string BIND_PROPERTY_FOR_VALUE_MEMBER = "Key";
		/// <summary>
		/// Key names given to image list slots 0 and 1 in the constructor; getImageKeyBy returns
		/// them as ListViewItem image keys.
		/// </summary>
		private const string FILE_IMAGE_KEY = "file";
		private const string FOLDER_IMAGE_KEY = "folder";

		private readonly ToolTip _errorToolTip;
		/// <summary>
		/// Tag that marks the placeholder row; real rows carry a FileInfo tag, so a Guid comparison
		/// can't match them.
		/// </summary>
		private readonly Guid _waitItem = Guid.NewGuid();
		/// <summary>
		/// Nesting depth of BeginUpdate calls; only the outermost Begin/End pair changes the list.
		/// </summary>
		private int _updateCount;

		public FileBrowserView()
		{		
			InitializeComponent();

			SelectedFileLabel = StringResources.FileBrowserEditor_File;

			// The designer leaves both image names empty, so without these keys the rows built in
			// Reinitialize would show no icon.
			_imageList.Images.SetKeyName(0, FILE_IMAGE_KEY);
			_imageList.Images.SetKeyName(1, FOLDER_IMAGE_KEY);

			// Created with components so Dispose releases it.
			_errorToolTip = new ToolTip(components);
			_errorToolTip.ToolTipIcon = ToolTipIcon.Error;
			_errorToolTip.ToolTipTitle = StringResources.FileBrowser_ErrorMessageHeader;
			_errorToolTip.IsBalloon = true;
			initializeDetailView();

			_cmbFileFilters.DisplayMember = BIND_PROPERTY_FOR_DISPLAY_MEMBER;
			_cmbFileFilters.ValueMember = BIND_PROPERTY_FOR_VALUE_MEMBER;

			_fileView.MouseDoubleClick += fileView_MouseDoubleClick;
			_fileView.SelectedIndexChanged += fileView_SelectedIndexChanged;
			_fileView.ItemSelectionChanged +=fileView_ItemSelectionChanged;
			_cmbFileFilters.SelectedIndexChanged += cmbFileFilters_SelectedIndexChanged;
			_fileNameText.TextChanged += fileNameText_TextChanged;
		}
#region IWinFormsControl

		Control IWinFormsControl.Control
		{
			get { return this; }
		}

#endregion

#region IFileBrowserView

		public KeyValuePair<String, String>[] FileFilters
		{
			// Yields null if the data source was set to anything other than a KeyValuePair array.
			get { return _cmbFileFilters.DataSource as KeyValuePair<String, String>[]; }
			set { _cmbFileFilters.DataSource = value; }
		}

		public int CurrentFilter
		{
			get { return _cmbFileFilters.SelectedIndex; }
			set { _cmbFileFilters.SelectedIndex = value; }
		}

		public bool CanCreateNewFile
		{
			get { return _fileNameText.Enabled; }
			set { _fileNameText.Enabled = value; }
		}

		public String SelectedFileText
		{
			get { return _fileNameText.Text; }
			set { _fileNameText.Text = value; }
		}

		public String SelectedFileLabel
		{
			set { _fileNameLabel.Text = value; }
		}

		public Boolean IsFileFilterVisible
		{
			set { _cmbFileFilters.Visible = value; }
		}

		public FileInfo SelectedFolder
		{
			// Null when nothing is selected or the selection is a file.
			get
			{
				var selectedFileInfo = getSelectedFile();
				return (selectedFileInfo != null && selectedFileInfo.Type == EFileType.EFILE_TYPE_FOLDER) ?
					selectedFileInfo : null;
			}
		}

		public event EventHandler BackwardRequested;
		public event DataEventHandler<FileInfo> OpenFolderRequested;
		public event DataEventHandler<String> CurrentFilterChanged;
		public event DataEventHandler<FileInfo> SelectedFileChanged;
		public event DataEventHandler<String> CurrentFileNameChanged;

		public void BeginUpdate()
		{
			// Example: Begin, Begin takes the count to 2 and adds the placeholder once; the first
			// End takes it to 1 and does nothing, and the second takes it to 0 and may clear.
			if (Interlocked.Increment(ref _updateCount) == 1)
			{
				_fileView.Items.Clear();
				_fileView.Items.Add(new ListViewItem(new [] {StringResources.FileBrowser_WaitText, String.Empty}, String.Empty)
					                    {
						                    ForeColor = System.Drawing.Color.Gray,
						                    Tag = _waitItem
					                    });
			}
		}

		public void EndUpdate()
		{
			// Clears only when the single remaining row is the placeholder. A single real row has
			// a FileInfo tag, so as Guid? gives null and the row stays.
			if (Interlocked.Decrement(ref _updateCount) == 0 && _fileView.Items.Count == 1)
			{                
                Guid itemTag;
				var value = _fileView.Items[0].Tag as Guid?;
				if (value.HasValue)
				{
					itemTag = value.Value;
					if (itemTag == _waitItem)
						_fileView.Items.Clear();
				}				
			}
		}

		public void Reinitialize(IEnumerable<FileInfo> displayingItems)
		{
			_fileNameText.Text = String.Empty;
			_fileView.Items.Clear();
			// Order is the backward entry first, then directories, then files by name, e.g. "..",
			// folder "b", "a.txt". Each Tag holds the FileInfo that getSelectedFile reads back.
			_fileView.Items.AddRange(displayingItems.OrderByDescending(info => info.IsBackward)
			    .ThenByDescending(info => info.IsDirectory)
				.ThenBy(info => info.Name)
				.Select(item => new ListViewItem(new [] {item.Name, getFileSizeText(item)}, 
				    getImageKeyBy(item.Type)) {Tag = item})
				.ToArray());
		}

		public void SetErrorMessage(String message)
		{
			_fileNameText.Focus();
			_errorToolTip.Show(message, this, _fileNameText.Location, ERROR_TOOLTIP_DURATION);
			_errorToolTip.Show(message, this, _fileNameText.Location, ERROR_TOOLTIP_DURATION);
		}

		public void SelectFileBrowserItem(string fileBrowserItemName)
		{
			// Matches on the first column text. If no row matches and the text box is empty, the
			// name goes into the text box instead. If no row matches and the box already holds
			// text, nothing changes.
			var itemToSelect = _fileView.Items.Cast<ListViewItem>().FirstOrDefault(item => item.Text == fileBrowserItemName);
			if (itemToSelect == null && SelectedFileText.IsNullOrEmpty() && fileBrowserItemName != null)
			{
				SelectedFileText = fileBrowserItemName;
				return;
			}
				
			// Selecting raises fileView_SelectedIndexChanged, which clears the text box.
			if (itemToSelect != null)
				itemToSelect.Selected = true;
		}

#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				// Fills the parent's client area each time it is shown, so a parent must already
				// be set.
				Size = Parent.ClientSize;
				_errorToolTip.Hide(this);
			}
		}

		private void initializeDetailView()
		{
			_fileView.View = View.Details;
			_fileView.FullRowSelect = true;
			_fileView.Columns.Add(StringResources.FileBrowser_FileNameColumnHeader_Text, FILE_NAME_COLUMN_HEADER_WIDTH);
			_fileView.Columns.Add(StringResources.FileBrowser_SizeColumnHeader_Text, SIZE_COLUMN_HEADER_WIDTH);
		}

		private void fileNameText_TextChanged(Object sender, EventArgs e)
		{
			_errorToolTip.Hide(this);
			CurrentFileNameChanged.Call(this, _fileNameText.Text);
		}

		private void cmbFileFilters_SelectedIndexChanged(Object sender, EventArgs e)
		{
			if (_cmbFileFilters.SelectedValue != null)
				onCurrentFilterChanged(_cmbFileFilters.SelectedValue.ToString());
		}

		private void fileView_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// Empties the typed name so it doesn't compete with the list selection.
			_fileNameText.Text = String.Empty;
			CallHelper.Call(this, SelectedFileChanged, getSelectedFile());
		}

		private void fileView_ItemSelectionChanged(Object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Deselects the placeholder as soon as it gets selected, so it never shows as chosen.
			if(e.IsSelected)
			{
				var guid = e.Item.Tag as Guid?;
				if(guid != null && guid == _waitItem)
					e.Item.Selected = false;
			}
		}

		private void fileView_MouseDoubleClick(Object sender, MouseEventArgs e)
		{
			var selectedFile = getSelectedFile();
			if (selectedFile != null)
			{
				// Checked by name before type, so the backward entry navigates back instead of
				// opening a folder.
				if (selectedFile.Name == "..")
				{
					BackwardRequested.Call(this);
					return;
				}

				if (selectedFile.Type == EFileType.EFILE_TYPE_FOLDER)
					CallHelper.Call(this, OpenFolderRequested, selectedFile);
			}
		}

		private void onCurrentFilterChanged(String filterId)
		{
			CurrentFilterChanged.Call(this, filterId);
		}

		private static String getFileSizeText(FileInfo entity)
		{
			// Rows whose SizeBytes is 0 get a blank size cell.
			if (entity.SizeBytes == 0)
				return String.Empty;
			return StringResources.FileBrowser_FileSizePrefixFormat(entity.SizeInKilobytes);
		}

		private static String getImageKeyBy(EFileType type)
		{
			switch (type)
			{
				case EFileType.EFILE_TYPE_FILE:
					return FILE_IMAGE_KEY;
				case EFileType.EFILE_TYPE_FOLDER:
					return FOLDER_IMAGE_KEY;
			}
			// Any other type gets no image key, so the row shows no icon.
			return null;
		}

		private FileInfo getSelectedFile()
		{
			FileInfo selectedItem = null;
			// MultiSelect is off, so only the first selected item matters. The placeholder's Guid
			// tag yields null through as FileInfo.
			if (_fileView.SelectedItems.Count > 0)
				selectedItem = _fileView.SelectedItems[0].Tag as FileInfo;

			return selectedItem;
		}
	}
}
