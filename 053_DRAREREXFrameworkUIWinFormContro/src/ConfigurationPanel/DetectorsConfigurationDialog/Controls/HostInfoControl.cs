/*
 * Shows two read-only tables side by side, one for face lists and one for licence plate lists, in
 * place of the property grid inherited from GridControl, which the designer code hides. Each table
 * is sized to about half the parent's width and positioned by the inherited placement rules, so
 * the plate table moves into the face table's slot when that table is hidden. The caller pushes
 * data, waiting state, tooltip text and visibility through the public setters. Link clicks on
 * either table surface as the single CloudLinkClick event.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.Controls
{
    public partial class HostInfoControl : GridControl, IHostInfoControl
    {
        private readonly GridTableWithHeader _gridFaceView = new GridTableWithHeader();
        private readonly GridTableWithHeader _gridLprView = new GridTableWithHeader();

        public HostInfoControl()
        {
            // The base constructor has already built the property grid; this step only hides it
            // and moves it to the front of the child order.
            InitializeComponent();
            setupControls();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Adds both tables to Controls; without this call neither table would be shown.
            RecreateControls();
            DoubleBuffered = true;
        }

        private void setupControls()
        {
            _gridFaceView.Title = StringResources.FaceLists_Text;
            _gridLprView.Title = StringResources.LPRLists_Text;

            _gridFaceView.LinkLabel = StringResources.ListManagement_Text;
            _gridLprView.LinkLabel = StringResources.ListManagement_Text;

            // Both tables share one handler, so a click in either raises the same event.
            _gridFaceView.LinkClick += onCloudLinkClicked;
            _gridLprView.LinkClick += onCloudLinkClicked;
        }

        public void SetWaitingForDataState()
        {
            _gridFaceView.SetWaitingForDataState();
            _gridLprView.SetWaitingForDataState();
        }

        public void SetTablesVisibility(bool visibility)
        {
            bool isCloudUnitSelected = false;
            // Each table is shown only when visibility is requested and the current user passes
            // that table's own personal-data permission check.
            _gridFaceView.Visible = visibility && !isCloudUnitSelected && SecurityPermissionChecker.CheckAccessToFaceRecognitionPersonalData();
            _gridLprView.Visible = visibility && !isCloudUnitSelected && SecurityPermissionChecker.CheckAccessToLicensePlateRecognitionPersonalData();
        }

        public void SetFaceData(DataTable faceData)
        {
            _gridFaceView.SetDataAndRestoreColumns(faceData);
        }

        public void SetLprData(DataTable lprData)
        {
            _gridLprView.SetDataAndRestoreColumns(lprData);
        }

        public void SetCloudLinkToolTip(string text)
        {
            _gridFaceView.SetLinkToolTip(text);
            _gridLprView.SetLinkToolTip(text);
        }

        public event EventHandler CloudLinkClick;

        public void RecreateControls()
        {
            createGridView(_gridFaceView);
            createGridView(_gridLprView);
            realignGrids();
        }

        private void createGridView(GridTableWithHeader gridView)
        {
            // A table without an inner grid view is left out of Controls entirely.
            if (gridView.GridView == null)
            {
                return;
            }

            this.Controls.Remove(gridView);

            gridView.GridView.BeginInit();

            // grid setup
            gridView.GridView.ReadOnly = true;
            gridView.GridView.AllowUserToResizeColumns = false;
            gridView.GridView.BorderStyle = BorderStyle.None;
            gridView.GridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridView.GridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            this.Controls.Add(gridView);

            gridView.GridView.EndInit();
            // Columns from earlier data are dropped, so a recreated table starts with an empty
            // column set.
            gridView.GridView.Columns.Clear();
        }

        protected override void RealignControls()
        {
            base.RealignControls();
            // Tables are placed after the base layout on every resize, visibility change and style
            // assignment.
            realignGrids();
        }

        private void realignGrids()
        {
            // Sizes are taken from the parent, so nothing is laid out until the control has one.
            if (_gridFaceView == null || Parent == null)
            {
                return;
            }

            _gridFaceView.Location = new Point(_gridFaceView.Location.X, 0);
            // Example: a parent client area of 1400 x 629 with no padding gives each table 685 x
            // 314.
            var size = new Size(Parent.ClientSize.Width / 2 - 15, Parent.ClientSize.Height / 2 - Parent.Padding.Vertical);
            _gridLprView.Size = size;
            _gridFaceView.Size = size;

            // Placement takes effect only when BaseStyle is set; the sizes above apply regardless.
            PlaceControlOnTheMainPanel(_gridFaceView, null, null);
            // The plate table goes to the right of the face table, or takes the face table's slot
            // when that table is hidden.
            PlaceControlOnTheMainPanel(_gridLprView, _gridFaceView, null);
        }

        private void onCloudLinkClicked(object sender, EventArgs e)
        {
            // Forwards a click from either table to CloudLinkClick subscribers through
            // CallHelper.Call.
            CallHelper.Call(this, CloudLinkClick);
        }
    }
}
