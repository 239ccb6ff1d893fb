/*
 * Shows data collection as a two-column list of numbered steps, each with a state icon and a
 * status cell. AddNewStep appends a row with the start icon and places a marquee progress bar over
 * its status cell. CompleteStep always finishes the last row: it sets the final icon and text and
 * removes that bar. The status cell's Tag links a row to its bar. The column-resize handler and
 * CompleteStep both use that link. Steps must therefore be completed in the order they were added.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.WinFormControls;

namespace DRAREREX.LanriNix.Support.Wizard.Page
{
    public class CollectingLogsPage : AbstractPage
    {
        /// <summary>
        /// Indexes into _stateImageList, where InitializeComponent sets slot 0 to "Start", 1 to
        /// "Complete" and 2 to "Warning"; if that image order changes, these values must change
        /// with it.
        /// </summary>
        private static class ImageState
        {
            public const int STARTING = 0;
            public const int COMPELTE = 1;
            public const int WARNING = 2;
        }

        private IContainer components = null;
        private System.Windows.Forms.Label _headerLabel;
        private System.Windows.Forms.ListView _progressStepTable;
        private System.Windows.Forms.ColumnHeader _stepHeader;
        private System.Windows.Forms.ColumnHeader _statusHeader;
        private ImageList _stateImageList;

        public CollectingLogsPage()
        {
            InitializeComponent();
            _headerLabel.Text = StringResources.CollectingLogsPage_Header;
            _stepHeader.Text = StringResources.CollectingLogsPage_ProgressTable_StepHeader;
            _statusHeader.Text = StringResources.CollectingLogsPage_ProgressTable_StatusHeader;

            // The bars are separate child controls of the list, so they do not move with their
            // cells; resizing a column has to reposition them by hand.
            _progressStepTable.ColumnWidthChanging += progressBar_UpdateBounds;
        }

        /// <summary>
        /// Numbering comes from the row count, so after this call the next AddNewStep starts again
        /// at "1.".
        /// </summary>
        public void Clear()
        {
            _progressStepTable.Items.Clear();
        }
        
        public void AddNewStep(string stepName)
        {
            // The number is taken before the row is added, so with two rows present the new one
            // reads "3. stepName".
            var listItem = _progressStepTable.Items.Add(string.Format("{0}. {1}", _progressStepTable.Items.Count + 1, stepName));
            listItem.ImageIndex = ImageState.STARTING;
            var subItem = listItem.SubItems.Add(StringResources.CollectingLogsPage_ProgressTable_Starting);
            // The bar covers the status cell, so the "starting" text underneath stays hidden until
            // CompleteStep disposes the bar.
            var progressBar = new ProgressBar
            {
                Parent = _progressStepTable,
                Style = ProgressBarStyle.Marquee,
                Bounds = subItem.Bounds
            };
            progressBar.Bounds.Inflate(-2, -2);
            // The cell-to-bar link is what the resize handler and CompleteStep use to find the
            // bar; the bar's Tag points back to its row.
            subItem.Tag = progressBar;
            progressBar.Tag = listItem;
        }

        /// <summary>
        /// Every row is visited, but rows whose bar was already removed have a null Tag and are
        /// skipped.
        /// </summary>
        void progressBar_UpdateBounds(object sender, ColumnWidthChangingEventArgs e)
        {
            foreach (ListViewItem item in _progressStepTable.Items)
            {
                var progressBar = item.SubItems[1]?.Tag as ProgressBar;
                if (progressBar != null)
                    progressBar.Bounds = item.SubItems[1].Bounds;
            }
        }

        /// <summary>
        /// Acts on the last row only; with an empty list the index is -1 and the indexer throws.
        /// </summary>
        public void CompleteStep(bool withWarning, int operationTimeInSec)
        {
            var item = _progressStepTable.Items[_progressStepTable.Items.Count - 1];
            item.ImageIndex = withWarning ? ImageState.WARNING : ImageState.COMPELTE;
            if (item.SubItems[1] != null)
            {
                // A warning shows the failed text; otherwise the formatted completion text uses
                // operationTimeInSec.
                item.SubItems[1].Text = withWarning
                    ? StringResources.CollectingLogsPage_ProgressTable_Failed
                    : StringResources.CollectingLogsPage_ProgressTable_CompleteFormat(operationTimeInSec);
                var progressBar = item.SubItems[1].Tag as ProgressBar;
                if (progressBar != null)
                {
                    progressBar.Dispose();
                    // Clearing the Tag keeps the resize handler from reaching the disposed bar.
                    item.SubItems[1].Tag = null;
                }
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

        /// <summary>
        /// Designer layout: the list uses Details view with non-clickable headers, and its icons
        /// come from a resource image stream with fuchsia treated as transparent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectingLogsPage));
            this._headerLabel = new System.Windows.Forms.Label();
            this._progressStepTable = new DRAREREX.Framework.UI.WinFormControls.DoubleBufferedListView();
            this._stepHeader = new System.Windows.Forms.ColumnHeader();
            this._statusHeader = new System.Windows.Forms.ColumnHeader();
            this._stateImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.Font = FontFactory.MakeShortSpaceFont(11.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(1)));
            this._headerLabel.Location = new System.Drawing.Point(6, 19);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Size = new System.Drawing.Size(248, 24);
            this._headerLabel.TabIndex = 0;
            this._headerLabel.Text = "[Collecting information page]";
            // 
            // _progressStepTable
            // 
            this._progressStepTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._progressStepTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._stepHeader,
            this._statusHeader});
            this._progressStepTable.ForeColor = System.Drawing.SystemColors.WindowText;
            this._progressStepTable.FullRowSelect = true;
            this._progressStepTable.GridLines = true;
            this._progressStepTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._progressStepTable.Location = new System.Drawing.Point(10, 49);
            this._progressStepTable.MultiSelect = false;
            this._progressStepTable.Name = "_progressStepTable";
            this._progressStepTable.Size = new System.Drawing.Size(440, 342);
            this._progressStepTable.SmallImageList = this._stateImageList;
            this._progressStepTable.TabIndex = 11;
            this._progressStepTable.TabStop = false;
            this._progressStepTable.UseCompatibleStateImageBehavior = false;
            this._progressStepTable.View = System.Windows.Forms.View.Details;
            // 
            // _stepHeader
            // 
            this._stepHeader.Text = "<Step>";
            this._stepHeader.Width = 340;
            // 
            // _statusHeader
            // 
            this._statusHeader.Text = "[Status]";
            this._statusHeader.Width = 82;
            // 
            // _stateImageList
            // 
            this._stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_stateImageList.ImageStream")));
            this._stateImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this._stateImageList.Images.SetKeyName(0, "Start");
            this._stateImageList.Images.SetKeyName(1, "Complete");
            this._stateImageList.Images.SetKeyName(2, "Warning");
            // 
            // CollectingLogsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._progressStepTable);
            this.Controls.Add(this._headerLabel);
            this.Name = "CollectingLogsPage";
            this.Size = new System.Drawing.Size(460, 399);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
