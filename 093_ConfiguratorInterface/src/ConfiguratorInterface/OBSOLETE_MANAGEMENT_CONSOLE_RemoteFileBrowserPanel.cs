/*
 * A WinForms user control that browses a folder tree of remote objects reached through the ORB. It
 * starts from a root folder looked up in a container and lets the user navigate, filter, create,
 * rename, resize, delete, open, upload and drag out files. UpdateCurrentFolder is the hub: most
 * actions change _folder or the remote tree and then call it to rebuild the path combo box, the
 * item list, the autocomplete list and _currentPermissions. That cached permission value gates the
 * write actions, while the Editable property gates label editing, dropping, deletion and the paste
 * shortcuts. Remote calls are mostly wrapped in catch-all blocks, so a failing object is skipped
 * instead of stopping the view. Uploads take local paths from the clipboard or a drop, and
 * downloads go into fresh temporary folders, both for opening a file and for dragging items out to
 * other applications.
 */
#pragma warning disable 1587
///<summary>
/// Implementation of Remote File Browser - anologue of FileBrowserPanel.
/// RemoteFileBrowserPanel uses remote implementation through IIOP instead of local File and Folder interfaces.
///</summary>

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using omg.org.CORBA;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ngp.Component;

namespace ConfiguratorInterface
{
    public class OBSOLETE_MANAGEMENT_CONSOLE_RemoteFileBrowserPanel : UserControl
    {
        /// <summary>
        /// The folder whose content is shown. It starts equal to _root, and each navigation step
        /// replaces it and then refreshes.
        /// </summary>
        private garvito.ru.InfraServer.Folder _folder;
        
        /// <summary>
        /// Remote items captured when a drag out of the list starts. QueryContinueDrag downloads
        /// them on drop and clears them on cancel.
        /// </summary>
        private List<garvito.ru.InfraServer.FileSystemObject> _dragged = new List<garvito.ru.InfraServer.FileSystemObject>();
        /// <summary>
        /// Fresh temporary directory for the current outgoing drag. The drop list names files
        /// inside it before it exists, and it is created only when the drop happens.
        /// </summary>
        private string _dragPath = "";
        /// <summary>
        /// Top of the browsable tree. UpdateCurrentFolder stops its upward walk at this path, and
        /// FileName resolves values relative to it.
        /// </summary>
        private garvito.ru.InfraServer.Folder _root;
        /// <summary>
        /// Position of the last left mouse-button press, so MouseMove starts a drag only after the
        /// pointer has moved away from it.
        /// </summary>
        private Point p = Point.Empty;
        /// <summary>
        /// Permissions of _folder as read at the end of UpdateCurrentFolder. Only Write and
        /// ReadWrite unlock creating, pasting, renaming, deleting and dropping. Until the first
        /// refresh it holds the enum's default value.
        /// </summary>
        private garvito.ru.InfraServer.FSPermissions _currentPermissions;
        /// <summary>
        /// The raw filter string last given to Filter, kept so that assigning an unchanged value
        /// does nothing.
        /// </summary>
        private string _filter;

        /// <summary>
        /// Resolves root through the container and casts it to a remote folder, so the name must
        /// refer to one. The list is not filled here; a later call such as UpdateView fills it.
        /// </summary>
        public OBSOLETE_MANAGEMENT_CONSOLE_RemoteFileBrowserPanel(string root, garvito.ngp.Common.IContainer container)
        {
            InitializeComponent();
            
            // Each ToolStripTextBox hosts a plain TextBox, and handling its KeyPress lets Enter
            // typed inside the menu box trigger the create or resize action.
            toolStripTextBoxNewFolder.TextBox.KeyPress += NewFolderTextBox_KeyPress;
            toolStripTextBoxNewFile.TextBox.KeyPress += NewFileTextBox_KeyPress;
            toolStripTextBoxSize.TextBox.KeyPress += FileSizeTextBox_KeyPress;

            _root = _folder = (garvito.ru.InfraServer.Folder)container.FindExternalObject(root);
        }

        /// <summary>
        /// Chooses the largest unit that still gives a value of at least 10, using integer
        /// division. For example, 5000 stays "5000", 20480 becomes "20 k" and 52428800 becomes "50
        /// M". The long cast in the third test keeps the 10 GiB limit from overflowing int
        /// arithmetic.
        /// </summary>
        private string SizeToString(long size)
        {
            if (size < 1024*10)
                return size.ToString();

            if (size < 1024*1024*10)
                return (size/1024).ToString()+" k";

            if(size < (long)1024*1024*1024*10)
                return (size / 1024 / 1024).ToString() + " M";
            else
                return (size / 1024 / 1024 / 1024).ToString() + " G";
        }

        /// <summary>
        /// Rebuilds everything that depends on _folder: the path combo box, the list of subfolders
        /// and files, the file name autocomplete list, and _currentPermissions with the menu items
        /// that need write access. Callers that change _folder or the remote tree call this
        /// afterwards.
        /// </summary>
        private void UpdateCurrentFolder()
        {
            // Init Combobox with current Remote Folder path
            DataTable pathDT = new DataTable();
            // The Path column is the primary key, so the table refuses two rows with the same
            // path.
            pathDT.PrimaryKey = new DataColumn[] {pathDT.Columns.Add("Path", typeof (string))};
            pathDT.Columns.Add("Folder", typeof (garvito.ru.InfraServer.Folder));

            List<garvito.ru.InfraServer.Folder> subfolders = new List<garvito.ru.InfraServer.Folder>();
            // This local p hides the field p inside this method; here it holds the root's path.
            string p = _root.getPath();
            // Up is disabled only when the current folder is the root itself.
            buttonUP.Enabled = (p != _folder.getPath());
            try
            {
                // Walks from the current folder toward the root, collecting every folder below the
                // root. A folder whose path is "/" jumps to _root instead of asking for its
                // parent. If a remote call fails, the walk stops and the combo box shows only what
                // was collected.
                garvito.ru.InfraServer.Folder tmp = _folder;
                while (tmp.getPath() != p)
                {
                    subfolders.Add(tmp);
                    tmp = (tmp.getPath() == "/") ? _root : tmp.getParent();
                }
            }
            catch
            {
                // Something strange has happened, but it is not a reason for losing user local permissions to Root Folder.
            }

            // The list was built deepest first, so reversing it puts the shallowest folder at the
            // top and the current folder last. For root "/r" and current "/r/a/b", the rows are
            // /r/a then /r/a/b, and index 1 is selected.
            for (int i = subfolders.Count - 1; i >= 0; i--)
            {
                pathDT.Rows.Add(new object[] {subfolders[i].getPath(), subfolders[i]});
            }

            // Detaching the handler keeps the DataSource and SelectedIndex changes from firing
            // comboBoxFolders_SelectedIndexChanged, which would navigate and call this method
            // again. When the current folder is the root, the table is empty and the index is set
            // to -1.
            comboBoxFolders.SelectedIndexChanged -= comboBoxFolders_SelectedIndexChanged;
            comboBoxFolders.BeginUpdate();
            comboBoxFolders.DataSource = pathDT;
            comboBoxFolders.SelectedIndex = subfolders.Count - 1;
            comboBoxFolders.EndUpdate();
            comboBoxFolders.SelectedIndexChanged += comboBoxFolders_SelectedIndexChanged;

            // Fill list view with folder subfolders and files
            listViewFolderContent.BeginUpdate();
            // The list is cleared inside BeginUpdate, so it repaints only once, at EndUpdate.
            listViewFolderContent.Items.Clear();

            // Starting from empty arrays means a failed listing leaves the list empty instead of
            // throwing. If only getFiles fails, the folders are still shown.
            garvito.ru.InfraServer.Folder[] subfoldersR = new garvito.ru.InfraServer.Folder[0];
            garvito.ru.InfraServer.File[] subfilesR = new garvito.ru.InfraServer.File[0];
            try
            {
                subfoldersR = _folder.getSubfolders();
                subfilesR = _folder.getFiles();
            }
            catch
            {
                // Something strange has happened, but it is not a reason for losing user local permissions to Root Folder.
            }

            AutoCompleteStringCollection sc = new AutoCompleteStringCollection();
            
            // Folders are added before files and are never subject to the file type filter.
            foreach (garvito.ru.InfraServer.Folder subf in subfoldersR)
            {
                string _path = subf.getPath();
                // A subfolder reporting the path "/" is shown by that path and gets no size
                // columns and no permission tooltip.
                bool isRoot = (_path == "/");
                string _name = (isRoot) ? _path : subf.getName();

                // -1 marks a size that could not be read, and its column is left blank.
                long f = -1;
                long total = -1;
                if (!isRoot)
                {
                    try
                    {
                        f = subf.getFreeSpace();
                        total = subf.getTotalSpace();
                    }
                    catch
                    {
                        // Something strange has happened, but it is not a reason for losing user local permissions to Root Folder.
                    }
                }

                // Columns follow the headers Name, Size and Free; for a folder, Size holds its
                // total space.
                ListViewItem lvi = new ListViewItem(new string[] { _name, (total == -1) ? "" : SizeToString(total), (f == -1) ? "" : SizeToString(f) });
                lvi.Text = _name;

                try
                {
                    // Substring(4) drops the first four characters of the permission enum's text
                    // before it is shown.
                    lvi.ToolTipText = isRoot ? "Root" : "Folder\r\n" + _path + "\r\nPermissions: " + subf.getPermissions().ToString().Substring(4);
                }
                catch
                {
                    // If we don't have Files access Permissions (less 'Execute' risk of losing Folder), just miss ToolTip
                }

                // Full paths, not names, feed the autocomplete list of the file name box.
                sc.Add(_path);
                // The tag keeps the remote object itself. Selection, rename, delete, drag and open
                // all read it back from here.
                lvi.Tag = subf;
                lvi.ImageKey = "folder";
                listViewFolderContent.Items.Add(lvi);
            }

            // With no file type list defined, every file is shown. Otherwise SelectedValue is the
            // Regex that Filter built for the chosen entry.
            Regex filter = (comboBoxFileTypes.Items.Count == 0) ? null : (Regex)comboBoxFileTypes.SelectedValue;

            foreach (garvito.ru.InfraServer.File subf in subfilesR)
            {
                string _name = subf.getName();
                // Files whose name does not match the selected pattern are left out of both the
                // list and the autocomplete list.
                if(filter == null || filter.IsMatch(_name))
                {
                    long total = -1;
                    try
                    {
                        total = subf.getSize();
                    }
                    catch
                    {
                        // Something strange has happened, but it is not a reason for losing user local permissions to Root Folder.
                    }

                    // Files leave the Free column empty.
                    ListViewItem lvi = new ListViewItem(new string[] {_name, (total == -1) ? "" : SizeToString(total), ""});
                    lvi.Text = _name;

                    string _path = subf.getPath();
                    try
                    {
                        lvi.ToolTipText = "File\r\n" + _path + "\r\nPermissions: " + subf.getPermissions().ToString().Substring(4);
                    }
                    catch
                    {
                        // If we don't have Files access Permissions (less 'Execute' risk of losing Folder), just miss ToolTip
                    }

                    sc.Add(_path);
                    lvi.Tag = subf;
                    lvi.ImageKey = "file";
                    listViewFolderContent.Items.Add(lvi);
                }
            }
            listViewFolderContent.EndUpdate();
            // Replacing the whole collection makes autocomplete offer only paths from the folder
            // just listed.
            textBoxFileName.AutoCompleteCustomSource = sc;

            // This is read after the list is built and outside any try block, so a failure here
            // propagates to the caller.
            _currentPermissions = _folder.getPermissions();

            // Create and paste entries are enabled only when the current folder grants Write or
            // ReadWrite.
            newFolderToolStripMenuItem.Enabled = toolStripTextBoxNewFolder.Enabled = pasteToolStripMenuItem.Enabled =
                newFileToolStripMenuItem.Enabled = toolStripTextBoxNewFile.Enabled =
                (_currentPermissions == garvito.ru.InfraServer.FSPermissions.Write ||
                 _currentPermissions == garvito.ru.InfraServer.FSPermissions.ReadWrite);
        }

        /// <summary>
        /// Raised by the OK button, and by a double-click or Enter on a file while the OK button is
        /// enabled.
        /// </summary>
        public event EventHandler OkClicked;
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (OkClicked != null)
                OkClicked(this, new EventArgs());
        }

        /// <summary>
        /// Mirrors the selection into the file name box. No selection shows the current folder's
        /// path and one item shows its path. Several items show each path in double quotes,
        /// separated by spaces, such as "/d/a" "/d/b".
        /// </summary>
        private void listViewFolderContent_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            List<garvito.ru.InfraServer.FileSystemObject> selectedFSObjects = new List<garvito.ru.InfraServer.FileSystemObject>();

            foreach (ListViewItem lvi in listViewFolderContent.SelectedItems)
                selectedFSObjects.Add((garvito.ru.InfraServer.FileSystemObject)lvi.Tag);

            if (selectedFSObjects.Count == 0)
                textBoxFileName.Text = _folder.getPath();
            else if (selectedFSObjects.Count == 1)
                textBoxFileName.Text = selectedFSObjects[0].getPath();
            else
            {
                StringBuilder fileNames = new StringBuilder();
                fileNames.AppendFormat("\"{0}\"", selectedFSObjects[0].getPath());

                for (int i = 1; i < selectedFSObjects.Count; i++)
                    fileNames.AppendFormat(" \"{0}\"", selectedFSObjects[i].getPath());

                textBoxFileName.Text = fileNames.ToString();
            }
        }

        private void listViewFolderContent_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only the first selected item is acted on.
            if (listViewFolderContent.SelectedItems.Count == 0)
                return;

            ListViewItem lvi = listViewFolderContent.SelectedItems[0];
            // The ORB's type check decides whether the tag is a remote folder. A folder is
            // entered. A file confirms the dialog when OK is enabled and is otherwise opened
            // locally.
            if(OrbServices.GetSingleton().is_a(lvi.Tag, typeof(garvito.ru.InfraServer.Folder)))
            {
                _folder = (garvito.ru.InfraServer.Folder)lvi.Tag;
                UpdateCurrentFolder();
            }else if (buttonOK.Enabled)
                buttonOK_Click(sender, new EventArgs());
            else
                openToolStripMenuItem_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Moves to the parent folder. If a remote call throws, the method returns without
        /// refreshing the list.
        /// </summary>
        private void buttonUP_Click(object sender, EventArgs e)
        {
            try
            {
                _folder = _folder.getParent();
                textBoxFileName.Text = _folder.getPath();
            }
            catch
            {
                // Something strange has happened, but it is not a reason for losing user local permissions to Root Folder.
                return;
            }

            UpdateCurrentFolder();
        }

        /// <summary>
        /// Renames the remote object when the label edit ends with a different text. setName
        /// returns an object that replaces the tag, so later actions use the renamed item. If it
        /// throws, the edit is cancelled and the old label stays.
        /// </summary>
        private void listViewFolderContent_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem lvi=listViewFolderContent.Items[e.Item];
            if (lvi.Text == e.Label)
                return;

            garvito.ru.InfraServer.FileSystemObject fso = (garvito.ru.InfraServer.FileSystemObject)lvi.Tag;

            try
            {
                fso = fso.setName(e.Label);
                lvi.Tag = fso;
                textBoxFileName.Text = fso.getPath();
            }
            catch
            {
                e.CancelEdit = true;
            }
        }


        /// <summary>
        /// Keyboard handling for the list: Delete removes, F5 refreshes, F2 starts a rename, Enter
        /// acts like a double-click, Backspace goes up, and Shift+Insert or Ctrl+V paste file-drop
        /// data from the clipboard.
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
                    // Renaming needs write permission on the current folder, label editing
                    // switched on and exactly one selected item.
                    if (_currentPermissions == garvito.ru.InfraServer.FSPermissions.Write || _currentPermissions == garvito.ru.InfraServer.FSPermissions.ReadWrite)
                    {
                        if (listViewFolderContent.LabelEdit && listViewFolderContent.SelectedItems.Count == 1)
                            listViewFolderContent.SelectedItems[0].BeginEdit();
                    }
                    break;
                case Keys.Return: // If we are default form button...
                    // The double-click handler ignores its mouse arguments, so an empty
                    // MouseEventArgs is enough to reuse its logic.
                    listViewFolderContent_MouseDoubleClick(sender, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                    break;
                

                case Keys.Back:
                    buttonUP_Click(sender, new EventArgs());
                    break;

                default:
                    // The paste shortcuts only work when the panel is Editable.
                    if (listViewFolderContent.LabelEdit)
                    {
                        if ((e.KeyCode == Keys.Insert && e.Shift) || (e.KeyCode == Keys.V && e.Control))
                            Upload(Clipboard.GetDataObject());
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes the selected remote items after a Yes/No confirmation. It does nothing unless
        /// label editing is on and the current folder grants Write or ReadWrite.
        /// </summary>
        private void RemoveSelected()
        {
            if (listViewFolderContent.LabelEdit)
            {
                if (_currentPermissions == garvito.ru.InfraServer.FSPermissions.Write || _currentPermissions == garvito.ru.InfraServer.FSPermissions.ReadWrite)
                {
                    int selectedCount = listViewFolderContent.SelectedItems.Count;
                    if (selectedCount == 0)
                        return;

                    if (MessageBox.Show(this, "Do you really want to delete\r\nthe selected file(s)?", "Delete confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;

                    List<ListViewItem> toRemove = new List<ListViewItem>();
                    // Each item is removed on its own. An item whose removal throws stays in the
                    // list, while the others are still removed.
                    foreach (ListViewItem lvi in listViewFolderContent.SelectedItems)
                    {
                        garvito.ru.InfraServer.FileSystemObject fso=(garvito.ru.InfraServer.FileSystemObject)lvi.Tag;
                        try
                        {
                            fso.Remove();
                            toRemove.Add(lvi);
                        }
                        catch
                        {
                            // Can't remove this item
                        }
                    }

                    // Selection events are detached while items leave the list, so the file name
                    // box is not rewritten once per removed item; it is cleared once instead.
                    listViewFolderContent.ItemSelectionChanged -= listViewFolderContent_ItemSelectionChanged;
                    foreach (ListViewItem lvi in toRemove)
                        listViewFolderContent.Items.Remove(lvi);

                    textBoxFileName.Text = "";

                    listViewFolderContent.ItemSelectionChanged += listViewFolderContent_ItemSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Finds the file of the same name in destFolder, or creates it when the lookup throws. It
        /// then opens the local file for reading, letting others keep it open for writing, and
        /// wraps the stream in a BlobIteratorImpl. It returns null if the remote file could be
        /// neither found nor created, or if opening the local file throws; Upload counts only
        /// non-null results.
        /// </summary>
        private garvito.ru.InfraServer.File UploadFile(garvito.ru.InfraServer.Folder destFolder, string filePath)
        {
            string name = Path.GetFileName(filePath);
            garvito.ru.InfraServer.File remoteFile = null;
            try
            {
                remoteFile = destFolder.getFile(name);
            }
            catch
            {
                try
                {
                    remoteFile = destFolder.createFile(name);
                }
                catch
                {
                }
            }

            if (remoteFile != null)
            {
                try
                {
                    BlobIteratorImpl bi = new BlobIteratorImpl(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), "application/data", "");
                }
                catch
                {
                    // Can't create BlobIterator from current file
                    return null;
                }
            }
            return remoteFile;

        }
        /// <summary>
        /// Reuses or creates the same-named remote folder, then handles the local folder's files
        /// and recurses into its subfolders. A null return means only that the top folder could not
        /// be obtained; null results from the nested calls are ignored.
        /// </summary>
        private garvito.ru.InfraServer.Folder UploadFolder(garvito.ru.InfraServer.Folder destFolder, string folderPath)
        {
            // For a local path such as C:\data\logs this yields logs, which is the name used on
            // the remote side.
            string name = Path.GetFileName(folderPath);
            garvito.ru.InfraServer.Folder remoteFolder = null;
            try
            {
                remoteFolder = (garvito.ru.InfraServer.Folder)destFolder.getFolder(name);
            }
            catch
            {
                try
                {
                    remoteFolder = destFolder.createFolder(name);
                }
                catch
                {
                }
            }

            if (remoteFolder == null)
                return remoteFolder;
            
            foreach (string fileName in Directory.GetFiles(folderPath))
                UploadFile(remoteFolder, fileName);

            foreach (string subFolder in Directory.GetDirectories(folderPath))
                UploadFolder(remoteFolder, subFolder);

            return remoteFolder;
        }

        /// <summary>
        /// Navigates when another folder is picked in the path box. Picking the folder already
        /// shown, compared by path, does nothing.
        /// </summary>
        private void comboBoxFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            garvito.ru.InfraServer.Folder fRemote = (garvito.ru.InfraServer.Folder)comboBoxFolders.SelectedValue;

            if (_folder.getPath() == fRemote.getPath())
                return;

            _folder = fRemote;
            textBoxFileName.Text = _folder.getPath();
            UpdateCurrentFolder();
        }

        /// <summary>
        /// Accepts only file-drop data, whether it comes from the clipboard or a drag. Each path is
        /// handled as a folder if it exists as a local directory and as a file otherwise, always
        /// into the current folder. Names with a non-null result are selected again after the
        /// refresh.
        /// </summary>
        private void Upload(IDataObject data)
        {
            if (!data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] fileOrFolders = (string[])data.GetData(DataFormats.FileDrop);

            List<string> newnames = new List<string>();

            foreach (string fileOrFolder in fileOrFolders)
            {
                string name = Path.GetFileName(fileOrFolder);
                if (Directory.Exists(fileOrFolder))
                {
                    if (UploadFolder(_folder, fileOrFolder) != null)
                        newnames.Add(name);
                }
                else
                {
                    if (UploadFile(_folder, fileOrFolder) != null)
                        newnames.Add(name);
                }
            }
            UpdateCurrentFolder();
            SelectItems(newnames);
        }

        /// <summary>
        /// Selects every list item whose displayed name is in names and scrolls the first match
        /// into view. Matching uses the item text, so only items of the current folder can be
        /// found. Any other enumerable is copied into a List for Contains.
        /// </summary>
        private void SelectItems(IEnumerable<string> names)
        {
            // Clearing first means that names no longer present leave nothing selected.
            listViewFolderContent.SelectedItems.Clear();
            ListViewItem itemToShow = null;

            List<string> lnames = names as List<string>;
            if (lnames == null)
                lnames = new List<string>(names);

            foreach (ListViewItem lvi in listViewFolderContent.Items)
            {
                if (lnames.Contains(lvi.Text))
                {
                    lvi.Selected = true;
                    if (itemToShow == null)
                        itemToShow = lvi;
                }
            }

            if (itemToShow != null)
                itemToShow.EnsureVisible();
        }

        private void listViewFolderContent_DragDrop(object sender, DragEventArgs e)
        {
            Upload(e.Data);
        }
        /// <summary>
        /// A drop is offered as Copy only for file-drop data and only when the current folder
        /// grants Write or ReadWrite; anything else shows the no-drop cursor.
        /// </summary>
        private void listViewFolderContent_DragOver(object sender, DragEventArgs e)
        {
            if(e.Data.GetDataPresent(DataFormats.FileDrop) && ( _currentPermissions == garvito.ru.InfraServer.FSPermissions.Write
                || _currentPermissions == garvito.ru.InfraServer.FSPermissions.ReadWrite))
            {
                e.Effect = DragDropEffects.Copy;
            }else
                e.Effect = DragDropEffects.None;
        }

        public bool Multiselect
        {
            get
            {
                return listViewFolderContent.MultiSelect;
            }
            set
            {
                listViewFolderContent.MultiSelect = value;
            }
        }
        /// <summary>
        /// The getter returns the file name box, which may hold one path or several quoted paths.
        /// The setter resolves the value under _root, first as a folder and then as a file, and
        /// navigates there.
        /// </summary>
        public string FileName
        {
            get
            {
                return textBoxFileName.Text;
            }
            set
            {
                // An unchanged value is ignored.
                if (textBoxFileName.Text == value)
                    return;
                try
                {
                    // When the value names a folder, that folder becomes current. If the panel is
                    // visible, the folder is shown at once; otherwise the text is only stored, and
                    // execution continues to the file lookup below.
                    _folder = (garvito.ru.InfraServer.Folder)_root.getFolder(value);
                    if (this.Visible)
                    {
                        UpdateCurrentFolder();
                        return;
                    }
                    textBoxFileName.Text = value;
                }
                catch
                {
                }
                try
                {
                    // For a file, its parent becomes current, and when the panel is visible the
                    // file is selected after the refresh. If both lookups throw, nothing changes.
                    garvito.ru.InfraServer.File file = _root.getFile(value);
                    _folder = file.getParent();
                    if (this.Visible)
                    {
                        UpdateCurrentFolder();
                        SelectItems(new string[] { file.getName() });
                    }
                    else
                        textBoxFileName.Text = value;
                    return;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Paths of the selected items in the order of SelectedItems; an empty array when nothing
        /// is selected.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                string[] res = new string[listViewFolderContent.SelectedItems.Count];

                for (int i=0;i<res.Length;i++)
                {
                    res[i] = ((garvito.ru.InfraServer.FileSystemObject)listViewFolderContent.SelectedItems[i].Tag).getPath();
                }

                return res;
            }
        }
        /// <summary>
        /// The setter only checks the matching view menu item. That item's CheckedChanged handler
        /// then switches the list view and unchecks the other views. Assigning the view that is
        /// already checked raises no event.
        /// </summary>
        public View View
        {
            get
            {
                return listViewFolderContent.View;
            }
            set
            {
                switch(value)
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

                }
            }
        }
        /// <summary>
        /// Turns label editing and dropping on or off together. LabelEdit is also tested by Delete,
        /// F2 and the paste shortcuts, so a non-editable panel is read-only from the keyboard as
        /// well.
        /// </summary>
        public bool Editable
        {
            get
            {
                return listViewFolderContent.LabelEdit;
            }
            set
            {
                listViewFolderContent.LabelEdit = value;
                listViewFolderContent.AllowDrop = value;
            }
        }


        #region Views

        /// <summary>
        /// Keeps the twin item in the folder menu's View submenu in step with this one. When
        /// checked, it unchecks the other four views and sets the list view. The unchecks raise the
        /// other handlers, which only copy the cleared state to their twins.
        /// </summary>
        private void largeIconsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            largeIconsToolStripMenuItem1.Checked = largeIconsToolStripMenuItem.Checked;
            if (largeIconsToolStripMenuItem.Checked)
            {
                detailsToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = listToolStripMenuItem.Checked = tileToolStripMenuItem.Checked = false;
                listViewFolderContent.View = View.LargeIcon;
            }
        }

        private void smallIconsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            smallIconsToolStripMenuItem1.Checked = smallIconsToolStripMenuItem.Checked;
            if (smallIconsToolStripMenuItem.Checked)
            {
                detailsToolStripMenuItem.Checked = largeIconsToolStripMenuItem.Checked = listToolStripMenuItem.Checked = tileToolStripMenuItem.Checked = false;
                listViewFolderContent.View = View.SmallIcon;
            }
        }

        private void listToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            listToolStripMenuItem1.Checked = listToolStripMenuItem.Checked;
            if (listToolStripMenuItem.Checked)
            {
                detailsToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = largeIconsToolStripMenuItem.Checked = tileToolStripMenuItem.Checked = false;
                listViewFolderContent.View = View.List;
            }
        }

        private void detailsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            detailsToolStripMenuItem1.Checked = detailsToolStripMenuItem.Checked;
            if (detailsToolStripMenuItem.Checked)
            {
                listToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = largeIconsToolStripMenuItem.Checked = tileToolStripMenuItem.Checked = false;
                listViewFolderContent.View = View.Details;
            }
        }

        private void tileToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            tileToolStripMenuItem1.Checked = tileToolStripMenuItem.Checked;
            if (tileToolStripMenuItem.Checked)
            {
                detailsToolStripMenuItem.Checked = listToolStripMenuItem.Checked = smallIconsToolStripMenuItem.Checked = largeIconsToolStripMenuItem.Checked = false;
                listViewFolderContent.View = View.Tile;
            }
        }

        #endregion // Views

        /// <summary>
        /// Shows the view menu at the clicked point, relative to the View button.
        /// </summary>
        private void button1_MouseClick(object sender, MouseEventArgs e)
        {
            contextMenuViews.Show(button1,e.Location);
        }

        /// <summary>
        /// Takes a dialog-style filter of display names and patterns separated by '|', such as
        /// "Text|*.txt|All|*.*". It builds a table of names and compiled, case-insensitive Regex
        /// objects for the file type box. An odd number of parts throws ArgumentException.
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
                string[] sa = value.Split('|');
                if ((sa.Length % 2) != 0)
                {
                    throw new ArgumentException();
                }

                DataTable dt = new DataTable();
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("Filter", typeof(Regex));

                for (int i = 0; i < sa.Length; i += 2)
                {
                    // A pattern list becomes a regex: ';' turns into alternation, '.' is escaped,
                    // '*' becomes '.*' and '?' becomes '.?'. For "*.txt;*.log" the result is
                    // .*\.txt|.*\.log. A list containing "*.*" becomes .*, which matches
                    // everything. The result is not anchored, so IsMatch succeeds when the pattern
                    // matches any part of the name.
                    string f = sa[i + 1];
                    string fs;
                    if (Array.IndexOf<string>(f.Split(';'), "*.*") == -1)
                        fs = f.Replace(';', '|').Replace(".", "\\.").Replace("*", ".*").Replace("?", ".?");
                    else
                        fs = ".*";

                    Regex r = new Regex(fs, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
                    dt.Rows.Add(new object[] { sa[i], r });
                }
                // The handler is detached while the data source is set, so assigning the list does
                // not trigger a refresh.
                comboBoxFileTypes.SelectedIndexChanged -= this.comboBoxFileTypes_SelectedIndexChanged;
                comboBoxFileTypes.DataSource = dt;
                comboBoxFileTypes.SelectedIndexChanged += comboBoxFileTypes_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Setting the index selects a file type and, through the combo box event, re-lists the
        /// folder.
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
        /// This also decides what a double-click or Enter on a file does: it confirms the dialog
        /// when the buttons are enabled and opens the file otherwise.
        /// </summary>
        public bool EnableOkCancelButtons
        {
            get
            {
                return buttonOK.Enabled;
            }
            set
            {
                buttonOK.Enabled=buttonCancel.Enabled=value;
            }
        }

        /// <summary>
        /// Re-lists the folder with the newly chosen pattern.
        /// </summary>
        private void comboBoxFileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCurrentFolder();
        }

        /// <summary>
        /// Starts an outgoing drag when the left button is held, the pointer has left the press
        /// position and something is selected. The drop list names paths inside a new temporary
        /// directory, but the files are written only when QueryContinueDrag sees the drop.
        /// DoDragDrop blocks until the drag ends.
        /// </summary>
        private void listViewFolderContent_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Location != p && listViewFolderContent.SelectedItems.Count != 0)
            {
                // Create temp directory for files with proper renaming
                _dragPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

                _dragged.Clear();
                foreach (ListViewItem lvi in listViewFolderContent.SelectedItems)
                    _dragged.Add((garvito.ru.InfraServer.FileSystemObject)lvi.Tag);

                if (_dragged.Count == 0)
                    return;

                StringCollection fileDropList = new StringCollection();
                foreach (garvito.ru.InfraServer.FileSystemObject following in _dragged)
                    fileDropList.Add(Path.Combine(_dragPath, following.getName()));

                DataObject outData = new DataObject();
                outData.SetFileDropList(fileDropList);

                listViewFolderContent.DoDragDrop(outData, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Remembers where the left button was pressed, for the movement test in MouseMove.
        /// </summary>
        private void listViewFolderContent_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                p = e.Location;
        }

        /// <summary>
        /// A right-click opens a context menu chosen by the selection. With nothing selected, the
        /// current-folder menu appears. With one item, the file menu appears, its entries enabled
        /// by that item's permissions and the folder's write access. With several items, the file
        /// menu offers only Remove, and only when the folder is writable.
        /// </summary>
        private void listViewFolderContent_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                bool isWritePermissions=(_currentPermissions == garvito.ru.InfraServer.FSPermissions.Write ||
                    _currentPermissions == garvito.ru.InfraServer.FSPermissions.ReadWrite);

                if (listViewFolderContent.SelectedItems.Count == 0) // Current Folder Menu for right mouse button.
                {
                    contextMenuCurrentFolder.Show((Control)sender, e.Location);
                }
                else if (listViewFolderContent.SelectedItems.Count == 1) // One file is selected
                {
                    ListViewItem lvi = listViewFolderContent.SelectedItems[0];
                    object fso=lvi.Tag;
                    garvito.ru.InfraServer.FSPermissions fp = ((garvito.ru.InfraServer.FileSystemObject)fso).getPermissions();

                    // An item reporting no permissions gets no menu at all.
                    if (fp != garvito.ru.InfraServer.FSPermissions.None)
                    {
                        if (OrbServices.GetSingleton().is_a(fso, typeof(garvito.ru.InfraServer.File)))
                        {
                            garvito.ru.InfraServer.File _file = (garvito.ru.InfraServer.File)fso;
                            openToolStripMenuItem.Enabled = true;
                            // Rename and Remove need write access on the folder and more than Read
                            // on the file, while Resize depends only on the file having more than
                            // Read.
                            renameToolStripMenuItem.Enabled = removeToolStripMenuItem.Enabled = (isWritePermissions && !(fp == garvito.ru.InfraServer.FSPermissions.Read));
                            resizeToolStripMenuItem.Enabled = toolStripTextBoxSize.Enabled = !(fp == garvito.ru.InfraServer.FSPermissions.Read);

                            // Formats the size with the largest unit that divides it exactly, so
                            // the resize box can read it back. 3145728 gives "3 Mb", while 3146000
                            // stays "3146000".
                            long fsize = (_file.getSize());
                            string ssize;
                            if (fsize == 0)
                                ssize = "0";
                            else if (fsize % (1024 * 1024 * 1024) == 0)
                                ssize = String.Format("{0} Gb", fsize / 1024 / 1024 / 1024);
                            else if (fsize % (1024 * 1024) == 0)
                                ssize = String.Format("{0} Mb", fsize / 1024 / 1024);
                            else if (fsize % 1024 == 0)
                                ssize = String.Format("{0} Kb", fsize / 1024);
                            else
                                ssize = String.Format("{0}", fsize);

                            toolStripTextBoxSize.TextBox.Text = ssize;
                        }
                        else if (isWritePermissions)
                        {
                            // A folder cannot be opened or resized from this menu; only rename and
                            // remove can be offered. Without write access on the current folder, a
                            // folder gets no menu.
                            resizeToolStripMenuItem.Enabled = toolStripTextBoxSize.Enabled = openToolStripMenuItem.Enabled = false;
                            renameToolStripMenuItem.Enabled = removeToolStripMenuItem.Enabled = (!(fp == garvito.ru.InfraServer.FSPermissions.Read));
                        }
                        else
                            return;
                        contextMenuFile.Show((Control)sender, e.Location);
                    }
                } else if (isWritePermissions) // Several files are selected
                {
                    resizeToolStripMenuItem.Enabled = toolStripTextBoxSize.Enabled = renameToolStripMenuItem.Enabled = openToolStripMenuItem.Enabled = false;
                    removeToolStripMenuItem.Enabled = true;
                    contextMenuFile.Show((Control)sender, e.Location);
                }

            }
        }

        /// <summary>
        /// Copies a remote file to destName, which must not exist yet because of
        /// FileMode.CreateNew. It returns true once all bytes are written and false on any
        /// exception, including an existing target. The finally block destroys the iterator on both
        /// paths and ignores its errors.
        /// </summary>
        private bool DownloadFile(string destName, garvito.ru.InfraServer.File file)
        {
            garvito.ru.InfraServer.BlobIterator iter = null;
            try
            {
                using (Stream s = new FileStream(destName, FileMode.CreateNew, FileAccess.Write))
                {
                    iter = file.readData();

                    long size;
                    string mType;
                    string enc;
                    iter.GetInfo(out size, out mType, out enc);
                    // Reads in 128 KiB chunks with a shorter last chunk; a 300000-byte file takes
                    // 131072, 131072 and 37856 bytes.
                    for (long i = 0; i < size; i += 128 * 1024)
                    {
                        long sizeToRead = Math.Min((size - i), 128L * 1024);
                        byte[] b = iter.GetContent(i, sizeToRead);
                        s.Write(b, 0, b.Length);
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
                if (iter != null)
                {
                    try
                    {
                        iter.Destroy();
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Recreates the folder and its whole subtree under destFolder. Results of single file
        /// downloads are ignored, and an exception from a remote listing propagates out.
        /// </summary>
        private void DownloadFolder(string destFolder, garvito.ru.InfraServer.Folder folder)
        {
            string path = Path.Combine(destFolder, folder.getName());
            Directory.CreateDirectory(path);

            foreach (garvito.ru.InfraServer.File file in folder.getFiles())
                DownloadFile(Path.Combine(path, file.getName()), file);

            foreach (garvito.ru.InfraServer.Folder subFolder in folder.getSubfolders())
                DownloadFolder(path, subFolder);
        }

        /// <summary>
        /// Called repeatedly during the outgoing drag. On Drop it creates the temporary directory
        /// and downloads each dragged item into it, so the paths announced in MouseMove exist when
        /// the target reads them. On Cancel the drag state is reset.
        /// </summary>
        private void listViewFolderContent_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (e.Action == DragAction.Drop)
            {
                Directory.CreateDirectory(_dragPath);
                
                foreach (garvito.ru.InfraServer.FileSystemObject following in _dragged)
                {
                    if(OrbServices.GetSingleton().is_a(following,typeof(garvito.ru.InfraServer.Folder)))
                        DownloadFolder(_dragPath, (garvito.ru.InfraServer.Folder)following);
                    else
                        DownloadFile(Path.Combine(_dragPath, following.getName()), (garvito.ru.InfraServer.File)following);
                }
            }
            else if (e.Action == DragAction.Cancel)
            {
                _dragged.Clear();
                _dragPath = "";
            }
        }

        /// <summary>
        /// The Click handlers flip the checked state of the main view item, which in turn raises
        /// its CheckedChanged handler.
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
            tileToolStripMenuItem.Checked = !detailsToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Re-lists the current folder from the remote side.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateCurrentFolder();
        }

        /// <summary>
        /// Creates a file in the current folder, named by the text of the new-file box, then
        /// refreshes and selects it; failures are ignored.
        /// </summary>
        private void toolStripTextBoxNewFile_Click(object sender, EventArgs e)
        {
            try
            {
                string name = toolStripTextBoxNewFile.TextBox.Text;
                _folder.createFile(name);
                UpdateCurrentFolder();
                SelectItems(new string[] {name});
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter in the new-folder box creates that folder in the current folder, then refreshes
        /// and selects it. Errors are ignored, and the menu closes whether or not creation
        /// succeeded.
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
        /// Works like NewFolderTextBox_KeyPress but creates a file, and logs a failure instead of
        /// ignoring it.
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
                catch(Exception ex)
                {
                    Log.Error(ex);
                }
                contextMenuCurrentFolder.Hide();
            }
        }

        /// <summary>
        /// Uploads file-drop data from the clipboard; other clipboard content is ignored.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Upload(Clipboard.GetDataObject());
        }

        // Process \r\n (Enter) in toolStripTextBoxSize
        private void FileSizeTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The character code of every key press is logged at debug level.
            Log.Debug("Key <{0}>", (int)e.KeyChar);

            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                // Parses sizes in the form that MouseUp writes: an optional trailing b, then k, m
                // or g as powers of 1024, with case ignored. For "2 Mb", the text is lowercased to
                // "2 mb", the b is dropped to give "2 m", and the m sets mult to 1048576 and
                // leaves "2 ". That trims to 2, so the file is resized to 2097152 bytes.
                string txt = ((TextBox)sender).Text.Trim().ToLower();
                long mult = 1;
                // n stays equal to the text length minus one, so each Substring(0, n) drops
                // exactly the last character.
                int n = txt.Length - 1;
                if (txt.EndsWith("b"))
                {
                    txt = txt.Substring(0, n);
                    n--;
                }
                if (txt.EndsWith("k"))
                {
                    mult = 1024;
                    txt = txt.Substring(0, n);
                }
                else if (txt.EndsWith("m"))
                {
                    mult = 1024 * 1024;
                    txt = txt.Substring(0, n);
                }
                else if (txt.EndsWith("g"))
                {
                    mult = 1024 * 1024 * 1024;
                    txt = txt.Substring(0, n);
                }
                long size;
                // Text that is not a whole number once the suffix is removed is ignored without a
                // message.
                if (long.TryParse(txt.Trim(), out size))
                {
                    size *= mult;
                    try
                    {
                        // Resizes the first selected item, refreshes, and selects it again by
                        // name. Errors are logged, and in that case the menu stays open.
                        ListViewItem lvi = listViewFolderContent.SelectedItems[0];
                        string selectedFileName = lvi.Text;
                        ((garvito.ru.InfraServer.File)lvi.Tag).Resize(size);
                        UpdateCurrentFolder();
                        SelectItems(new string[] { selectedFileName });
                        contextMenuFile.Hide();

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }
                }
            }

        }

        /// <summary>
        /// Downloads the first selected item into a new temporary folder and passes it to the shell
        /// to open with its associated program. The tag is cast to a remote file, so this must be
        /// reached only for files. If the download or the launch fails, nothing is shown.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listViewFolderContent.SelectedItems.Count == 0)
                return;

            garvito.ru.InfraServer.File file = (garvito.ru.InfraServer.File)listViewFolderContent.SelectedItems[0].Tag;
            string openFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(openFolder);
            string fullName = Path.Combine(openFolder, file.getName());
            if (DownloadFile(fullName, file))
            {
                try
                {
                    System.Diagnostics.Process.Start(fullName);
                }
                catch
                {
                }
            }

        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelected();
        }

        /// <summary>
        /// Starts editing the first selected item's label; AfterLabelEdit performs the rename.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewFolderContent.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// Public refresh. After re-listing, if the file name box holds something other than the
        /// current folder's path, the text after its last '/' is selected, so "/conf/app.xml"
        /// selects app.xml.
        /// </summary>
        public void UpdateView()
        {
            UpdateCurrentFolder();
            if (_folder.getPath() != textBoxFileName.Text)
            {
                int p = textBoxFileName.Text.LastIndexOf('/');
                if (p != -1)
                {
                    SelectItems(new string[] { textBoxFileName.Text.Substring(p + 1) });
                }
            }
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ToolStripMenuItem tileToolStripMenuItem1;
		/// <summary>
		/// Bound to the table from UpdateCurrentFolder; it shows Path and yields the remote Folder
		/// as SelectedValue.
		/// </summary>
		private ComboBox comboBoxFolders;
		private ToolStripMenuItem detailsToolStripMenuItem1;
		private ToolStripMenuItem refreshToolStripMenuItem;
		private ToolStripMenuItem listToolStripMenuItem1;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem largeIconsToolStripMenuItem1;
		private ToolStripMenuItem smallIconsToolStripMenuItem1;
		private ToolStripMenuItem pasteToolStripMenuItem;
		private ToolStripMenuItem newFolderToolStripMenuItem;
		private ToolStripTextBox toolStripTextBoxNewFolder;
		private ToolStripMenuItem removeToolStripMenuItem;
		private ToolStripMenuItem renameToolStripMenuItem;
		private ToolStripMenuItem resizeToolStripMenuItem;
		private ToolStripTextBox toolStripTextBoxSize;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripMenuItem newFileToolStripMenuItem;
		private ToolStripTextBox toolStripTextBoxNewFile;
		private ContextMenuStrip contextMenuFile;
		private ContextMenuStrip contextMenuCurrentFolder;
		private ColumnHeader columnHeader2;
		private ToolStripMenuItem tileToolStripMenuItem;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader3;
		/// <summary>
		/// Its columns are Name, Size and Free, and its item images use the keys folder and file.
		/// </summary>
		private ListView listViewFolderContent;
        private ImageList imageList2;
        private ImageList imageList1;
		private Button buttonCancel;
		private Button buttonOK;
		private Button buttonUP;
		private ToolStripMenuItem listToolStripMenuItem;
		private TextBox textBoxFileName;
		private ToolStripMenuItem smallIconsToolStripMenuItem;
		private ToolStripMenuItem detailsToolStripMenuItem;
		private ToolStripMenuItem largeIconsToolStripMenuItem;
		private ContextMenuStrip contextMenuViews;
		/// <summary>
		/// Opens contextMenuViews under the pointer.
		/// </summary>
		private Button button1;
		/// <summary>
		/// Bound to the table built by Filter; it shows Name and yields the compiled Regex as
		/// SelectedValue.
		/// </summary>
		private ComboBox comboBoxFileTypes;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components        = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OBSOLETE_MANAGEMENT_CONSOLE_RemoteFileBrowserPanel));
            this.tileToolStripMenuItem1        = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxFolders = new System.Windows.Forms.ComboBox();
            this.detailsToolStripMenuItem1     = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem      = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem1        = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem         = new System.Windows.Forms.ToolStripMenuItem();
            this.largeIconsToolStripMenuItem1  = new System.Windows.Forms.ToolStripMenuItem();
            this.smallIconsToolStripMenuItem1  = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem        = new System.Windows.Forms.ToolStripMenuItem();
            this.newFolderToolStripMenuItem    = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBoxNewFolder     = new System.Windows.Forms.ToolStripTextBox();
            this.removeToolStripMenuItem       = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem       = new System.Windows.Forms.ToolStripMenuItem();
            this.resizeToolStripMenuItem       = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBoxSize          = new System.Windows.Forms.ToolStripTextBox();
            this.openToolStripMenuItem         = new System.Windows.Forms.ToolStripMenuItem();
            this.newFileToolStripMenuItem      = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBoxNewFile       = new System.Windows.Forms.ToolStripTextBox();
            this.contextMenuFile               = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuCurrentFolder      = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.columnHeader2                 = new System.Windows.Forms.ColumnHeader();
            this.tileToolStripMenuItem         = new System.Windows.Forms.ToolStripMenuItem();
            this.columnHeader1                 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3                 = new System.Windows.Forms.ColumnHeader();
            this.listViewFolderContent         = new System.Windows.Forms.ListView();
            this.imageList2                    = new System.Windows.Forms.ImageList(this.components);
            this.imageList1                    = new System.Windows.Forms.ImageList(this.components);
            this.buttonCancel                  = new System.Windows.Forms.Button();
            this.buttonOK                      = new System.Windows.Forms.Button();
            this.buttonUP                      = new System.Windows.Forms.Button();
            this.listToolStripMenuItem         = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxFileName               = new System.Windows.Forms.TextBox();
            this.smallIconsToolStripMenuItem   = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem      = new System.Windows.Forms.ToolStripMenuItem();
            this.largeIconsToolStripMenuItem   = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuViews              = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.button1                       = new System.Windows.Forms.Button();
            this.comboBoxFileTypes             = new System.Windows.Forms.ComboBox();
            this.contextMenuFile.SuspendLayout();
            this.contextMenuCurrentFolder.SuspendLayout();
            this.contextMenuViews.SuspendLayout();
            this.SuspendLayout();
            // 
            // tileToolStripMenuItem1
            // 
            this.tileToolStripMenuItem1.Name = "tileToolStripMenuItem1";
            this.tileToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.tileToolStripMenuItem1.Text = "Tile";
            this.tileToolStripMenuItem1.CheckedChanged += new System.EventHandler(this.tileToolStripMenuItem_CheckedChanged);
            this.tileToolStripMenuItem1.Click += new System.EventHandler(this.tileToolStripMenuItem1_Click);
            // 
            // comboBoxFolders
            // 
            this.comboBoxFolders.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxFolders.DisplayMember = "Path";
            this.comboBoxFolders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFolders.FormattingEnabled = true;
            this.comboBoxFolders.Location = new System.Drawing.Point(12, 11);
            this.comboBoxFolders.Name = "comboBoxFolders";
            this.comboBoxFolders.Size = new System.Drawing.Size(305, 21);
            this.comboBoxFolders.TabIndex = 9;
            this.comboBoxFolders.ValueMember = "Folder";
            this.comboBoxFolders.SelectedIndexChanged += new System.EventHandler(this.comboBoxFolders_SelectedIndexChanged);
            // 
            // detailsToolStripMenuItem1
            // 
            this.detailsToolStripMenuItem1.Checked = true;
            this.detailsToolStripMenuItem1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.detailsToolStripMenuItem1.Name = "detailsToolStripMenuItem1";
            this.detailsToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.detailsToolStripMenuItem1.Text = "Details";
            this.detailsToolStripMenuItem1.CheckedChanged += new System.EventHandler(this.detailsToolStripMenuItem_CheckedChanged);
            this.detailsToolStripMenuItem1.Click += new System.EventHandler(this.detailsToolStripMenuItem1_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.refreshToolStripMenuItem.Text = "&Refresh";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // listToolStripMenuItem1
            // 
            this.listToolStripMenuItem1.Name = "listToolStripMenuItem1";
            this.listToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.listToolStripMenuItem1.Text = "List";
            this.listToolStripMenuItem1.CheckedChanged += new System.EventHandler(this.listToolStripMenuItem_CheckedChanged);
            this.listToolStripMenuItem1.Click += new System.EventHandler(this.listToolStripMenuItem1_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.largeIconsToolStripMenuItem1,
            this.smallIconsToolStripMenuItem1,
            this.listToolStripMenuItem1,
            this.detailsToolStripMenuItem1,
            this.tileToolStripMenuItem1});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // largeIconsToolStripMenuItem1
            // 
            this.largeIconsToolStripMenuItem1.Name = "largeIconsToolStripMenuItem1";
            this.largeIconsToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.largeIconsToolStripMenuItem1.Text = "Large icons";
            this.largeIconsToolStripMenuItem1.CheckedChanged += new System.EventHandler(this.largeIconsToolStripMenuItem_CheckedChanged);
            this.largeIconsToolStripMenuItem1.Click += new System.EventHandler(this.largeIconsToolStripMenuItem1_Click);
            // 
            // smallIconsToolStripMenuItem1
            // 
            this.smallIconsToolStripMenuItem1.Name = "smallIconsToolStripMenuItem1";
            this.smallIconsToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.smallIconsToolStripMenuItem1.Text = "Small icons";
            this.smallIconsToolStripMenuItem1.CheckedChanged += new System.EventHandler(this.smallIconsToolStripMenuItem_CheckedChanged);
            this.smallIconsToolStripMenuItem1.Click += new System.EventHandler(this.smallIconsToolStripMenuItem1_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // newFolderToolStripMenuItem
            // 
            this.newFolderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxNewFolder});
            this.newFolderToolStripMenuItem.Image = ConfiguratorInterface.Properties.Resources.folder16;
            this.newFolderToolStripMenuItem.Name = "newFolderToolStripMenuItem";
            this.newFolderToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.newFolderToolStripMenuItem.Text = "&New folder";
            // 
            // toolStripTextBoxNewFolder
            // 
            this.toolStripTextBoxNewFolder.Name = "toolStripTextBoxNewFolder";
            this.toolStripTextBoxNewFolder.Size = new System.Drawing.Size(100, 21);
            this.toolStripTextBoxNewFolder.Text = "New folder name";
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.removeToolStripMenuItem.Text = "&Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.renameToolStripMenuItem.Text = "Re&name";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // resizeToolStripMenuItem
            // 
            this.resizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxSize});
            this.resizeToolStripMenuItem.Name = "resizeToolStripMenuItem";
            this.resizeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.resizeToolStripMenuItem.Text = "Re&size";
            // 
            // toolStripTextBoxSize
            // 
            this.toolStripTextBoxSize.Name = "toolStripTextBoxSize";
            this.toolStripTextBoxSize.Size = new System.Drawing.Size(100, 21);
            this.toolStripTextBoxSize.Text = "0";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // newFileToolStripMenuItem
            // 
            this.newFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxNewFile});
            this.newFileToolStripMenuItem.Image = ConfiguratorInterface.Properties.Resources.file16;
            this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
            this.newFileToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.newFileToolStripMenuItem.Text = "New file";
            // 
            // toolStripTextBoxNewFile
            // 
            this.toolStripTextBoxNewFile.Name = "toolStripTextBoxNewFile";
            this.toolStripTextBoxNewFile.Size = new System.Drawing.Size(100, 21);
            this.toolStripTextBoxNewFile.Text = "New file name";
            // 
            // contextMenuFile
            // 
            this.contextMenuFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.resizeToolStripMenuItem});
            this.contextMenuFile.Name = "contextMenuFile";
            this.contextMenuFile.Size = new System.Drawing.Size(153, 114);
            // 
            // contextMenuCurrentFolder
            // 
            this.contextMenuCurrentFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.newFolderToolStripMenuItem,
            this.newFileToolStripMenuItem});
            this.contextMenuCurrentFolder.Name = "contextMenuCurrentFolder";
            this.contextMenuCurrentFolder.Size = new System.Drawing.Size(138, 114);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Size";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tileToolStripMenuItem
            // 
            this.tileToolStripMenuItem.CheckOnClick = true;
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            this.tileToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.tileToolStripMenuItem.Text = "Tile";
            this.tileToolStripMenuItem.CheckedChanged += new System.EventHandler(this.tileToolStripMenuItem_CheckedChanged);
            this.tileToolStripMenuItem.Click += new System.EventHandler(this.tileToolStripMenuItem1_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Free";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // listViewFolderContent
            // 
            this.listViewFolderContent.AllowDrop = true;
            this.listViewFolderContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFolderContent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewFolderContent.HideSelection = false;
            this.listViewFolderContent.LabelEdit = true;
            this.listViewFolderContent.LargeImageList = this.imageList2;
            this.listViewFolderContent.Location = new System.Drawing.Point(10, 38);
            this.listViewFolderContent.Name = "listViewFolderContent";
            this.listViewFolderContent.ShowItemToolTips = true;
            this.listViewFolderContent.Size = new System.Drawing.Size(390, 204);
            this.listViewFolderContent.SmallImageList = this.imageList1;
            this.listViewFolderContent.TabIndex = 13;
            this.listViewFolderContent.UseCompatibleStateImageBehavior = false;
            this.listViewFolderContent.View = System.Windows.Forms.View.Details;
            this.listViewFolderContent.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listViewFolderContent_QueryContinueDrag);
            this.listViewFolderContent.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewFolderContent_MouseDoubleClick);
            this.listViewFolderContent.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewFolderContent_AfterLabelEdit);
            this.listViewFolderContent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewFolderContent_MouseUp);
            this.listViewFolderContent.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewFolderContent_DragDrop);
            this.listViewFolderContent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listViewFolderContent_MouseMove);
            this.listViewFolderContent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewFolderContent_MouseDown);
            this.listViewFolderContent.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewFolderContent_ItemSelectionChanged);
            this.listViewFolderContent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewFolderContent_KeyDown);
            this.listViewFolderContent.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewFolderContent_DragOver);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "folder");
            this.imageList2.Images.SetKeyName(1, "drive");
            this.imageList2.Images.SetKeyName(2, "file");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder");
            this.imageList1.Images.SetKeyName(1, "drive");
            this.imageList1.Images.SetKeyName(2, "file");
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(325, 274);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(325, 247);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonUP
            // 
            this.buttonUP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUP.Location = new System.Drawing.Point(323, 11);
            this.buttonUP.Name = "buttonUP";
            this.buttonUP.Size = new System.Drawing.Size(35, 23);
            this.buttonUP.TabIndex = 10;
            this.buttonUP.Text = "^";
            this.buttonUP.UseVisualStyleBackColor = true;
            this.buttonUP.Click += new System.EventHandler(this.buttonUP_Click);
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.CheckOnClick = true;
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.listToolStripMenuItem.Text = "List";
            this.listToolStripMenuItem.CheckedChanged += new System.EventHandler(this.listToolStripMenuItem_CheckedChanged);
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem1_Click);
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileName.Location = new System.Drawing.Point(10, 249);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(311, 20);
            this.textBoxFileName.TabIndex = 14;
            // 
            // smallIconsToolStripMenuItem
            // 
            this.smallIconsToolStripMenuItem.CheckOnClick = true;
            this.smallIconsToolStripMenuItem.Name = "smallIconsToolStripMenuItem";
            this.smallIconsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.smallIconsToolStripMenuItem.Text = "Small icons";
            this.smallIconsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.smallIconsToolStripMenuItem_CheckedChanged);
            this.smallIconsToolStripMenuItem.Click += new System.EventHandler(this.smallIconsToolStripMenuItem1_Click);
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Checked = true;
            this.detailsToolStripMenuItem.CheckOnClick = true;
            this.detailsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.detailsToolStripMenuItem.Text = "Details";
            this.detailsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.detailsToolStripMenuItem_CheckedChanged);
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem1_Click);
            // 
            // largeIconsToolStripMenuItem
            // 
            this.largeIconsToolStripMenuItem.CheckOnClick = true;
            this.largeIconsToolStripMenuItem.Name = "largeIconsToolStripMenuItem";
            this.largeIconsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.largeIconsToolStripMenuItem.Text = "Large icons";
            this.largeIconsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.largeIconsToolStripMenuItem_CheckedChanged);
            this.largeIconsToolStripMenuItem.Click += new System.EventHandler(this.largeIconsToolStripMenuItem1_Click);
            // 
            // contextMenuViews
            // 
            this.contextMenuViews.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.largeIconsToolStripMenuItem,
            this.smallIconsToolStripMenuItem,
            this.listToolStripMenuItem,
            this.detailsToolStripMenuItem,
            this.tileToolStripMenuItem});
            this.contextMenuViews.Name = "contextMenuStrip1";
            this.contextMenuViews.Size = new System.Drawing.Size(140, 114);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(362, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(38, 23);
            this.button1.TabIndex = 16;
            this.button1.Text = "View";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // comboBoxFileTypes
            // 
            this.comboBoxFileTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFileTypes.DisplayMember = "Name";
            this.comboBoxFileTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileTypes.FormattingEnabled = true;
            this.comboBoxFileTypes.Location = new System.Drawing.Point(10, 276);
            this.comboBoxFileTypes.Name = "comboBoxFileTypes";
            this.comboBoxFileTypes.Size = new System.Drawing.Size(311, 21);
            this.comboBoxFileTypes.TabIndex = 15;
            this.comboBoxFileTypes.ValueMember = "Filter";
            this.comboBoxFileTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxFileTypes_SelectedIndexChanged);
            // 
            // RemoteFileBrowserPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxFolders);
            this.Controls.Add(this.listViewFolderContent);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonUP);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBoxFileTypes);
            this.Name = "RemoteFileBrowserPanel";
            this.Size = new System.Drawing.Size(411, 308);
            this.contextMenuFile.ResumeLayout(false);
            this.contextMenuCurrentFolder.ResumeLayout(false);
            this.contextMenuViews.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
   }
}
