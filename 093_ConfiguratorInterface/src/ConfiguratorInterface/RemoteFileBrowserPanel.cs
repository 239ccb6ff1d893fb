/*
 * Lets a user browse a remote folder tree that starts at a given root folder, filter and select
 * files in it, and copy files between the local disk and the remote side. UpdateCurrentFolder is
 * the shared refresh step: it rebuilds the breadcrumb combo, the item list and the autocomplete
 * paths from _folder, and it caches that folder's permissions in _currentPermissions. Those cached
 * permissions then gate creating, pasting, dropping, renaming, resizing and removing. Navigation
 * handlers change _folder and then call the refresh. Drops and clipboard pastes upload local files
 * and folders into _folder recursively, while drags out of the list and the Open command download
 * remote items into new temp folders, with CombineInside keeping each written path inside its
 * target folder. The host reads the result through FileName and FileNames and is told of
 * confirmation through OkClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using garvito.ru.InfraServer;
using garvito.ngp.Application;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using garvito.ngp.Common;
using File = garvito.ru.InfraServer.File;

namespace ConfiguratorInterface
{
    public partial class RemoteFileBrowserPanel : UserControl
    {
        /// <summary>
        /// Folder whose content is listed; every navigation path reassigns it and then refreshes.
        /// </summary>
        private Folder _folder;
        /// <summary>
        /// Top of the browsable tree; the breadcrumb walk stops here and the Up button is disabled
        /// here.
        /// </summary>
        private Folder _root;

        /// <summary>
        /// Container created from the host container; uploads pass it to BlobIteratorImpl when
        /// streaming local files.
        /// </summary>
        private IContainerTrans _container;
        /// <summary>
        /// Permissions of _folder, cached by UpdateCurrentFolder, so they go stale if they change
        /// remotely before the next refresh.
        /// </summary>
        private FSPermissions _currentPermissions;

        public RemoteFileBrowserPanel(string root, garvito.ngp.Application.IContainer container)
        {
            // The KeyPress hooks go on the inner TextBox of each ToolStripTextBox, so Enter in the
            // new-folder, new-file and size boxes commits the typed value. The constructor starts
            // at the root but does not fill the list; that happens on the first
            // UpdateCurrentFolder, reached through UpdateView, FileName or a navigation handler.
            InitializeComponent();

            toolStripTextBoxNewFolder.TextBox.KeyPress += new KeyPressEventHandler(NewFolderTextBox_KeyPress);
            toolStripTextBoxNewFile.TextBox.KeyPress += NewFileTextBox_KeyPress;
            toolStripTextBoxSize.TextBox.KeyPress += FileSizeTextBox_KeyPress;

            _root = _folder = (Folder)container.FindExternalObject(root);
            _container = container.CreateContainer();
        }

        /// <summary>
        /// Returns the full path of name under baseFolder only when it lies strictly inside it,
        /// otherwise null. Both sides are normalised with GetFullPath and compared
        /// case-insensitively with a trailing separator on the base. For example, base C:\t\x with
        /// "a.txt" gives C:\t\x\a.txt, with "..\y" gives C:\t\y, which fails the prefix test and
        /// returns null, and with "" gives the base itself, which fails the length test and returns
        /// null.
        /// </summary>
        private static string CombineInside(string baseFolder, string name)
        {
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, name));
            if (fullPath.Length <= basePath.Length || !fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                return null;
            return fullPath;
        }

        /// <summary>
        /// Shortens a byte count for the list columns, keeping up to four digits before switching
        /// unit and truncating by integer division. For example, 9999 gives "9999", 20480 gives "20
        /// k" and 15728640 gives "15 M".
        /// </summary>
        private string SizeToString(long size)
        {
            if (size < 10*1024)
                return size.ToString();
            if (size < 10 * 1024 * 1024)
                return (size / 1024).ToString() + " k";
            // The long cast makes the 10 GiB bound a long product; the same expression in int
            // would overflow.
            if (size < (long)10 * 1024 * 1024 * 1024)
                return (size / 1024 / 1024).ToString() + " M";
            return (size / 1024 / 1024 / 1024).ToString() + " G";
        }

        /// <summary>
        /// Rebuilds the entire view for _folder and must run after any change to _folder or to the
        /// filter. Remote calls that fail are swallowed, so a partly readable folder still shows
        /// whatever could be read.
        /// </summary>
        private void UpdateCurrentFolder()
        {
            // The breadcrumb table maps each displayed Path to its Folder object, and the designer
            // binds comboBoxFolders to those two columns.
            DataTable tb = new DataTable();
            DataColumn col = tb.Columns.Add("Path", typeof(string));
            tb.PrimaryKey = new DataColumn[] { col };
            tb.Columns.Add("Folder", typeof(Folder));

            List<Folder> parents = new List<Folder>();

            string rootPath = _root.getPath();
            this.buttonUP.Enabled = rootPath != _folder.getPath();

            // Collects the folders from the current one up to the root, not including the root
            // itself. A folder whose path is "/" jumps to _root instead of asking for its parent.
            // If a lookup throws, the walk stops with the folders gathered so far.
            try
            {
                Folder cur = _folder;
                while (cur.getPath() != rootPath)
                {
                    parents.Add(cur);
                    cur = cur.getPath() == "/" ? _root : cur.getParent();
                }
            }
            catch
            {
            }


            // The rows are added in reverse, so the outermost folder comes first. For example,
            // with root /a and current /a/b/c, the combo holds /a/b then /a/b/c and selects index
            // 1; at the root it is empty and the index is -1.
            for (int i = parents.Count - 1; i >= 0; i--)
                tb.Rows.Add(parents[i].getPath(), parents[i]);

            // Detaching the handler stops the rebinding and reselection from firing
            // comboBoxFolders_SelectedIndexChanged and navigating again inside this refresh.
            comboBoxFolders.SelectedIndexChanged -= comboBoxFolders_SelectedIndexChanged;
            comboBoxFolders.BeginUpdate();

            

            comboBoxFolders.DataSource = tb;
            comboBoxFolders.SelectedIndex = parents.Count - 1;
            comboBoxFolders.EndUpdate();
            comboBoxFolders.SelectedIndexChanged += comboBoxFolders_SelectedIndexChanged;

            listViewFolderContent.BeginUpdate();

            listViewFolderContent.Items.Clear();

            // Empty arrays are the fallback, so a listing failure shows an empty folder instead of
            // leaving stale items.
            Folder[] folders = new Folder[0];
            File[] files = new File[0];

            try
            {
                folders = _folder.getSubfolders();
                files = _folder.getFiles();
            }
            catch
            {

            }

            AutoCompleteStringCollection acsc = new AutoCompleteStringCollection();

            // Folders are never filtered. An entry with path "/" is shown by its path, tooltipped
            // "Root", and skips the space and raw-content queries.
            foreach (Folder folder in folders)
            {
                string path = folder.getPath();
                bool isRoot = path == "/";
                string name = isRoot ? path : folder.getName();
                // -1 marks a value that could not be read, and it becomes an empty cell instead of
                // a size.
                long free = -1;
                long total = -1;

                if (!isRoot)
                {
                    try
                    {
                        free = folder.getFreeSpace();
                        total = folder.getTotalSpace();
                    }
                    catch
                    { }
                }
                
                // The subitems feed the Name, Size and Free columns; for folders the Size column
                // holds the total space.
                ListViewItem item = new ListViewItem(new string[] { name, total == -1 ? "" : SizeToString(total), free == -1 ? "" : SizeToString(free) });
                item.Text = name;

                bool isRaw = false;

                if(!isRoot)
                {
                    try
                    {
                        isRaw = folder.hasRawContent();
                    }
                    catch
                    {
                    }
                }

                try
                {
                    // Substring(4) drops the first four characters of the enum name. For example,
                    // "FSP_Both" is shown as "Both".
                    item.ToolTipText = isRoot ? "Root" : ((isRaw ? "Drive\r\n" : "Folder\r\n") + path + "\r\nPermissions: "
                        + folder.getPermissions().ToString().Substring(4) + (isRaw ? ("\r\nRaw access: " + folder.getRawContent().getPermissions().ToString().Substring(4)) : ""));
                }catch
                {
                }
                acsc.Add(path);
                item.Tag = folder;
                // The image keys match the names given to both image lists in the designer;
                // folders with raw content are shown as drives.
                item.ImageKey = isRaw ? "drive" : "folder";

                listViewFolderContent.Items.Add(item);
            }
            {
                // With no filter entries every file is listed. Otherwise the selected row's Regex,
                // bound through ValueMember "Filter", decides which file names appear.
                Regex re = comboBoxFileTypes.Items.Count == 0 ? null : (Regex)comboBoxFileTypes.SelectedValue;

                foreach (File file in files)
                {
                    string name = file.getName();
                    if (re == null || re.IsMatch(name))
                    {
                        long size = -1;
                        try
                        {
                            size = file.getSize();
                        }
                        catch
                        {
                        }

                        ListViewItem item = new ListViewItem(new string[] { name, size == -1 ? "" : SizeToString(size), "" });

                        item.Text = name;

                        string path = file.getPath();

                        try
                        {
                            item.ToolTipText = "File\r\n" + path + "\r\nPermissions: "
                            + file.getPermissions().ToString().Substring(4);
                        }
                        catch
                        {
                        }

                        // Folder and file paths both feed the file-name box's autocomplete source,
                        // which is replaced on every refresh.
                        acsc.Add(path);
                        item.Tag = file;
                        item.ImageKey = "file";

                        listViewFolderContent.Items.Add(item);
                    }
                }

                listViewFolderContent.EndUpdate();
                textBoxFileName.AutoCompleteCustomSource = acsc;

                _currentPermissions = _folder.getPermissions();

                // Creating, pasting and dropping are enabled only for FSP_Write or
                // FSP_Both on the current folder.
                newFileToolStripMenuItem.Enabled = newFolderToolStripMenuItem.Enabled = toolStripTextBoxNewFile.Enabled = toolStripTextBoxNewFolder.Enabled =
                    pasteToolStripMenuItem.Enabled = _currentPermissions == FSPermissions.FSP_Write || _currentPermissions == FSPermissions.FSP_Both;
            }
        }

        /// <summary>
        /// Raised by the OK button, and also by double-click or Enter on a non-folder item while OK
        /// is enabled.
        /// </summary>
        public event EventHandler OkClicked;

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (OkClicked != null)
                OkClicked(this, new EventArgs());
        }

        private void listViewFolderContent_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Mirrors the selection into the file-name box: the current folder path when nothing
            // is selected, the single path for one item, and quoted, space-separated paths for
            // several, for example "/a/x" "/a/y".
            List<FileSystemObject> selectedItems = new List<FileSystemObject>();
            foreach (ListViewItem item in listViewFolderContent.SelectedItems)
                selectedItems.Add((FileSystemObject)item.Tag);
            

            if(selectedItems.Count == 0)
            {
                textBoxFileName.Text = _folder.getPath();
                return;
            }

            if (selectedItems.Count == 1)
            {
                textBoxFileName.Text = selectedItems[0].getPath();
                return;
            }

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("\"{0}\"", selectedItems[0].getPath());

            for (int i = 1; i < selectedItems.Count; i++)
                sb.AppendFormat(" \"{0}\"", selectedItems[i].getPath());

            textBoxFileName.Text = sb.ToString();
        }

        private void listViewFolderContent_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listViewFolderContent.SelectedItems.Count == 0)
                return;

            // Only the first selected item is acted on.
            ListViewItem item = listViewFolderContent.SelectedItems[0];

            // The type test goes through the ORB's is_a, not a C# type check; folders are opened
            // in place, and other items confirm the dialog or are opened locally.
            if (omg.org.CORBA.OrbServices.GetSingleton().is_a(item.Tag, typeof(Folder)))
            {
                _folder = (Folder)item.Tag;
                UpdateCurrentFolder();
            }
            else if (buttonOK.Enabled)
            {
                buttonOK_Click(sender, new EventArgs());
            }
            else
            {
                openToolStripMenuItem_Click(sender, new EventArgs());
            }

            
        }

        private void buttonUP_Click(object sender, EventArgs e)
        {
            // If getParent throws, for example at the top of the remote tree, the handler returns
            // without refreshing.
            try
            {
                _folder = _folder.getParent();
                textBoxFileName.Text = _folder.getPath();
            }
            catch { return;}

            UpdateCurrentFolder();
        }

        /// <summary>
        /// Renames the remote object after an in-place edit; an unchanged label does nothing.
        /// </summary>
        private void listViewFolderContent_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem item = listViewFolderContent.Items[e.Item];
            if (item.Text == e.Label)
                return;
            FileSystemObject fso = (FileSystemObject)item.Tag;

            try
            {
                // setName returns the renamed object, which replaces the Tag so later operations
                // act on the new name. If the rename fails, CancelEdit restores the old label.
                fso = fso.setName(e.Label);
                item.Tag = fso;
                textBoxFileName.Text = fso.getPath();
            }
            catch 
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Keyboard shortcuts: Delete removes, F5 refreshes, F2 starts a rename, Enter behaves like
        /// double-click, Backspace goes up, and Shift+Insert or Ctrl+V pastes.
        /// </summary>
        private void listViewFolderContent_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    RemoveSelected();
                    break;
                case Keys.F5:
                    UpdateCurrentFolder();
                    break;
                case Keys.F2:
                    // F2 renames only with write access to the current folder, label editing on,
                    // and exactly one item selected.
                    if (_currentPermissions == FSPermissions.FSP_Write || _currentPermissions == FSPermissions.FSP_Both)
                        if (listViewFolderContent.LabelEdit && listViewFolderContent.SelectedItems.Count == 1)
                            listViewFolderContent.SelectedItems[0].BeginEdit();
                    break;
                case Keys.Return:
                    listViewFolderContent_MouseDoubleClick(sender, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                    break;
                case Keys.Back:
                    buttonUP_Click(sender, new EventArgs());
                    break;
                default:
                    if (listViewFolderContent.LabelEdit)
                    {
                        // && binds tighter than ||, so this reads as (Insert with Shift) or (V
                        // with Control); pasting also needs label editing, which Editable turns
                        // on.
                        if (e.KeyCode == Keys.Insert && e.Shift || e.KeyCode == Keys.V && e.Control)
                            Upload(Clipboard.GetDataObject());
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes the selected remote items after a Yes/No confirmation. It needs both Editable
        /// and write access to the current folder.
        /// </summary>
        private void RemoveSelected()
        {
            if (listViewFolderContent.LabelEdit)
            {
                if (_currentPermissions == FSPermissions.FSP_Write || _currentPermissions == FSPermissions.FSP_Both)
                {
                    int cnt = listViewFolderContent.SelectedItems.Count;
                    if (cnt == 0)
                        return;
                    if (MessageBox.Show(this, "Do you really want to delete\r\nthe selected file(s)?", "Delete confirmation",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;
                    // Only items whose Remove succeeded are collected, so failed deletions stay in
                    // the list without any message.
                    List<ListViewItem> toBeDeleter = new List<ListViewItem>();
                    foreach (ListViewItem item in listViewFolderContent.SelectedItems)
                    {
                        FileSystemObject fso = (FileSystemObject)item.Tag;
                        try
                        {
                            fso.Remove();
                            toBeDeleter.Add(item);
                        }
                        catch
                        {
                        }
                    }
                    // The selection handler is detached while removing, so it does not rewrite the
                    // file-name box for each item; the box is then cleared once.
                    listViewFolderContent.ItemSelectionChanged -= listViewFolderContent_ItemSelectionChanged;
                    foreach (ListViewItem item in toBeDeleter)
                        listViewFolderContent.Items.Remove(item);
                    textBoxFileName.Text = "";
                    listViewFolderContent.ItemSelectionChanged += listViewFolderContent_ItemSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Copies one local file into destFolder under the same name. It reuses an existing remote
        /// file, which is then overwritten, or creates a new one. It returns null if neither works
        /// or if the upload fails.
        /// </summary>
        private File UploadFile(Folder destFolder, string filePath)
        {
            string fileName = Path.GetFileName(filePath);

            File newFile = null;

            try
            {
                newFile = destFolder.getFile(fileName);
            }
            catch  
            {
                try
                {
                    newFile = destFolder.createFile(fileName);
                }catch
                {
                }
            }

            if (newFile != null)
            {
                try
                {
                    // FileShare.ReadWrite lets files that other processes hold open for writing
                    // still be read. The stream is handed to the BlobIteratorImpl and not closed
                    // here.
                    FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    BlobIteratorImpl blb = new BlobIteratorImpl(_container, fs, "application/data", "");
                    newFile.putData(blb);
                }
                catch
                {
                    return null;
                }
            }

            return newFile;
        }

        /// <summary>
        /// Recursively mirrors a local directory into destFolder, reusing or creating the
        /// subfolder. Failures on individual files or subfolders are ignored, so a non-null result
        /// can still mean a partial copy.
        /// </summary>
        private Folder UploadFolder(Folder destFolder, string folderPath)
        {
            string folderName = Path.GetFileName(folderPath);

            Folder newSub = null;

            try
            {
                newSub = destFolder.getFolder(folderName);
            }
            catch 
            {
                try
                {
                    newSub = destFolder.createFolder(folderName);
                }catch
                {
                }
            }

            if (newSub == null)
                return newSub;
            foreach (string filePath in Directory.GetFiles(folderPath))
                UploadFile(newSub, filePath);

            foreach (string subPath in Directory.GetDirectories(folderPath))
                UploadFolder(newSub, subPath);

            return newSub;
        }

        /// <summary>
        /// Navigates to the folder picked in the breadcrumb. The path comparison skips a refresh
        /// when the pick is the folder already shown.
        /// </summary>
        private void comboBoxFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            Folder newFolder = (Folder)comboBoxFolders.SelectedValue;

            if (_folder.getPath() == newFolder.getPath())
                return;
            _folder = newFolder;
            textBoxFileName.Text = _folder.getPath();
            UpdateCurrentFolder();
        }

        /// <summary>
        /// Shared by drag-drop, the Paste menu and the paste shortcuts, and it acts only on
        /// file-drop data. Directories and files are uploaded into _folder, and the top-level names
        /// that succeeded are selected after the refresh.
        /// </summary>
        private void Upload(IDataObject data)
        {
            if (!data.GetDataPresent(DataFormats.FileDrop))
                return;
            string[] droppedFiles = (string[])data.GetData(DataFormats.FileDrop);


            List<string> uploadedNames = new List<string>();

            foreach (string path in droppedFiles)
            {
                string name = System.IO.Path.GetFileName(path);
                if (Directory.Exists(path))
                {
                    if (UploadFolder(_folder, path) != null)
                        uploadedNames.Add(name);
                }
                else
                {
                    if (UploadFile(_folder, path) != null)
                        uploadedNames.Add(name);
                }
            }

            UpdateCurrentFolder();

            SelectItems(uploadedNames);
        }

        /// <summary>
        /// Selects every item whose displayed text is among names and scrolls the first match into
        /// view. The existing selection is cleared first. Any enumerable other than a List is
        /// copied to one so Contains can be used.
        /// </summary>
        private void SelectItems(IEnumerable<string> names)
        {
            listViewFolderContent.SelectedItems.Clear();
            ListViewItem showItem = null;
            List<string> lst = names as List<string>;
            if (lst == null)
                lst = new List<string>(names);

            foreach (ListViewItem item in listViewFolderContent.Items)
            {
                if (lst.Contains(item.Text))
                {
                    item.Selected = true;
                    if (showItem == null)
                        showItem = item;
                }
            }
            if (showItem != null)
                showItem.EnsureVisible();
        }

        private void listViewFolderContent_DragDrop(object sender, DragEventArgs e)
        {
            Upload(e.Data);
        }

        /// <summary>
        /// Copy is offered only for file drops onto a folder with write access; anything else shows
        /// the no-drop effect.
        /// </summary>
        private void listViewFolderContent_DragOver(object sender, DragEventArgs e)
        {
            if(e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                if (_currentPermissions == FSPermissions.FSP_Both || _currentPermissions == FSPermissions.FSP_Write)
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
            }

            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Toggles multiple selection in the list, which decides whether FileNames and the
        /// file-name box can hold several paths.
        /// </summary>
        public bool Multiselect
        {
            get { return listViewFolderContent.MultiSelect; }
            set { listViewFolderContent.MultiSelect = value; }
        }

        /// <summary>
        /// Reads the file-name box. Setting a path tries it as a folder under the root first, then
        /// as a file, and ignores failures of either.
        /// </summary>
        public string FileName
        {
            get
            {
                return textBoxFileName.Text;
            }
            set
            {
                // An unchanged value is ignored before any remote lookup.
                if (textBoxFileName.Text == value)
                    return;
      
                try
                {
                    _folder = _root.getFolder(value);
                    // A visible panel is refreshed at once. A hidden one only gets the text, which
                    // UpdateView later uses to select the matching item.
                    if (this.Visible)
                    {
                        UpdateCurrentFolder();
                        return;
                    }
                    textBoxFileName.Text = value;
                }
                catch { };

                try
                {
                    // A file path opens its parent folder; when visible, the file is selected by
                    // name after the refresh.
                    File file = _root.getFile(value);
                    _folder = file.getParent();
                    if (this.Visible)
                    {
                        UpdateCurrentFolder();
                        SelectItems(new string[] { file.getName() });
                    }
                    else
                        textBoxFileName.Text = value;
                }
                catch { ; };
            }
        }

        /// <summary>
        /// Full remote paths of the selected items, in selection order; empty when nothing is
        /// selected.
        /// </summary>
        public string[] FileNames
        {
            get 
            {
                string[] arr = new string[listViewFolderContent.SelectedItems.Count];
                for (int i = 0; i < arr.Length; i++)
                    arr[i] = ((FileSystemObject)listViewFolderContent.SelectedItems[i].Tag).getPath();

                return arr;
            }
        }

        public View View
        {
            get
            {
                return listViewFolderContent.View;
            }
            set
            {
                // Checking the matching context-menu item is enough here: its CheckedChanged
                // handler unchecks the other view items and sets the ListView's View. An unlisted
                // value changes nothing.
                switch (value)
                {
                    case View.LargeIcon:
                        largeIconsToolStripMenuItem.Checked = true;
                        break;
                    case View.Details:
                        detailsToolStripMenuItem.Checked = true;
                        break;
                    case View.List:
                        listToolStripMenuItem.Checked = true;
                        break;
                    case View.SmallIcon:
                        smallIconsToolStripMenuItem.Checked = true;
                        break;
                    case View.Tile: 
                        tileToolStripMenuItem.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Ties label editing and drop acceptance together; label editing also gates Delete, paste
        /// shortcuts and removal.
        /// </summary>
        public bool Editable
        {
            get { return listViewFolderContent.LabelEdit; }
            set
            {
                listViewFolderContent.LabelEdit = value;
                listViewFolderContent.AllowDrop = value;
            }
        }

        /// <summary>
        /// Each view handler is wired in the designer to both the item in contextMenuViews and its
        /// twin in the folder context menu's View submenu. It copies the checked state to the twin
        /// and, when checked, unchecks the other views and applies this one. Setting Checked to its
        /// current value raises no event, so the mirroring settles.
        /// </summary>
        private void largeIconsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            largeIconsToolStripMenuItem1.Checked = largeIconsToolStripMenuItem.Checked;

            if (largeIconsToolStripMenuItem.Checked)
            {
                smallIconsToolStripMenuItem.Checked = listToolStripMenuItem.Checked = detailsToolStripMenuItem.Checked = tileToolStripMenuItem.Checked
                     = false;
                listViewFolderContent.View = View.LargeIcon;
            }
        }

        private void smallIconsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            smallIconsToolStripMenuItem1.Checked = smallIconsToolStripMenuItem.Checked;

            if (smallIconsToolStripMenuItem.Checked)
            {
                largeIconsToolStripMenuItem.Checked = listToolStripMenuItem.Checked = detailsToolStripMenuItem.Checked = tileToolStripMenuItem.Checked
                    = false;
                listViewFolderContent.View = View.SmallIcon;
            }
        }

        private void listToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            listToolStripMenuItem1.Checked = listToolStripMenuItem.Checked;

            if (listToolStripMenuItem.Checked)
            {
                largeIconsToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = detailsToolStripMenuItem.Checked = tileToolStripMenuItem.Checked
                     = false;
                listViewFolderContent.View = View.List;
            }
        }

        

        private void detailsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            detailsToolStripMenuItem1.Checked = detailsToolStripMenuItem.Checked;

            if (detailsToolStripMenuItem.Checked)
            {
                largeIconsToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = listToolStripMenuItem.Checked = tileToolStripMenuItem.Checked
                     = false;
                listViewFolderContent.View = View.Details;
            }
        }

        private void tileToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            tileToolStripMenuItem1.Checked = tileToolStripMenuItem.Checked;

            if (tileToolStripMenuItem.Checked)
            {
                largeIconsToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = detailsToolStripMenuItem.Checked = listToolStripMenuItem.Checked
                    = false;
                listViewFolderContent.View = View.Tile;
            }
        }

        /// <summary>
        /// Opens the view menu at the click point, in the button's coordinates.
        /// </summary>
        private void button1_MouseClick(object sender, MouseEventArgs e)
        {
            contextMenuViews.Show(button1, e.Location);
        }

        private string _filter;

        /// <summary>
        /// Parses an OpenFileDialog-style filter of alternating display names and masks, for
        /// example "Text|*.txt;*.log|All|*.*", into rows of name and Regex for comboBoxFileTypes.
        /// </summary>
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                if (_filter == value)
                    return;

                _filter = value;

                string[] arr = value.Split('|');
                // An odd count of parts means a name without a mask and is rejected with
                // ArgumentException. _filter has already been updated at this point.
                if (arr.Length % 2 != 0)
                    throw new ArgumentException();
                DataTable tb = new DataTable();
                tb.Columns.Add("Name", typeof(string));
                tb.Columns.Add("Filter", typeof(Regex));
                for (int i = 0; i < arr.Length; i += 2)
                {
                    string mask = arr[i + 1];
                    string re;
                    // A mask list containing *.* matches any name. Otherwise ';' becomes
                    // alternation, '.' is escaped, '*' becomes ".*" and '?' becomes ".?", so
                    // "*.txt;*.log" becomes ".*\.txt|.*\.log".
                    if (Array.IndexOf(mask.Split(';'), "*.*") != -1)
                    {
                        re = ".*";
                    }
                    else
                    {
                        re = mask.Replace(';', '|').Replace(".", "\\.").Replace("*", ".*").Replace("?", ".?");
                    }
                    Regex regex = new Regex(re, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    tb.Rows.Add(arr[i], regex);
                }

                // The handler is detached during rebinding so the new data source does not trigger
                // a refresh on its own.
                comboBoxFileTypes.SelectedIndexChanged -= comboBoxFileTypes_SelectedIndexChanged;
                comboBoxFileTypes.DataSource = tb;
                comboBoxFileTypes.SelectedIndexChanged += comboBoxFileTypes_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Setting the index raises SelectedIndexChanged, which refreshes the list with the newly
        /// chosen filter.
        /// </summary>
        public int FilterIndex
        {
            get
            {
                return comboBoxFileTypes.SelectedIndex;
            }
            set
            {
                comboBoxFileTypes.SelectedIndex = value;
            }
        }

        

        /// <summary>
        /// Enables both buttons together; the enabled state of OK also decides whether double-click
        /// or Enter on a file confirms or opens it.
        /// </summary>
        public bool EnableOkCancelButtons
        {
            get
            {
                return buttonOK.Enabled;
            }
            set
            {
                this.buttonOK.Enabled = this.buttonCancel.Enabled = value;
            }
        }

        private void comboBoxFileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCurrentFolder();
        }

        /// <summary>
        /// Temp folder promised to the drop target for the current outgoing drag; it is only
        /// created when the drag ends in a drop.
        /// </summary>
        private string _dragPath = "";

        private void listViewFolderContent_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts when the left button moves away from the MouseDown point p with
            // something selected.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Location != p && listViewFolderContent.SelectedItems.Count != 0)
            {
                _dragPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                _dragged.Clear();
                // Folders with raw content, shown as drives, are left out of the drag.
                foreach (ListViewItem item in listViewFolderContent.SelectedItems)
                    if (!omg.org.CORBA.OrbServices.GetSingleton().is_a(item.Tag, typeof(Folder)) || ((Folder)item.Tag).hasRawContent() == false)
                        _dragged.Add((FileSystemObject)item.Tag);

                if (_dragged.Count == 0)
                    return;
                StringCollection sc = new StringCollection();

                // The drop list holds paths under _dragPath that do not exist yet; names that
                // would resolve outside that folder are dropped.
                foreach (FileSystemObject f in _dragged)
                {
                    string target = CombineInside(_dragPath, f.getName());
                    if (target != null)
                        sc.Add(target);
                }

                if (sc.Count == 0)
                    return;

                DataObject data = new DataObject();
                data.SetFileDropList(sc);

                listViewFolderContent.DoDragDrop(data, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Point where the left button last went down, used by MouseMove to tell a drag from a
        /// plain click.
        /// </summary>
        Point p = Point.Empty;

        private void listViewFolderContent_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                p = e.Location;
        }

        private void listViewFolderContent_MouseUp(object sender, MouseEventArgs e)
        {
            // With nothing selected, this shows the folder menu. With one item selected, it shows
            // the file menu only if that item's permissions are not FSP_None. With several
            // selected, only Remove is offered, and only with write access to the current folder.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // wa is true when the current folder allows writing.
                bool wa = _currentPermissions == FSPermissions.FSP_Write || _currentPermissions == FSPermissions.FSP_Both;

                if (listViewFolderContent.SelectedItems.Count == 0)
                {
                    contextMenuCurrentFolder.Show((Control)sender, e.Location);
                }
                else if (listViewFolderContent.SelectedItems.Count == 1)
                {
                    object fso = listViewFolderContent.SelectedItems[0].Tag;
                    FSPermissions fsp = ((FileSystemObject)fso).getPermissions();

                    if (fsp != FSPermissions.FSP_None)
                    {
                        if (omg.org.CORBA.OrbServices.GetSingleton().is_a(fso, typeof(File)))
                        {
                            File file = (File)fso;
                            openToolStripMenuItem.Enabled = true;
                            renameToolStripMenuItem.Enabled = removeToolStripMenuItem.Enabled = wa && !(fsp == FSPermissions.FSP_Read);
                            resizeToolStripMenuItem.Enabled = toolStripTextBoxSize.Enabled = !(fsp == FSPermissions.FSP_Read);

                            long fileSize = file.getSize();
                            string textSize;

                            // Sizes are shown in the largest unit that divides them exactly, in a
                            // form FileSizeTextBox_KeyPress parses back. For example, 3145728
                            // gives "3 Mb", 1536 stays "1536", and 0 gives "0".
                            if (fileSize == 0)
                                textSize = "0";
                            else if (fileSize % (1024 * 1024 * 1024) == 0)
                                textSize = string.Format("{0} Gb", fileSize / 1024 / 1024 / 1024);
                            else if (fileSize % (1024 * 1024) == 0)
                                textSize = string.Format("{0} Mb", fileSize / 1024 / 1024);
                            else if (fileSize % 1024 == 0)
                                textSize = string.Format("{0} Kb", fileSize / 1024);
                            else
                                textSize = string.Format("{0}", fileSize);

                            toolStripTextBoxSize.TextBox.Text = textSize;
                        }
                        else if (wa)
                        {
                            // For a single folder, open and resize are disabled; rename and remove
                            // follow the folder's own permissions.
                            resizeToolStripMenuItem.Enabled = toolStripTextBoxSize.Enabled = openToolStripMenuItem.Enabled = false;
                            renameToolStripMenuItem.Enabled = removeToolStripMenuItem.Enabled = !(fsp == FSPermissions.FSP_Read);
                        }
                        else
                        {
                            return;
                        }
                        contextMenuFile.Show((Control)sender, e.Location);
                    }
                }
                else if (wa)
                {
                    resizeToolStripMenuItem.Enabled = toolStripTextBoxSize.Enabled = renameToolStripMenuItem.Enabled = openToolStripMenuItem.Enabled = false;
                    removeToolStripMenuItem.Enabled = true;
                    contextMenuFile.Show((Control)sender, e.Location);
                }
            }
        }

        /// <summary>
        /// Writes a remote file to a new local file in 128 KiB chunks and returns whether the whole
        /// copy succeeded. CreateNew makes an existing destination fail with false. For example, a
        /// 300000-byte file is read as 131072, 131072 and 37856 bytes.
        /// </summary>
        private bool DownloadFile(string destName, File file)
        {
            BlobIterator blb = null;

            try
            {
                using (Stream stream = new FileStream(destName, FileMode.CreateNew, FileAccess.Write))
                {
                    blb = file.readData();

                    long size;
                    string mediaType, description;

                    blb.GetInfo(out size, out mediaType, out description);

                    for (long i = 0; i < size; i += 128 * 1024)
                    {
                        long portion = Math.Min(size - i, 128 * 1024);

                        byte[] array = blb.GetContent(i, portion);

                        stream.Write(array, 0, array.Length);
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // The blob iterator is destroyed on every path, including failures; errors from
                // Destroy are ignored.
                if (blb != null)
                    try
                    {
                        blb.Destroy();
                    }
                    catch
                    {
                    }
            }
        }

        /// <summary>
        /// Recreates a remote folder tree under destFolder. Any file or folder name that would
        /// resolve outside its destination is skipped, and failed file downloads are ignored.
        /// </summary>
        private void DownloadFolder(string destFolder, Folder folder)
        {
            string dest = CombineInside(destFolder, folder.getName());
            if (dest == null)
                return;

            Directory.CreateDirectory(dest);
            foreach (File file in folder.getFiles())
            {
                string target = CombineInside(dest, file.getName());
                if (target != null)
                    DownloadFile(target, file);
            }

            foreach (Folder subFolder in folder.getSubfolders())
                DownloadFolder(dest, subFolder);
        }

        /// <summary>
        /// Remote items captured when the outgoing drag started; downloaded on drop, cleared on
        /// cancel.
        /// </summary>
        List<FileSystemObject> _dragged = new List<FileSystemObject>();

        private void listViewFolderContent_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {

            // The promised files are written into _dragPath once the drag resolves to a drop, so
            // they exist when the target reads the drop list.
            if (e.Action == DragAction.Drop)
            {
                Directory.CreateDirectory(_dragPath);

                foreach (FileSystemObject fso in _dragged)
                {
                    if (omg.org.CORBA.OrbServices.GetSingleton().is_a(fso, typeof(Folder)))
                    {
                        DownloadFolder(_dragPath, (Folder)fso);
                    }
                    else
                    {
                        File file = (File)fso;
                        string target = CombineInside(_dragPath, file.getName());
                        if (target != null)
                            DownloadFile(target, file);
                    }
                }
            }
            else if (e.Action == DragAction.Cancel)
            {
                _dragged.Clear();
                _dragPath = "";
            }
        }

        /// <summary>
        /// Clicking a view item toggles the item in contextMenuViews, whose CheckedChanged handler
        /// applies the view and updates its twin.
        /// </summary>
        private void largeIconsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            largeIconsToolStripMenuItem.Checked = !largeIconsToolStripMenuItem.Checked;
        }

        private void smallIconsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            smallIconsToolStripMenuItem.Checked = !smallIconsToolStripMenuItem.Checked;
        }

        private void listToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            listToolStripMenuItem.Checked = !listToolStripMenuItem.Checked;
        }

        private void detailsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            detailsToolStripMenuItem.Checked = !detailsToolStripMenuItem.Checked;
        }

        private void tileToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            tileToolStripMenuItem.Checked = !tileToolStripMenuItem.Checked;
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateCurrentFolder();
        }

        private void toolStripTextBoxNewFile_Click(object sender, EventArgs e)
        {
            try
            {
                string name = toolStripTextBoxNewFile.TextBox.Text;
                _folder.createFile(name);
                UpdateCurrentFolder();
                SelectItems(new string[] { name });
            }
            catch { }
        }

        /// <summary>
        /// Enter creates a folder with the typed name, refreshes and selects it. Failures are
        /// silently ignored, and the menu closes either way.
        /// </summary>
        private void NewFolderTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                try
                {
                    string name = ((TextBox)sender).Text;
                    _folder.createFolder(name);
                    UpdateCurrentFolder();
                    SelectItems(new string[] { name });
                }
                catch
                {
                }
                contextMenuCurrentFolder.Hide();
            }
        }

        /// <summary>
        /// Same flow as the new-folder box, except that a failure is logged.
        /// </summary>
        private void NewFileTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                try
                {
                    string name = ((TextBox)sender).Text;
                    _folder.createFile(name);
                    UpdateCurrentFolder();
                    SelectItems(new string[] { name });
                }
                catch (Exception ex)
                {
                    Utils.Log(ex);
                }
                contextMenuCurrentFolder.Hide();
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Upload(Clipboard.GetDataObject());
        }

        private void FileSizeTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            int s = (int)e.KeyChar;
            Utils.Log(s.ToString());
            // Enter applies the typed size to the first selected file. An optional trailing 'b' is
            // removed first, then an optional k, m or g multiplier. For example, "3 mb" becomes "3
            // m", then 3 × 1048576. Text that does not parse as a number does nothing.
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                string text = ((TextBox)sender).Text.Trim().ToLower();

                long unit = 1;
                int last = text.Length - 1;
                
                if(text.EndsWith("b"))
                {
                    text = text.Substring(0, last);
                    --last;
                }
                if (text.EndsWith("k"))
                {
                    unit = 1024;
                    text = text.Substring(0, last);
                }
                else if (text.EndsWith("m"))
                {
                    unit = 1048576;
                    text = text.Substring(0, last);
                }
                else if(text.EndsWith("g"))
                {
                    unit = 1073741824;
                    text = text.Substring(0, last);
                }

                long newSize;

                if (long.TryParse(text.Trim(), out newSize))
                {
                    newSize *= unit;
                    try
                    {
                        ListViewItem view = listViewFolderContent.SelectedItems[0];
                        string name = view.Text;
                        ((File)view.Tag).Resize(newSize);
                        UpdateCurrentFolder();
                        this.SelectItems(new string[] { name });
                        // The menu closes only after a successful resize; on failure it stays open
                        // with the typed text.
                        contextMenuFile.Hide();
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the first selected item into a new, uniquely named temp folder and hands it to
        /// the shell to open. A Win32Exception, for example when no application is registered for
        /// the file, is ignored.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listViewFolderContent.SelectedItems.Count == 0)
                return;

            File file = (File)listViewFolderContent.SelectedItems[0].Tag;
            string destFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));


            Directory.CreateDirectory(destFolder);
            string destPath = CombineInside(destFolder, file.getName());

            if (destPath != null && DownloadFile(destPath, file))
            {
                try
                {
                    Process.Start(destPath);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelected();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewFolderContent.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// Refreshes the list, then selects the item whose name is the text after the last '/' in
        /// the file-name box, unless the box holds the current folder's path. For example,
        /// "/a/b/x.txt" selects "x.txt".
        /// </summary>
        public void UpdateView()
        {
            UpdateCurrentFolder();

            if (_folder.getPath() != textBoxFileName.Text)
            {
                int lastSlash = textBoxFileName.Text.LastIndexOf('/');
                if (lastSlash != -1)
                    SelectItems(new string[] { textBoxFileName.Text.Substring(lastSlash + 1) });
            }
        }
    }
}
