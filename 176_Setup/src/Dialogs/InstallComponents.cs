/*
 * Lets the user choose components in a tree grid and then install or repair them behind a wait
 * dialog. FillAdvansedTree builds nested nodes from the Level column of Program.MainWorkingTable
 * rows through AddNode. SaveAdvansedTree writes each check box back to that table by ID before
 * InstallBtn_Click starts the work through ShowWaitDialog. Afterwards the tree is rebuilt from the
 * refreshed table, and the form becomes a result view whose only button closes the application.
 */
#region

using System;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using Microsoft.Win32;
using Setup.Helpers;
using Setup.Properties;
using Application = System.Windows.Forms.Application;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;
using DataGridViewCheckBoxCell = AdvancedDataGridView.DataGridViewDisableCheckBoxCell;
using DataGridViewContentAlignment = System.Windows.Forms.DataGridViewContentAlignment;
using DataGridViewTriState = System.Windows.Forms.DataGridViewTriState;
using DataGridViewTriStateCheckBoxColumn = AdvancedDataGridView.DataGridViewDisableCheckBoxColumn;

#endregion

namespace Setup.Dialogs
{
    public class InstallComponents : Form
    {
        private System.ComponentModel.IContainer components;
        private Button InstallBtn;
        private Button CancelBtn;
        private AdvancedDataGridView.TreeGridView AdvTreeGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private ImageList imageStrip;
        private Label TitleText;
        private Label TitleDescriptionText;
        private AdvancedDataGridView.TreeGridColumn Component;
        private DataGridViewTextBoxColumn IsInstalled;
        private DataGridViewTextBoxColumn NameColumn;
        private Panel panel1;

        #region Public Methods and Operators

        /// <summary>
        /// Work that ShowWaitDialog runs off the UI thread; a null or empty return means success,
        /// and any other string is passed to Program.GetString for the failure text.
        /// </summary>
        public delegate string InstallProcessDelegate(WaitDialog waitDialog);

        public InstallComponents()
        {
            InitializeComponent();
            Program.FormLocalizer.LocalizeForm(this);            
            // Must come before the Load event, whose FillAdvansedTree reads
            // Program.MainWorkingTable.
            Program.InitWorkingTable();
            updateAppearance();
        }

        private void updateAppearance()
        {
            Setup.Theme.IStyle style = Setup.Theme.StyleFactory.GetStyle();
            
            TitleText.ForeColor = style.TitleForeColor;
            TitleDescriptionText.ForeColor = style.TitleForeColor;

        }

        public void CheckPostgresFreeSpace()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Expects rows in depth-first order with a Level column; first reapplies the current add
        /// and remove lists to IsToInstall, so the rebuild after installation keeps the last
        /// choices.
        /// </summary>
        private void FillAdvansedTree()
        {
            Program.MainWorkingTable.SetIsToInstall(Program.CurrentAddComponents, true);
            Program.MainWorkingTable.SetIsToInstall(Program.CurrentRemoveComponents, false);

            AdvancedDataGridView.TreeGridNodeCollection nodeCollection = this.AdvTreeGridView.Nodes;
            // curLevel is the level of the last added node, parentNode is that node, and
            // nodeCollection receives the next child; starting at -1 lets a Level 0 row go into
            // the grid's top-level Nodes.
            int curLevel = -1;
            AdvancedDataGridView.TreeGridNode parentNode = null;
            foreach (DataRow curRow in Program.MainWorkingTable.InstallationTbl.Rows)
            {
                int rowLevel = (Int32)curRow["Level"];
                // Leaving a branch climbs curLevel - rowLevel + 1 steps, each to parentNode's
                // Parent, or to the grid's top-level Nodes when there is none; e.g. curLevel 2 and
                // a Level 1 row climb twice to curLevel 0, so the row lands beside the previous
                // Level 1 node.
                if (rowLevel <= curLevel)
                {
                    for (int i = curLevel - rowLevel; i >= 0; i--)
                    {
                        if (parentNode != null && parentNode.Parent != null)
                        {
                            parentNode = parentNode.Parent;
                            nodeCollection = parentNode.Nodes;    
                        }
                        else
                        {
                            parentNode = null;
                            nodeCollection = this.AdvTreeGridView.Nodes;
                        }
                        curLevel--;
                    }
                }
                // Only a row exactly one level below the last node is added, and it becomes the
                // new parent; a row that skips a level (Level 3 right after Level 1) matches
                // neither case and is left out.
                if (rowLevel - 1 == curLevel)
                {
                    parentNode = AddNode(curRow, nodeCollection);
                    nodeCollection = parentNode.Nodes;
                    curLevel++;
                }
            }
            // Index 3 is the check column added at Load, matching the fourth cell AddNode creates.
            this.AdvTreeGridView.UpdateParentNodesCheck(3);
        }

        private void SaveAdvansedTree()
        {
            if (this.AdvTreeGridView.Nodes == null)
            {
                return;
            }
            foreach (AdvancedDataGridView.TreeGridNode node in this.AdvTreeGridView.Nodes)
            {
                this.SaveNode(node);
            }
        }

        /// <summary>
        /// Children are saved before their parent; Cells[2] holds the ID, and Cells[3] must hold a
        /// bool, since a null value fails the unboxing cast.
        /// </summary>
        private void SaveNode(AdvancedDataGridView.TreeGridNode node)
        {
            if (node.Nodes != null)
            {
                foreach (AdvancedDataGridView.TreeGridNode subTreeNode in node.Nodes)
                {
                    SaveNode(subTreeNode);
                }
            }
            Program.MainWorkingTable.SetIsToInstallById(node.Cells[2].Value.ToString(), (bool) node.Cells[3].Value, true);
        }
		
		private AdvancedDataGridView.TreeGridNode AddNode(DataRow nodeRow, AdvancedDataGridView.TreeGridNodeCollection nodeCollection)
        {	
            DataGridViewRow treeRow = new DataGridViewRow();
            DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
            // The name falls back from Program.GetString of the ID, to DisplayName, to the raw ID;
            // it is then a format string, so {0} becomes Constants.obvetix and a stray brace makes
            // String.Format throw.
            string installationUnitDisplayName = Program.GetString(nodeRow["ID"].ToString());
            if (String.IsNullOrEmpty(installationUnitDisplayName))
            {
                installationUnitDisplayName = nodeRow["DisplayName"].ToString();
            }
            if (String.IsNullOrEmpty(installationUnitDisplayName))
            {
                installationUnitDisplayName = nodeRow["ID"].ToString();
            }
            nameCell.Value = String.Format(installationUnitDisplayName, Constants.obvetix);
            
			DataGridViewTextBoxCell installStatusCell = new DataGridViewTextBoxCell();
            string installStatus = "";
			// Only distributive rows get a status text, styling or a lock; other rows keep an
			// empty status and an enabled check box.
			if ((bool)nodeRow["IsDistributive"])
			{
                Constants.InstallStatus isinstall = (Constants.InstallStatus)nodeRow["InstallStatus"];
                installStatus = Program.GetString(isinstall.ToString());
				if ((bool)nodeRow["Need"])
				{
					nameCell.Style = CellStyles.ReadOnlyStyle;
					installStatusCell.Style = CellStyles.ReadOnlyStyle;
				}
                // Absent and Reinstall lock only when Need is set; Newerversion and Nodistr always
                // lock, with Nodistr also in error style; Installed is styled but stays editable;
                // any other status changes nothing.
                switch (isinstall)
				{
                    case Constants.InstallStatus.Absent:
                    case Constants.InstallStatus.Reinstall:
						treeRow.ReadOnly = (bool) nodeRow["Need"];
                        break;
                    case Constants.InstallStatus.Newerversion:	
						treeRow.ReadOnly = true;	
						break;
                    case Constants.InstallStatus.Nodistr:
						nameCell.Style = CellStyles.ErrorStyle;
						installStatusCell.Style = CellStyles.ErrorStyle;
						treeRow.ReadOnly = true;														
						break;
                    case Constants.InstallStatus.Installed:
						nameCell.Style = CellStyles.InstalledStyle;
						installStatusCell.Style = CellStyles.InstalledStyle;
						break;
				}
			}
			installStatusCell.Value = installStatus;

            DataGridViewCheckBoxCell checkCell = new DataGridViewCheckBoxCell();
            checkCell.Value = nodeRow["IsToInstall"];
		    // treeRow.ReadOnly serves only as the flag that decides whether the check box is
		    // disabled.
		    if (treeRow.ReadOnly)
            {
                checkCell.Enabled = false;
            }
            
            DataGridViewTextBoxCell IdCell = new DataGridViewTextBoxCell();
            IdCell.Value = nodeRow["ID"].ToString();
            // In a repair the base product row is always checked, whatever IsToInstall holds.
            if (Program.InstallationAction == Constants.InstallationAction.Repair 
                && nodeRow["ID"].ToString() == Program.MsiBaseProduct.Id)
            {
                checkCell.Value = true;
            }

            treeRow.Cells.Add(nameCell);
			treeRow.Cells.Add(installStatusCell);
			treeRow.Cells.Add(IdCell);
            treeRow.Cells.Add(checkCell);

            // Cell order name, status, ID, check is what SaveNode and the index 3 in
            // FillAdvansedTree rely on.
            AdvancedDataGridView.TreeGridNode treeNode = nodeCollection.Add(nameCell, installStatusCell, IdCell, checkCell);
            treeNode.ImageIndex = 1;

            // A distributive row's InstallResult is reset to Failure each time its node is built,
            // including the rebuild after installation.
            if ((bool) nodeRow["IsDistributive"])
            {
                nodeRow["InstallResult"] = Constants.InstallResult.Failure;
            }

            return treeNode;
        }

        #endregion

        private void InstallBtn_Click(object sender, EventArgs e)
        {
            // Answering No returns before anything is saved or changed.
            if (Constants.IsObvetixOneAndNextInstalled)
            {
                if (MessageBox.Show(String.Format(
                        Resources.Culture,
                        Resources.Delete_obvetixNext_before_install_obvetixOne,
                        Constants.obvetixNext,
                        Constants.obvetix),
                    Resources.Delete_obvetixNext_before_install_obvetixOne_caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }
            
            Hide();
            SaveAdvansedTree();
            // Refills the add and remove lists from the table just saved; FillAdvansedTree
            // reapplies them later.
            Program.MainWorkingTable.GetAddRemoveList(ref Program.CurrentAddComponents, ref Program.CurrentRemoveComponents);
            // An action of 0 shares the install path with UpgradeOldVersion; an action matching
            // neither branch does no work but still reaches the finished state below.
            if (Program.InstallationAction == 0 || Program.InstallationAction == Constants.InstallationAction.UpgradeOldVersion)
            {
                if (Constants.IsObvetixOneAndNextInstalled)
                {
                    ShowWaitDialog(new InstallProcessDelegate(Program.MainWorkingTable.DeleteProductInfo));
                }
                if (Constants.obvetix == Constants.OneProductName)
                {
                    RegistryKey obvetixGroup = Registry.LocalMachine.OpenSubKey(Constants.propRegKeyCompany, true);
                    RegistryHelper.RenameSubKey(obvetixGroup, Constants.ObsoleteProductName, Constants.OneProductName);
                    obvetixGroup?.Close();
                }
                string installResult = ShowWaitDialog(new InstallProcessDelegate(Program.MainWorkingTable.InstallComponents));
                // On success a reboot check runs only if none is flagged yet, and the run-once
                // entry for setup.exe is cleared.
                if (String.IsNullOrEmpty(installResult))
                {
                    TitleDescriptionText.Text = Program.GetString("InstallSuccess");
                    if (!Program.BNeedReboot)
                    {
                        Program.BNeedReboot = Program.IsRestartPending();
                    }
                    RegistryParams.ClearRunOnce("setup.exe");
                }
                else
                {
                    TitleDescriptionText.Text = Program.GetString("InstallFailed") + "\n" + Program.GetString(installResult);
                }
            }
            else
            if (Program.InstallationAction == Constants.InstallationAction.Repair)
            {
                // The repair result decides whether success or failure is reported.
                string repairResult = ShowWaitDialog(new InstallProcessDelegate(Program.MainWorkingTable.RepairComponents));
                TitleDescriptionText.Text = String.IsNullOrEmpty(repairResult)
                    ? Program.GetString("InstallSuccess")
                    : Program.GetString("InstallFailed") + "\n" + Program.GetString(repairResult);
            }
            // The table is re-checked before the rebuild, and the flag is cleared so the opening
            // warning cannot return.
            AdvTreeGridView.Nodes.Clear();
            Constants.IsObvetixOneAndNextInstalled = false;
            Program.MainWorkingTable.CheckIfComponentsInstalled();

            FillAdvansedTree();
            
            CancelBtn.Text = Program.GetString("Finish");
            // The same button now finishes instead of cancelling; with Install and the check
            // column hidden, only results remain.
            CancelBtn.Click -= new EventHandler(this.CancelBtn_Click);
            CancelBtn.Click += new EventHandler(this.FinishBtn_Click);
            InstallBtn.Visible = false;
            AdvTreeGridView.Columns["IsToInstallTreeColumn"].Visible = false;
            TitleText.Text = Program.GetString("InstallFinished");
            Show();
        }

        /// <summary>
        /// Runs installProc on a thread-pool thread through BeginInvoke while polling every 50 ms
        /// with Application.DoEvents, so the wait dialog keeps painting; EndInvoke returns the
        /// string or rethrows the delegate's exception, and the dialog is disposed either way.
        /// </summary>
        internal static string ShowWaitDialog(InstallProcessDelegate installProc)
        {
            using (WaitDialog dialog = new WaitDialog())
            {
                IAsyncResult ar = installProc.BeginInvoke(dialog, null, null);
                dialog.Show();
                while (!ar.AsyncWaitHandle.WaitOne(50, true))
                {
                    Application.DoEvents();
                }
                return installProc.EndInvoke(ar);
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Program.Exit();
        }

        private void FinishBtn_Click(object sender, EventArgs e)
        {
            SetupHelpClass.ShowRestartDialog(Text);
            Application.Exit();
        }

        /// <summary>
        /// Must precede FillAdvansedTree: after the three designer columns this becomes column 3,
        /// which the nodes' fourth cell and UpdateParentNodesCheck use.
        /// </summary>
        private void InstallComponents_Load(object sender, EventArgs e)
        {
            DataGridViewTriStateCheckBoxColumn checkCol = new DataGridViewTriStateCheckBoxColumn();
            checkCol.Name = "IsToInstallTreeColumn";
            checkCol.HeaderText = Program.GetString("IsToInstallTreeColumnHeaderText");
            this.AdvTreeGridView.Columns.Add(checkCol);
            FillAdvansedTree();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallComponents));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            this.InstallBtn = new Button();
            this.CancelBtn = new Button();
            this.imageStrip = new ImageList(this.components);
            this.TitleText = new Label();
            this.TitleDescriptionText = new Label();
            this.panel1 = new Panel();
            this.AdvTreeGridView = new AdvancedDataGridView.TreeGridView();
            this.Component = new AdvancedDataGridView.TreeGridColumn();
            this.IsInstalled = new DataGridViewTextBoxColumn();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvTreeGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // InstallBtn
            // 
            resources.ApplyResources(this.InstallBtn, "InstallBtn");
            this.InstallBtn.Name = "InstallBtn";
            this.InstallBtn.UseVisualStyleBackColor = true;
            this.InstallBtn.Click += new EventHandler(this.InstallBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
            // 
            // imageStrip
            // 
            this.imageStrip.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageStrip, "imageStrip");
            this.imageStrip.TransparentColor = Color.Transparent;
            // 
            // TitleText
            // 
            resources.ApplyResources(this.TitleText, "TitleText");
            this.TitleText.BackColor = Color.Transparent;
            this.TitleText.Name = "TitleText";
            // 
            // TitleDescriptionText
            // 
            this.TitleDescriptionText.BackColor = Color.Transparent;
            resources.ApplyResources(this.TitleDescriptionText, "TitleDescriptionText");
            this.TitleDescriptionText.Name = "TitleDescriptionText";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.TitleDescriptionText);
            this.panel1.Controls.Add(this.TitleText);
            this.panel1.Name = "panel1";
            // 
            // AdvTreeGridView
            // 
            this.AdvTreeGridView.AllowUserToAddRows = false;
            this.AdvTreeGridView.AllowUserToDeleteRows = false;
            this.AdvTreeGridView.AllowUserToResizeColumns = false;
            this.AdvTreeGridView.AllowUserToResizeRows = false;
            this.AdvTreeGridView.BackgroundColor = SystemColors.Control;
            this.AdvTreeGridView.BorderStyle = BorderStyle.Fixed3D;
            this.AdvTreeGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.AdvTreeGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 8.25F);
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.AdvTreeGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.AdvTreeGridView, "AdvTreeGridView");
            this.AdvTreeGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.AdvTreeGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.Component,
            this.IsInstalled,
            this.NameColumn});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Tahoma", 8.25F);
            dataGridViewCellStyle2.ForeColor = SystemColors.Control;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.Control;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.AdvTreeGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.AdvTreeGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.AdvTreeGridView.EnableHeadersVisualStyles = false;
            this.AdvTreeGridView.GridColor = SystemColors.Control;
            this.AdvTreeGridView.ImageList = null;
            this.AdvTreeGridView.Name = "AdvTreeGridView";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Tahoma", 8.25F);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.AdvTreeGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.AdvTreeGridView.RowHeadersVisible = false;
            this.AdvTreeGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.ControlText;
            this.AdvTreeGridView.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.AdvTreeGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.AdvTreeGridView.ShowEditingIcon = false;
            this.AdvTreeGridView.ShowLines = false;
            // 
            // Component
            // 
            dataGridViewCellStyle5.BackColor = Color.Transparent;
            dataGridViewCellStyle5.SelectionBackColor = Color.Transparent;
            this.Component.DefaultCellStyle = dataGridViewCellStyle5;
            this.Component.DefaultNodeImage = null;
            resources.ApplyResources(this.Component, "Component");
            this.Component.Name = "Component";
            this.Component.ReadOnly = true;
            this.Component.Resizable = DataGridViewTriState.False;
            this.Component.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // IsInstalled
            // 
            dataGridViewCellStyle6.BackColor = Color.Transparent;
            dataGridViewCellStyle6.SelectionBackColor = Color.Transparent;
            this.IsInstalled.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.IsInstalled, "IsInstalled");
            this.IsInstalled.Name = "IsInstalled";
            this.IsInstalled.ReadOnly = true;
            this.IsInstalled.Resizable = DataGridViewTriState.False;
            this.IsInstalled.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // NameColumn
            // 
            dataGridViewCellStyle7.BackColor = Color.Transparent;
            dataGridViewCellStyle7.SelectionBackColor = Color.Transparent;
            this.NameColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            resources.ApplyResources(this.NameColumn, "NameColumn");
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // InstallComponents
            // 
            this.AcceptButton = this.InstallBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.AdvTreeGridView);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.InstallBtn);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallComponents";
            this.Load += new EventHandler(this.InstallComponents_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvTreeGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
