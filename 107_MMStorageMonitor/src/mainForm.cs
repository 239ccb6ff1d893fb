/*
 * Lets a user browse multimedia storage volumes and see how their blocks are used. Three toolbar
 * paths fill the tree: Live lists storages found through the admin helper with their volumes,
 * Volume runs the native DumpVolume on a chosen file, and Dump opens an existing XML dump;
 * double-clicking a live volume calls its Dump and loads the written file. Every load goes through
 * LoadVolumeDump into the shared volumeDump field, after which UpdateVolumeInfo adds context and
 * source nodes and paints a fresh IVolumeView. Selecting a context or source node highlights its
 * blocks, and clicking the picture shows that block's fields in the property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

namespace MMStorageMonitor
{
    public class mainForm : Form
    {
        /// <summary>
        /// Native export that writes an XML dump of volumeFile to dumpFile; on false, buf holds up
        /// to bufLen characters of error text. CharSet.Unicode marshals the strings as UTF-16.
        /// </summary>
        [DllImport(VFS_dll, EntryPoint = "DumpVolume", CharSet = CharSet.Unicode)]
        static extern bool DumpVolume(string volumeFile, string dumpFile, StringBuilder buf, uint bufLen);

        /// <summary>
        /// Created once and reused for every load, since building an XmlSerializer for a type is
        /// costly.
        /// </summary>
        static XmlSerializer volumeInfoSerializer = new XmlSerializer(typeof(VolumeDump));

        const string VFS_dll = "VideoFileSystem.dll";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView sourcesTree;
        private System.Windows.Forms.OpenFileDialog dumpDlg;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripButton openVolumeButton;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ToolStripButton liveButton;
        private System.Windows.Forms.ToolStripButton openDumpButton;
        private System.Windows.Forms.OpenFileDialog volumeDlg;

        ConfiguratorInterface.IAdminClientHelper _helper;
        /// <summary>
        /// Last successfully loaded dump; node selection and picture clicks read it, so it must
        /// match the current volumeView.
        /// </summary>
        VolumeDump volumeDump;
        /// <summary>
        /// Null until the first UpdateVolumeInfo, which is why the selection and mouse handlers
        /// return early on null.
        /// </summary>
        IVolumeView volumeView;

        private enum NodeType
        {
            ntStorage,
            ntVolume,
            ntContext,
            ntSource
        }

        /// <summary>
        /// Tag stored on each tree node: a storage node may hold the resolved storage, a live
        /// volume node holds its Volume, a context node holds its int id, and a source node holds
        /// its 1-based position within the context.
        /// </summary>
        private class NodeTag
        {
            public NodeType type;
            public object obj;

            public NodeTag(NodeType t)
            {
                type = t;
                obj = null;
            }

            public NodeTag(NodeType t, object o)
            {
                type = t;
                obj = o;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainForm));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sourcesTree = new System.Windows.Forms.TreeView();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.dumpDlg = new System.Windows.Forms.OpenFileDialog();
            this.openVolumeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.liveButton = new System.Windows.Forms.ToolStripButton();
            this.openDumpButton = new System.Windows.Forms.ToolStripButton();
            this.volumeDlg = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2.Controls.Add(this.pictureBox);
            this.splitContainer.Size = new System.Drawing.Size(838, 519);
            this.splitContainer.SplitterDistance = 289;
            this.splitContainer.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.sourcesTree);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer1.Panel2.Controls.Add(this.progressBar);
            this.splitContainer1.Size = new System.Drawing.Size(289, 519);
            this.splitContainer1.SplitterDistance = 281;
            this.splitContainer1.TabIndex = 1;
            // 
            // sourcesTree
            // 
            this.sourcesTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sourcesTree.Location = new System.Drawing.Point(0, 0);
            this.sourcesTree.Name = "sourcesTree";
            this.sourcesTree.Size = new System.Drawing.Size(289, 281);
            this.sourcesTree.TabIndex = 0;
            this.sourcesTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.sourcesTree_NodeMouseDoubleClick);
            this.sourcesTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.sourcesTree_AfterSelect);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(289, 211);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 211);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(289, 23);
            this.progressBar.TabIndex = 1;
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.LightGray;
            this.pictureBox.Location = new System.Drawing.Point(5, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(513, 513);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
            // 
            // dumpDlg
            // 
            this.dumpDlg.Filter = "Dump Files(*.XML)|*.XML|All files (*.*)|*.*";
            // 
            // openVolumeButton
            // 
            this.openVolumeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.openVolumeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openVolumeButton.Name = "openVolumeButton";
            this.openVolumeButton.Size = new System.Drawing.Size(55, 22);
            this.openVolumeButton.Text = "Volume";
            this.openVolumeButton.ToolTipText = "Open storage volume";
            this.openVolumeButton.Click += new System.EventHandler(this.openVolumeButton_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.liveButton,
            this.openDumpButton,
            this.openVolumeButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(838, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // liveButton
            // 
            this.liveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.liveButton.Image = ((System.Drawing.Image)(resources.GetObject("liveButton.Image")));
            this.liveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.liveButton.Name = "liveButton";
            this.liveButton.Size = new System.Drawing.Size(34, 22);
            this.liveButton.Text = "Live";
            this.liveButton.ToolTipText = "View active storages";
            this.liveButton.Click += new System.EventHandler(this.liveButton_Click);
            // 
            // openDumpButton
            // 
            this.openDumpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.openDumpButton.Image = ((System.Drawing.Image)(resources.GetObject("openDumpButton.Image")));
            this.openDumpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openDumpButton.Name = "openDumpButton";
            this.openDumpButton.Size = new System.Drawing.Size(45, 22);
            this.openDumpButton.Text = "Dump";
            this.openDumpButton.ToolTipText = "Open storage dump";
            this.openDumpButton.Click += new System.EventHandler(this.openDumpButton_Click);
            // 
            // volumeDlg
            // 
            this.volumeDlg.Filter = "All files (*.*)|*.*";
            // 
            // mainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 544);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip1);
            this.Name = "mainForm";
            this.Text = "MMStorageMonitor";
            this.SizeChanged += new System.EventHandler(this.mainForm_SizeChanged);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public mainForm(ConfiguratorInterface.IAdminClientHelper helper)
        {
            _helper = helper;
            InitializeComponent();

            // Image keys match the names passed as imageKey in every Nodes.Add call below.
            sourcesTree.ImageList = new ImageList();
            sourcesTree.ImageList.Images.Add("Storage", MMStorageMonitor.Properties.Resources.Storage);
            sourcesTree.ImageList.Images.Add("Volume", MMStorageMonitor.Properties.Resources.Volume);
            sourcesTree.ImageList.Images.Add("Context", MMStorageMonitor.Properties.Resources.Context);
            sourcesTree.ImageList.Images.Add("Source", MMStorageMonitor.Properties.Resources.Source);

            // Starts in live mode by running the Live button handler with no event arguments.
            liveButton_Click(this, null);
        }

        bool LoadVolumeDump(string filename)
        {
            // An IOException sleeps one second and retries, so a file that cannot be opened yet
            // gets up to 100 tries, about 100 seconds, before the final message.
            for (int t = 0; t < 100; t++)
            {
                try
                {
                    using (System.IO.FileStream f = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        volumeDump = (VolumeDump)volumeInfoSerializer.Deserialize(f);
                    }
                    return true;
                }
                catch (IOException)
                {
                    Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    // Any other failure, such as XML that does not match VolumeDump, stops at
                    // once; the exception text goes in the caption.
                    MessageBox.Show("Bad volume info format", e.Message);
                    return false;
                }
            }
            MessageBox.Show("Bad volume info format");
            return false;
        }

        /// <summary>
        /// Rebuilds the children of node from volumeDump and replaces the picture, so the old view
        /// and its selection are discarded.
        /// </summary>
        void UpdateVolumeInfo(TreeNode node)
        {
            propertyGrid.SelectedObject = null;
            node.Nodes.Clear();
            progressBar.Value = 0;
            foreach (ContextInfo c in volumeDump.contexts)
            {
                TreeNode cNode = node.Nodes.Add(c.id.ToString(), string.Format("[{0}] {1}", c.id.ToString(), c.name), "Context", "Context");
                cNode.Tag = new NodeTag(NodeType.ntContext, c.id);
                if (c.source == null)
                {
                    // A context without source elements can deserialize as null; an empty array
                    // keeps the loop below from failing.
                    c.source = new SourceInfo[] { };
                }
                int srcIdx = 1;
                foreach (SourceInfo s in c.source)
                {
                    TreeNode sNode = cNode.Nodes.Add(s.uuid, string.Format("[{0}] {1}", srcIdx, s.name), "Source", "Source");
                    // The tag stores the 1-based position, which sourcesTree_AfterSelect turns
                    // into bit srcIdx - 1 of BlockInfo.sources.
                    sNode.Tag = new NodeTag(NodeType.ntSource, srcIdx);
                    srcIdx++;
                }
            }
            sourcesTree.ExpandAll();

            // One progress step per block; the handler lets RemoveSelection drive the same bar
            // later by setting it to each repainted index.
            progressBar.Maximum = volumeDump.blocks.Length;
            volumeView = VV.Create(volumeDump.blocks.Length);
            volumeView.BlockProcessed += new BlockProcessedHandler(delegate(int idx) { progressBar.Value = idx; });
            foreach (BlockInfo binfo in volumeDump.blocks)
            {
                // Block ids are used as view indexes, so they must lie between 0 and blocks.Length
                // - 1.
                volumeView.SetBlock(binfo.id, binfo.type);
                progressBar.Value++;
            }
            progressBar.Value = 0;
            pictureBox.Image = volumeView.Image;
            pictureBox.Show();
        }

        private void sourcesTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (volumeView == null)
            {
                return;
            }
            // Maximum is set before RemoveSelection moves the bar to each index up to Length - 1;
            // the bar is zeroed again before the matching loop counts to Length.
            progressBar.Value = 0;
            progressBar.Maximum = volumeDump.blocks.Length;
            // Every selection change first repaints all blocks in their type colours, so storage
            // and volume nodes just clear the highlight.
            volumeView.RemoveSelection();
            progressBar.Value = 0;
            propertyGrid.SelectedObject = null;
            NodeTag tag = e.Node.Tag as NodeTag;
            if (tag == null)
            {
                return;
            }
            if (tag.type == NodeType.ntContext)
            {
                int cid = (int)tag.obj;
                foreach (BlockInfo binfo in volumeDump.blocks)
                {
                    if (binfo.context == cid)
                    {
                        volumeView.SelectBlock(binfo.id);
                    }
                    progressBar.Value++;
                }
            }

            if (tag.type == NodeType.ntSource)
            {
                // A source node's parent is its context node, whose tag holds the context id.
                int cid = (int)((NodeTag)e.Node.Parent.Tag).obj;
                int srcId = (int)tag.obj;
                foreach (BlockInfo binfo in volumeDump.blocks)
                {
                    // Source position 3 tests mask 1 << 2 = 4; a block with sources = 5 (binary
                    // 101) gives 4 & 5 = 4, so it is highlighted when its context matches too.
                    if ((binfo.context == cid) && (((1 << (srcId - 1)) & binfo.sources) != 0))
                    {
                        volumeView.SelectBlock(binfo.id);
                    }
                    progressBar.Value++;
                }
            }
            // Drawing went only into the bitmap, so the PictureBox must be told to repaint.
            pictureBox.Invalidate();
            progressBar.Value = 0;
        }

        private void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (volumeView == null)
            {
                return;
            }
            // Also moves the white outline to the clicked square.
            int idx = volumeView.idxFromCoord(e.X, e.Y);
            pictureBox.Invalidate();
            // Clicks past the last block in the final row give an index beyond the array, which
            // shows nothing.
            if (idx < volumeDump.blocks.Length)
            {
                propertyGrid.SelectedObject = volumeDump.blocks[idx];
            }
        }

        private void mainForm_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                // Widens the left panel to the picture width only when the window is maximized.
                splitContainer.SplitterDistance = pictureBox.Width;
            }
        }

        private void sourcesTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            NodeTag tag = e.Node.Tag as NodeTag;
            if (tag == null)
            {
                return;
            }

            switch (tag.type)
            {
                case NodeType.ntVolume:
                    {
                        // Only live volume nodes carry a Volume object; nodes from Volume or Dump
                        // mode have a null obj and do nothing here.
                        garvito.ru.MMSS.Volume volume = tag.obj as garvito.ru.MMSS.Volume;

                        if (volume == null)
                        {
                            break;
                        }

                        try
                        {
                            // Turns the volume path into a flat name in the working directory:
                            // "C:\vol\a.dat" becomes "C_vol_a_dat.XML" after swapping slashes and
                            // dots for underscores and dropping the colon.
                            string dump = string.Format(@"{0}\{1}.XML", Environment.CurrentDirectory, volume.FileName.Replace('\\', '_').Replace(":", "").Replace('.', '_').Replace('/', '_'));
                            volume.Dump(dump);
                            if (LoadVolumeDump(dump))
                            {
                                // The contexts are added under the double-clicked volume node.
                                UpdateVolumeInfo(e.Node);
                            }
                        }
                        catch (Exception err)
                        {
                            MessageBox.Show("Error", err.Message);
                        }
                    }
                    break;
            }
        }

        private void openVolumeButton_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == volumeDlg.ShowDialog(this))
            {
                liveButton.Checked = openDumpButton.Checked = false;
                openVolumeButton.Checked = true;
                sourcesTree.Nodes.Clear();
                pictureBox.Hide();
                // The dump is written next to the chosen file, with ".XML" appended to its full
                // name.
                string dumpFile = string.Format(@"{0}.XML", volumeDlg.FileName);
                StringBuilder err = new StringBuilder(1024);
                // The buffer capacity, 1024, is passed as its length so the native side knows how
                // much error text fits.
                if (!DumpVolume(volumeDlg.FileName, dumpFile, err, (uint)err.Capacity))
                {
                    MessageBox.Show(err.ToString());
                    return;
                }
                if (LoadVolumeDump(dumpFile))
                {
                    TreeNode node = sourcesTree.Nodes.Add(volumeDump.volume, volumeDump.volume, "Volume", "Volume");
                    node.Tag = new NodeTag(NodeType.ntVolume);
                    UpdateVolumeInfo(node);
                }
            }
        }

        private void liveButton_Click(object sender, EventArgs e)
        {
            openDumpButton.Checked = openVolumeButton.Checked = false;
            liveButton.Checked = true;
            sourcesTree.Nodes.Clear();
            pictureBox.Hide();
            // Lists every configured object of type "MultimediaStorage".
            ConfiguratorInterface.IObjectInfo[] storages = _helper.FindObjects("MultimediaStorage", null);
            foreach (ConfiguratorInterface.IObjectInfo info in storages)
            {
                TreeNode node = sourcesTree.Nodes.Add(info.uid, info.uid, "Storage", "Storage");
                // Tagged before resolving so the node keeps a tag even when the calls below throw.
                node.Tag = new NodeTag(NodeType.ntStorage);
                try
                {
                    // If resolving or listing volumes throws, the empty catch leaves this storage
                    // node without volume children.
                    garvito.ru.MMSS.Storage storage = (garvito.ru.MMSS.Storage)_helper.ResolveObject(info.uid);
                    node.Tag = new NodeTag(NodeType.ntStorage, storage);
                    garvito.ru.MMSS.Volume[] volumes = storage.GetVolumes();
                    foreach (garvito.ru.MMSS.Volume vol in volumes)
                    {
                        TreeNode node2 = node.Nodes.Add(vol.FileName, vol.FileName, "Volume", "Volume");
                        node2.Tag = new NodeTag(NodeType.ntVolume, vol);
                    }
                }
                catch
                {
                }
            }
            sourcesTree.ExpandAll();
        }

        private void openDumpButton_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == dumpDlg.ShowDialog(this))
            {
                liveButton.Checked = openVolumeButton.Checked = false;
                openDumpButton.Checked = true;
                sourcesTree.Nodes.Clear();
                pictureBox.Hide();
                if (LoadVolumeDump(dumpDlg.FileName))
                {
                    // The node is keyed and labelled by the volume name from the dump; its tag has
                    // no object, so double-clicking it does nothing.
                    TreeNode node = sourcesTree.Nodes.Add(volumeDump.volume, volumeDump.volume, "Volume", "Volume");
                    node.Tag = new NodeTag(NodeType.ntVolume);
                    UpdateVolumeInfo(node);
                }
            }
        }
    }

    /// <summary>
    /// Header values of a volume, each mapped to an XML attribute of the same name.
    /// </summary>
    public class VolumeInfo
    {
        [XmlAttribute]
        public int nIndexAge;
        [XmlAttribute]
        public int nLastWritten;
        [XmlAttribute]
        public int nIndexCount;
        [XmlAttribute]
        public int nLastIndexBlock;
        [XmlAttribute]
        public int nBlockSize;
        [XmlAttribute]
        public int nBlocksCount;
        [XmlAttribute]
        public int nWriteCounter;
        [XmlAttribute]
        public DateTime tFormatTime = new DateTime();
    }

    public class SourceInfo
    {
        [XmlAttribute]
        public string uuid = "";
        [XmlAttribute]
        public string name = "";
    }

    public class ContextInfo
    {
        [XmlAttribute]
        public int id = 0;
        [XmlAttribute]
        public string uuid = "";
        [XmlAttribute]
        public string name = "";

        /// <summary>
        /// One source element per source; order sets the 1-based positions that the sources bit
        /// mask refers to.
        /// </summary>
        [XmlElement]
        public SourceInfo[] source = new SourceInfo[] { };
    }

    /// <summary>
    /// One block of the dump: lowercase fields map to XML attributes, and the read-only properties
    /// marked XmlIgnore are what the property grid shows, grouped by CategoryAttribute.
    /// </summary>
    public class BlockInfo
    {
        [XmlAttribute]
        public int id = 0;
        [XmlAttribute]
        public string type = "unknown";
        [XmlAttribute]
        public int write = 0;
        [XmlAttribute]
        public bool buffered = false;

        [XmlAttribute]
        public DateTime begin = new DateTime();
        [XmlAttribute]
        public DateTime end = new DateTime();

        [XmlAttribute]
        public int context = 0;
        /// <summary>
        /// Bit mask of sources: bit n - 1 set means the source at position n in the block's
        /// context.
        /// </summary>
        [XmlAttribute]
        public int sources = 0;

        [XmlAttribute]
        public bool continuous = false;

        [XmlIgnore]
        [CategoryAttribute("Block")]
        public int Id
        {
            get
            {
                return id;
            }
        }

        [XmlIgnore]
        public int Write
        {
            get
            {
                return write;
            }
        }

        [XmlIgnore]
        [CategoryAttribute("Block")]
        public string Type
        {
            get
            {
                return type;
            }
        }

        [XmlIgnore]
        public bool Buffered
        {
            get
            {
                return buffered;
            }
        }

        [XmlIgnore]
        [CategoryAttribute("Data")]
        public string Context
        {
            get
            {
                // Zero or less shows as an empty string.
                if (context > 0)
                {
                    return context.ToString();
                }
                return "";
            }
        }

        [XmlIgnore]
        [CategoryAttribute("Data")]
        public string Sources
        {
            get
            {
                ulong b = 1;
                ulong idx = 1;
                // The cast through uint keeps a set bit 31 from turning negative, and a 64-bit b
                // can reach 2^32, past any 32-bit mask, so the loop ends; sources = 5 yields "1,
                // 3".
                ulong src = (ulong)(uint)sources;
                string r = "";
                while (b <= src)
                {
                    if ((src & b) != 0)
                    {
                        r += ", " + idx.ToString();
                    }
                    idx++;
                    b <<= 1;
                }
                if (r != "")
                {
                    // Drops the leading ", " added before the first number.
                    r = r.Remove(0, 2);
                }
                return r;
            }
        }

        [XmlIgnore]
        public bool Continuous
        {
            get
            {
                return continuous;
            }
        }

        [XmlIgnore]
        [CategoryAttribute("Time")]
        public string Begin
        {
            get
            {
                // Shown with millisecond precision, for example "2020.01.02 03:04:05.006".
                return begin.ToString("yyyy.MM.dd HH:mm:ss.fff");
            }
        }

        [XmlIgnore]
        [CategoryAttribute("Time")]
        public string End
        {
            get
            {
                return end.ToString("yyyy.MM.dd HH:mm:ss.fff");
            }
        }
    }

    /// <summary>
    /// Root element "dump" with no namespace; contexts and blocks are wrapped lists of "context"
    /// and "block" elements, and missing lists stay empty arrays.
    /// </summary>
    [XmlRootAttribute("dump", Namespace = "", IsNullable = false)]
    public class VolumeDump
    {
        [XmlAttribute]
        public string volume = "";
        [XmlAttribute]
        public DateTime time = new DateTime();

        public VolumeInfo info = new VolumeInfo();

        [XmlArray("contexts")]
        [XmlArrayItem("context")]
        public ContextInfo[] contexts = new ContextInfo[] { };
        [XmlArray("blocks")]
        [XmlArrayItem("block")]
        public BlockInfo[] blocks = new BlockInfo[] { };
    }
}
