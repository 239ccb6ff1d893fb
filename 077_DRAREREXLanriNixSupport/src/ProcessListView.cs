/*
 * A window that shows a process list. Nothing in the class adds rows; callers reach the list and
 * the check box through ListView and ShowAllProcess. The constructor replaces the designer
 * placeholder texts with localized column and window titles. A user close only hides the form, so
 * the same instance can be shown again. Only _processListView and _showAllProcessCheckBox are
 * added to Controls, and these are the ones the constructor localizes and the properties return.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;

namespace DRAREREX.LanriNix.Support {
    /// <summary>
    /// Window with processes list
    /// </summary>
    public class ProcessListView : Form {
        #region From Designer
        private IContainer components;

        private ListView listProcessView;
        private ColumnHeader chProcessId;
        private ColumnHeader chProcessName;
        private ColumnHeader chProcessorWorkload;
        private ColumnHeader chWorkingSetSize;
        private ColumnHeader chWorkingSetChange;
        private ColumnHeader chReadTransferCount;
        private ColumnHeader chProcessOwnerName;
        private ColumnHeader chVirtualSize;
        private ColumnHeader chWriteTransferCount;
        /// <summary>
        /// Flag, whether the system should shows all the processes
        /// </summary>
        private CheckBox checkShowAll;
        private DoubleBufferedListView _processListView;
        private ColumnHeader ProcessId;
        private ColumnHeader ProcessName;
        private ColumnHeader ProcessorWorkload;
        private ColumnHeader WorkingSetSize;
        private ColumnHeader WorkingSetChange;
        private ColumnHeader ReadTransferCount;
        private ColumnHeader ProcessOwnerName;
        private ColumnHeader VirtualSize;
        private ColumnHeader WriteTransferCount;
        private CheckBox _showAllProcessCheckBox;
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the column and check box fields are null
        /// until it creates them.
        /// </summary>
        public ProcessListView() {
            InitializeComponent();
            ProcessId.Text = StringResources.ProcessListView_ProcessId;
            ProcessName.Text = StringResources.ProcessListView_ProcessName;
            ProcessorWorkload.Text = StringResources.ProcessListView_ProcessorWorkload;
            WorkingSetSize.Text = StringResources.ProcessListView_WorkingSetSize;
            WorkingSetChange.Text = StringResources.ProcessListView_WorkingSetChange;
            ReadTransferCount.Text = StringResources.ProcessListView_ReadTransferCount;
            ProcessOwnerName.Text = StringResources.ProcessListView_ProcessOwnerName;
            VirtualSize.Text = StringResources.ProcessListView_VirtualSize;
            WriteTransferCount.Text = StringResources.ProcessListView_WriteTransferCount;
            // The window title comes from an OS-specific lookup rather than from StringResources
            // like the other texts.
            Text = LocalizationManager.GetOsSpecificString("ProcessListView_Header");
            _showAllProcessCheckBox.Text = StringResources.ProcessListView_ShowAllProcess;
        }

        /// <summary>
        /// Column order fixes the subitem order callers must follow: id, name, processor workload,
        /// working set size, working set change, read transfer, owner, virtual size, write
        /// transfer. Ascending sorting orders rows by the item's own text as strings, so an id of
        /// 10 sorts before 9.
        /// </summary>
        public ListView ListView {
            get { return _processListView; }
        }

        public CheckBox ShowAllProcess {
            get { return _showAllProcessCheckBox; }
        }

        /// <summary>
        /// Closing by the user only hides the window, so the same instance can be shown again. It stays alive
        /// until its owner disposes it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            // Closing can arrive with plain CancelEventArgs. The null check treats that case the
            // same as a user close.
            FormClosingEventArgs closingArgs = e as FormClosingEventArgs;
            // Other close reasons, such as application exit or Windows shutdown, fall through, so
            // the form really closes.
            if (closingArgs == null || closingArgs.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                Hide();
            }
            // The base call still runs, so Closing handlers see Cancel already set.
            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// _processListView is anchored on all four sides so it grows with the window, which cannot
        /// shrink below 640x360.
        /// </summary>
        private void InitializeComponent() {
            this.listProcessView = new System.Windows.Forms.ListView();
            this.chProcessId = new System.Windows.Forms.ColumnHeader();
            this.chProcessName = new System.Windows.Forms.ColumnHeader();
            this.chProcessorWorkload = new System.Windows.Forms.ColumnHeader();
            this.chWorkingSetSize = new System.Windows.Forms.ColumnHeader();
            this.chWorkingSetChange = new System.Windows.Forms.ColumnHeader();
            this.chReadTransferCount = new System.Windows.Forms.ColumnHeader();
            this.chProcessOwnerName = new System.Windows.Forms.ColumnHeader();
            this.chVirtualSize = new System.Windows.Forms.ColumnHeader();
            this.chWriteTransferCount = new System.Windows.Forms.ColumnHeader();
            this.checkShowAll = new System.Windows.Forms.CheckBox();
            this._processListView = new DRAREREX.Framework.UI.WinFormControls.DoubleBufferedListView();
            this.ProcessId = new System.Windows.Forms.ColumnHeader();
            this.ProcessName = new System.Windows.Forms.ColumnHeader();
            this.ProcessorWorkload = new System.Windows.Forms.ColumnHeader();
            this.WorkingSetSize = new System.Windows.Forms.ColumnHeader();
            this.WorkingSetChange = new System.Windows.Forms.ColumnHeader();
            this.ReadTransferCount = new System.Windows.Forms.ColumnHeader();
            this.ProcessOwnerName = new System.Windows.Forms.ColumnHeader();
            this.VirtualSize = new System.Windows.Forms.ColumnHeader();
            this.WriteTransferCount = new System.Windows.Forms.ColumnHeader();
            this._showAllProcessCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // listProcessView
            // 
            this.listProcessView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chProcessId,
            this.chProcessName,
            this.chProcessorWorkload,
            this.chWorkingSetSize,
            this.chWorkingSetChange,
            this.chReadTransferCount,
            this.chProcessOwnerName,
            this.chVirtualSize,
            this.chWriteTransferCount});
            this.listProcessView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listProcessView.GridLines = true;
            this.listProcessView.Location = new System.Drawing.Point(0, 45);
            this.listProcessView.Name = "listProcessView";
            this.listProcessView.Size = new System.Drawing.Size(769, 410);
            this.listProcessView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listProcessView.TabIndex = 1;
            this.listProcessView.UseCompatibleStateImageBehavior = false;
            this.listProcessView.View = System.Windows.Forms.View.Details;
            // 
            // chProcessId
            // 
            this.chProcessId.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.chProcessId.Width = 39;
            // 
            // chProcessName
            // 
            this.chProcessName.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.chProcessName.Width = 113;
            // 
            // chProcessorWorkload
            // 
            this.chProcessorWorkload.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // chWorkingSetSize
            // 
            this.chWorkingSetSize.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.chWorkingSetSize.Width = 69;
            // 
            // chWorkingSetChange
            // 
            this.chWorkingSetChange.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // chReadTransferCount
            // 
            this.chReadTransferCount.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.chReadTransferCount.Width = 68;
            // 
            // chProcessOwnerName
            // 
            this.chProcessOwnerName.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // chVirtualSize
            // 
            this.chVirtualSize.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.chVirtualSize.Width = 65;
            // 
            // chWriteTransferCount
            // 
            this.chWriteTransferCount.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // checkShowAll
            // 
            this.checkShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkShowAll.AutoSize = true;
            this.checkShowAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkShowAll.Location = new System.Drawing.Point(9, 13);
            this.checkShowAll.Name = "checkShowAll";
            this.checkShowAll.Size = new System.Drawing.Size(157, 17);
            this.checkShowAll.TabIndex = 0;
            this.checkShowAll.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.checkShowAll.UseVisualStyleBackColor = true;
            // 
            // _processListView
            // 
            this._processListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._processListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ProcessId,
            this.ProcessName,
            this.ProcessorWorkload,
            this.WorkingSetSize,
            this.WorkingSetChange,
            this.ReadTransferCount,
            this.ProcessOwnerName,
            this.VirtualSize,
            this.WriteTransferCount});
            this._processListView.GridLines = true;
            this._processListView.Location = new System.Drawing.Point(12, 41);
            this._processListView.Name = "_processListView";
            this._processListView.Size = new System.Drawing.Size(734, 439);
            this._processListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._processListView.TabIndex = 3;
            this._processListView.UseCompatibleStateImageBehavior = false;
            this._processListView.View = System.Windows.Forms.View.Details;
            // 
            // ProcessId
            // 
            this.ProcessId.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.ProcessId.Width = 39;
            // 
            // ProcessName
            // 
            this.ProcessName.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.ProcessName.Width = 113;
            // 
            // ProcessorWorkload
            // 
            this.ProcessorWorkload.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // WorkingSetSize
            // 
            this.WorkingSetSize.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.WorkingSetSize.Width = 69;
            // 
            // WorkingSetChange
            // 
            this.WorkingSetChange.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // ReadTransferCount
            // 
            this.ReadTransferCount.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.ReadTransferCount.Width = 68;
            // 
            // ProcessOwnerName
            // 
            this.ProcessOwnerName.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // VirtualSize
            // 
            this.VirtualSize.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this.VirtualSize.Width = 65;
            // 
            // WriteTransferCount
            // 
            this.WriteTransferCount.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            // 
            // _showAllProcessCheckBox
            // 
            this._showAllProcessCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._showAllProcessCheckBox.AutoSize = true;
            this._showAllProcessCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._showAllProcessCheckBox.Location = new System.Drawing.Point(12, 12);
            this._showAllProcessCheckBox.Name = "_showAllProcessCheckBox";
            this._showAllProcessCheckBox.Size = new System.Drawing.Size(157, 17);
            this._showAllProcessCheckBox.TabIndex = 2;
            this._showAllProcessCheckBox.Text = "<ðåñóðñ íå ëîêàëèçîâàí>";
            this._showAllProcessCheckBox.UseVisualStyleBackColor = true;
            // 
            // ProcessListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(758, 492);
            this.Controls.Add(this._processListView);
            this.Controls.Add(this._showAllProcessCheckBox);
            this.Icon = DRAREREX.Framework.UI.OEM.Properties.OemResources.Support;
            this.MinimumSize = new System.Drawing.Size(640, 360);
            this.Name = "ProcessListView";
            this.Text = "<Processes>";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
