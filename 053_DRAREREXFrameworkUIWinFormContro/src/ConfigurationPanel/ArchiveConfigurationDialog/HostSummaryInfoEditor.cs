/*
 * Shows a host's archive summary and lets the user pick each camera's default archive. The view
 * holds an archive allocation bar, used and free volume sizes with a root folder list, and a grid
 * with one row per camera and one radio-button column per archive. SetBindings subscribes to the
 * data source. Root folders and space info go straight to their controls. Archive and camera
 * change sets replace sorted snapshots and trigger one throttled grid rebuild, and each camera's
 * DefaultArchive change refreshes only that camera's row. Clicks on grid cells or archive headers
 * write DefaultArchive back to cameras, and the per-camera subscriptions then redraw the affected
 * rows.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class HostSummaryInfoEditor : BaseObjectEditor<IHostSummaryInfoTypeDescriptor>
    {
        private const int CAMERA_NAME_COLUMN_WIDTH = 300;
        /// <summary>
        /// Also used as the grid's row height in initialize, so each radio cell is a 30 by 30
        /// square.
        /// </summary>
        private const int DEFAULT_ARCHIVE_COLUMN_WIDTH = 30;

        /// <summary>
        /// Signalled whenever the archive or camera snapshot is replaced; throttled in SetBindings
        /// so a burst of signals yields a single rebuild 500 ms after the last one.
        /// </summary>
        private readonly Subject<Unit> _updateCameraDefaultArchiveGrid = new Subject<Unit>();
        /// <summary>
        /// Holds one DefaultArchive subscription per camera; the whole set is disposed and
        /// recreated on every camera change set, and disposed again in ClearBindings.
        /// </summary>
        private CompositeDisposable _cameraDefaultArchiveChanged;

        private readonly NonFlickerTableLayoutPanel _generalPanel;
        private readonly GroupBoxWithHeader _archiveAllocationGroupBox;
        private readonly ArchiveAllocationBar _archiveAllocationBar;
        private readonly BindableListEditor<IRootFolderSpaceInfoDescriptor> _rootFoldersListEditor;
        private readonly GroupBoxWithHeader _volumeInfoGroupBox;
        private readonly NonFlickerTableLayoutPanel _volumeInfoLayoutPanel;
        private readonly VolumeSizeInfoLabel _usedVolumeSizeInfoLabel;
        private readonly VolumeSizeInfoLabel _freeVolumeSizeInfoLabel;
        private readonly GroupBoxWithHeader _defaultsArchivesGroupBox;
        private readonly DataGridViewWithCustomScrollBar _cameraDefaultArchiveDataGridView;
        /// <summary>
        /// Keeps the name-sorted root folder collection shown by _rootFoldersListEditor up to date;
        /// disposed in Unbind.
        /// </summary>
        private IDisposable _rootFoldersSubscription;
        /// <summary>
        /// Sorted snapshots, null until the first change set arrives; the grid rebuild reads them
        /// by position, so row r is _cameras[r] and archive column i is _archives[i - 1].
        /// </summary>
        private IReadOnlyList<IVideoSourceUnitTypeDescriptor> _cameras;
        private IReadOnlyList<IArchiveUnitTypeDescriptor> _archives;

        /// <summary>
        /// Copied into child controls only when initialize runs on skin application, so both fonts
        /// must be set before that; later assignments are not passed on by this class.
        /// </summary>
        public Font LabelFont { get; set; }

        public Font BoldLabelFont { get; set; }

        /// <summary>
        /// Only creates the child controls; sizing, docking and adding them to Controls happen in
        /// initialize once a skin is applied.
        /// </summary>
        public HostSummaryInfoEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            _generalPanel = new NonFlickerTableLayoutPanel();
            _archiveAllocationBar = new ArchiveAllocationBar();
            _archiveAllocationGroupBox = new GroupBoxWithHeader();
            _volumeInfoGroupBox = new GroupBoxWithHeader();
            _volumeInfoLayoutPanel = new NonFlickerTableLayoutPanel();
            _usedVolumeSizeInfoLabel = new VolumeSizeInfoLabel();
            _freeVolumeSizeInfoLabel = new VolumeSizeInfoLabel();
            _defaultsArchivesGroupBox = new GroupBoxWithHeader();
            _rootFoldersListEditor = new BindableListEditor<IRootFolderSpaceInfoDescriptor>(winFormsControlsFactory);
            _cameraDefaultArchiveDataGridView = new DataGridViewWithCustomScrollBar();
        }

        /// <summary>
        /// Suspends layout on this control and its container children and starts ISupportInitialize
        /// on the bar, list editor and grid; always paired with EndInit, as in OnVisibleChanged and
        /// the data source update hooks.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            SuspendLayout();
            _generalPanel.SuspendLayout();
            _archiveAllocationBar.BeginInit();
            _volumeInfoLayoutPanel.SuspendLayout();
            _rootFoldersListEditor.BeginInit();
            _cameraDefaultArchiveDataGridView.As<ISupportInitialize>().BeginInit();
        }

        /// <summary>
        /// Resumes what BeginInit suspended, finishing with base.EndInit so the base bracket closes
        /// last, mirroring base.BeginInit running first.
        /// </summary>
        public override void EndInit()
        {
            ResumeLayout();
            _archiveAllocationBar.EndInit();
            _rootFoldersListEditor.EndInit();
            _volumeInfoLayoutPanel.ResumeLayout();
            _generalPanel.ResumeLayout();
            _cameraDefaultArchiveDataGridView.As<ISupportInitialize>().EndInit();
            base.EndInit();
        }

        public override void Unbind()
        {
            base.Unbind();

            // The subscription is disposed before the list editor's DataSource is cleared, so the
            // sorted collection gets no further updates after it is detached.
            _rootFoldersSubscription?.Dispose();
            _rootFoldersSubscription = null;

            _rootFoldersListEditor.DataSource = null;
            _archiveAllocationBar.Unbind();
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Layout depends on skin values such as LabelFont and the appearance style, so it is
            // built here rather than in the constructor.
            initialize();
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            _archiveAllocationBar.Bind(DataSource);

            // Sorts the root folder change set by Name, moves updates to the UI thread and keeps a
            // bound read-only collection in step; the subscription must stay alive for rootFolders
            // to keep changing.
            _rootFoldersSubscription = DataSource.RootFolders
                .Sort(Comparer<IRootFolderSpaceInfoDescriptor>.Create((x, y) => x.Name.CompareTo(y.Name)))
                .ObserveOnMain()
                .Bind(out var rootFolders)
                .Subscribe();

            _rootFoldersListEditor.DataSource = rootFolders;

            // Null SpaceInfo values are skipped. Used space is capacity minus free, so capacity
            // 1000 and free 250 bytes show 750 used and 250 free, both formatted as fractional
            // gigabytes.
            Cleanup.Add(DataSource
                .WhenValueChanged(d => d.SpaceInfo)
                .Where(v => v != null)
                .ObserveOnMain()
                .Subscribe(spaceInfo =>
                {
                    _freeVolumeSizeInfoLabel.SizeText = UnitsConverter.FormatSizeAsFloatGigabytes(spaceInfo.FreeBytes);
                    _usedVolumeSizeInfoLabel.SizeText =
                        UnitsConverter.FormatSizeAsFloatGigabytes(spaceInfo.CapacityBytes - spaceInfo.FreeBytes);
                }));

            // Shared by all three Synchronize calls below, so writes to _archives and _cameras and
            // the grid rebuild are serialized and never interleave.
            var lockObject = new object();

            // The rebuild touches the grid, so after throttling it is moved to the UI thread
            // before running.
            Cleanup.Add(_updateCameraDefaultArchiveGrid
                .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOnMain()
                .Synchronize(lockObject)
                .Subscribe(_ => { updateCameraDefaultArchiveDataGridView(); }));

            // Each change set replaces _archives with the complete sorted list, not just the
            // changed items, then requests a rebuild.
            Cleanup.Add(
                DataSource.Archives.Connect()
                    .Sort(new FriendlyNamedObjectComparer(), SortOptimisations.IgnoreEvaluates)
                    .Synchronize(lockObject)
                    .Subscribe(changes =>
                    {
                        _archives = changes.SortedItems.Select(item => item.Value).ToList();
                        _updateCameraDefaultArchiveGrid.OnNext(Unit.Default);
                    })
            );

            // Each camera change set drops every old per-camera subscription and subscribes again
            // for all current cameras. These subscriptions bypass the throttle and redraw only the
            // changed camera's row on the UI thread.
            Cleanup.Add(DataSource.Cameras.Connect()
                .Sort(new FriendlyNamedObjectComparer(), SortOptimisations.IgnoreEvaluates)
                .Synchronize(lockObject)
                .Do(changes =>
                {
                    _cameraDefaultArchiveChanged?.Dispose();
                    _cameraDefaultArchiveChanged = new CompositeDisposable();
                    _cameras = changes.SortedItems.Select(item => item.Value).ToList();

                    _cameras.ForEach(camera =>
                        {
                            _cameraDefaultArchiveChanged.Add(camera.WhenAnyPropertyChanged(PropertyName.DefaultArchive)
                                .ObserveOnMain()
                                .Subscribe(_ => onCameraPropertyChanged(camera)));
                        }
                    );

                    _updateCameraDefaultArchiveGrid.OnNext(Unit.Default);
                })
                .Subscribe());

            // Handlers are attached on every SetBindings and detached in ClearBindings.
            // EditProgrammatically stops users from editing cells directly, so values change only
            // through the click handlers.
            _cameraDefaultArchiveDataGridView.ColumnHeaderMouseClick +=
                cameraDefaultArchiveDataGridView_ColumnHeaderMouseClick;
            _cameraDefaultArchiveDataGridView.CellContentClick += cameraDefaultArchiveDataGridView_CellContentClick;
            _cameraDefaultArchiveDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        /// <summary>
        /// Column 0 holds camera names and negative indices are header positions, so neither picks
        /// an archive. The grid is not changed here. Setting DefaultArchive raises the camera's
        /// property change, and onCameraPropertyChanged then redraws the row.
        /// </summary>
        private void cameraDefaultArchiveDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= 0)
            {
                return;
            }

            var cell = _cameraDefaultArchiveDataGridView[e.ColumnIndex, e.RowIndex];
            // Each archive column's header cell carries its archive in Tag, so the archive is taken
            // from the clicked column itself.
            var archive = _cameraDefaultArchiveDataGridView.Columns[e.ColumnIndex].HeaderCell.Tag
                .As<IArchiveUnitTypeDescriptor>();
            // The camera comes from the row Tag set during the rebuild; cells that are not
            // radio-button cells yield null and are ignored.
            var camera = (cell as CameraDefaultArchiveRadioButtonCell)?.OwningRow.Tag as IVideoSourceUnitTypeDescriptor;

            // Cells for archives the camera is neither bound nor replicated to show Indeterminate,
            // and clicks on them are ignored.
            if (camera != null && areBound(camera, archive))
            {
                camera.DefaultArchive = archive.AccessPoint;
            }
        }

        /// <summary>
        /// Decides both whether an archive can become a camera's default and whether its cell shows
        /// as Indeterminate.
        /// </summary>
        private bool areBound(IVideoSourceUnitTypeDescriptor camera, IArchiveUnitTypeDescriptor archive)
        {
            return camera.IsBoundTo(archive) || camera.IsReplicatedTo(archive);
        }

        /// <summary>
        /// Clicking an archive header makes that archive the default for every camera bound or
        /// replicated to it; other cameras keep their current default.
        /// </summary>
        private void cameraDefaultArchiveDataGridView_ColumnHeaderMouseClick(object sender,
            DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex <= 0)
            {
                return;
            }

            var archive = _cameraDefaultArchiveDataGridView.Columns[e.ColumnIndex].HeaderCell.Tag
                .As<IArchiveUnitTypeDescriptor>();

            foreach (var camera in _cameras)
            {
                if (areBound(camera, archive))
                {
                    camera.DefaultArchive = archive.AccessPoint;
                }
            }
        }

        /// <summary>
        /// Per-camera subscriptions and grid handlers are released before the base cleanup runs.
        /// </summary>
        protected override void ClearBindings()
        {
            _cameraDefaultArchiveChanged?.Dispose();
            _cameraDefaultArchiveDataGridView.ColumnHeaderMouseClick -=
                cameraDefaultArchiveDataGridView_ColumnHeaderMouseClick;
            _cameraDefaultArchiveDataGridView.CellContentClick -= cameraDefaultArchiveDataGridView_CellContentClick;
            base.ClearBindings();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Layout is suspended around the base handling only when the panel becomes visible.
            // Hiding it calls the base handler without suspending layout.
            if (Visible)
            {
                BeginInit();
                base.OnVisibleChanged(e);
                EndInit();
            }
            else
            {
                base.OnVisibleChanged(e);
            }
        }

        /// <summary>
        /// A data source swap is bracketed by BeginInit and EndInit so layout stays suspended while
        /// bindings are rebuilt.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            BeginInit();
        }

        protected override void OnDataSourceUpdated()
        {
            EndInit();
        }

        /// <summary>
        /// Rebuilds the whole grid from the current snapshots. Rows are cleared first, and an empty
        /// or missing camera or archive list hides the grid instead of leaving stale columns.
        /// </summary>
        private void updateCameraDefaultArchiveDataGridView()
        {
            _cameraDefaultArchiveDataGridView.Rows.Clear();

            if (_cameras == null || _cameras.Count == 0 || _archives == null || _archives.Count == 0)
            {
                _cameraDefaultArchiveDataGridView.Visible = false;
                return;
            }

            // Cuts the grid back to the camera name column added in initialize, removing archive
            // columns from the previous rebuild.
            _cameraDefaultArchiveDataGridView.ColumnCount = 1;

            // One column per archive in sorted order. The header Tag carries the archive and is
            // read back by the click handlers and setCameraDefaultArchiveRowCells.
            var archiveColumns = new DataGridViewColumn[_archives.Count];
            var index = 0;

            foreach (var archive in _archives)
            {
                var archiveColumn = new CameraDefaultArchiveRadioButtonColumn();
                archiveColumn.Width = DEFAULT_ARCHIVE_COLUMN_WIDTH;
                archiveColumn.Resizable = DataGridViewTriState.False;
                archiveColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

                archiveColumn.HeaderCell = new ArchiveColorDataGridViewHeaderCell()
                {
                    ArchiveColor = archive.Color,
                    BorderColor = WinFormControlAppearanceSetter.Style.BorderColor,
                    GlyphSize = new Size(17, 11),
                    Tag = archive
                };

                archiveColumns[index++] = archiveColumn;
            }

            _cameraDefaultArchiveDataGridView.Columns.AddRange(archiveColumns);
            // Setting RowCount creates the rows. With 3 cameras and 2 archives the grid has 3 rows
            // and 3 columns: the name column plus 2 archive columns.
            _cameraDefaultArchiveDataGridView.RowCount = _cameras.Count;

            for (var row = 0; row < _cameraDefaultArchiveDataGridView.RowCount; row++)
            {
                var camera = _cameras[row];
                var dataGridViewRow = _cameraDefaultArchiveDataGridView.Rows[row];
                dataGridViewRow.Tag = camera;

                setCameraDefaultArchiveRowCells(dataGridViewRow, camera);
            }

            _cameraDefaultArchiveDataGridView.Visible = true;
            // Leaves no cell highlighted after the rebuild.
            _cameraDefaultArchiveDataGridView.ClearSelection();
        }

        /// <summary>
        /// Finds the row by reference on its Tag. The row is missing if a throttled rebuild has not
        /// yet added this camera, and that pending rebuild will fill the row instead.
        /// </summary>
        private void onCameraPropertyChanged(IVideoSourceUnitTypeDescriptor camera)
        {
            var row = _cameraDefaultArchiveDataGridView.Rows.Cast<DataGridViewRow>()
                .FirstOrDefault(r => r.Tag == camera);

            if (row == null || _archives == null || _archives.Count == 0)
            {
                return;
            }

            setCameraDefaultArchiveRowCells(row, camera);
        }

        /// <summary>
        /// Cell 0 gets the camera label. Each later cell gets the state for its column's header
        /// archive and is drawn in that archive's color.
        /// </summary>
        private void setCameraDefaultArchiveRowCells(DataGridViewRow row, IVideoSourceUnitTypeDescriptor camera)
        {
            row.Cells[0].Value = camera.DisplayIdWithName;

            for (var i = 1; i < row.Cells.Count; i++)
            {
                var cell = row.Cells[i];
                var archive = _cameraDefaultArchiveDataGridView.Columns[i].HeaderCell.Tag.As<IArchiveUnitTypeDescriptor>();

                cell.Value = getRadioButtonState(camera, archive);
                cell.Style.ForeColor = archive.Color;
            }
        }

        /// <summary>
        /// With archives A and B both bound and DefaultArchive equal to B's AccessPoint, A gives
        /// Unchecked and B gives Checked; an archive that is neither bound nor replicated gives
        /// Indeterminate.
        /// </summary>
        private CheckState getRadioButtonState(IVideoSourceUnitTypeDescriptor camera,
            IArchiveUnitTypeDescriptor archive)
        {
            if (!areBound(camera, archive))
            {
                return CheckState.Indeterminate;
            }

            return archive.AccessPoint == camera.DefaultArchive ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// Runs on each skin application. The general panel has a 280 px fixed column, a second
        /// column taking the rest, and four rows where the last fills the remaining height. This
        /// method places no controls in rows 0 and 1.
        /// </summary>
        private void initialize()
        {
            Margin = Padding.Empty;
            Dock = DockStyle.Fill;

            _generalPanel.ColumnCount = 2;

            _generalPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Absolute, Width = 280 });
            _generalPanel.ColumnStyles.Add(new ColumnStyle());

            _generalPanel.Dock = DockStyle.Fill;
            _generalPanel.Name = "_generalPanel";
            _generalPanel.RowCount = 4;
            _generalPanel.RowStyles.Add(new RowStyle());
            _generalPanel.RowStyles.Add(new RowStyle());
            _generalPanel.RowStyles.Add(new RowStyle());
            _generalPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            _generalPanel.Margin = Padding.Empty;

            Controls.Add(_generalPanel);

            _archiveAllocationBar.AutoSize = true;
            _archiveAllocationBar.Dock = DockStyle.Top;
            _archiveAllocationBar.Font = LabelFont;
            _archiveAllocationBar.BoldLabelFont = BoldLabelFont;
            _archiveAllocationBar.ApplySkin();

            _archiveAllocationGroupBox.Dock = DockStyle.Fill;
            _archiveAllocationGroupBox.Margin = new Padding(2, 0, 0, 0);
            _archiveAllocationGroupBox.Text = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_ArchiveAllocationCaption;
            _archiveAllocationGroupBox.SetControlToContainer(_archiveAllocationBar);

            // The allocation bar spans both columns in row 2. Volume info sits in row 3, column 0,
            // beside the defaults grid in row 3, column 1.
            _generalPanel.Controls.Add(_archiveAllocationGroupBox, 0, 2);
            _generalPanel.SetColumnSpan(_archiveAllocationGroupBox, 2);

            _volumeInfoGroupBox.Margin = new Padding(2, 10, 0, 0);
            _volumeInfoGroupBox.Dock = DockStyle.Fill;
            _volumeInfoGroupBox.Text = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumesInformation;

            _generalPanel.Controls.Add(_volumeInfoGroupBox, 0, 3);

            // Two equal columns: the used label goes at (0,0), the free label at (1,0), and the
            // root folder list fills row 1 across both columns.
            _volumeInfoLayoutPanel.Dock = DockStyle.Fill;
            _volumeInfoLayoutPanel.Margin = Padding.Empty;
            _volumeInfoLayoutPanel.ColumnCount = 2;
            _volumeInfoLayoutPanel.ColumnStyles.Add(new ColumnStyle
                { SizeType = SizeType.Percent, Width = 50 });
            _volumeInfoLayoutPanel.ColumnStyles.Add(new ColumnStyle
                { SizeType = SizeType.Percent, Width = 50 });
            _volumeInfoLayoutPanel.RowCount = 2;
            _volumeInfoLayoutPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            _volumeInfoLayoutPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });

            _volumeInfoGroupBox.SetControlToContainer(_volumeInfoLayoutPanel);

            _usedVolumeSizeInfoLabel.AutoSize = true;
            _usedVolumeSizeInfoLabel.Dock = DockStyle.Left;
            _usedVolumeSizeInfoLabel.Margin = new Padding(9, 0, 0, 0);
            _usedVolumeSizeInfoLabel.LegendColor = Color.Gray;
            _usedVolumeSizeInfoLabel.Text = StringResources.ArchiveVolumeEditor_UsedSpaceTitle;
            _usedVolumeSizeInfoLabel.Font = LabelFont;
            _usedVolumeSizeInfoLabel.SizeTextFont = BoldLabelFont;
            _volumeInfoLayoutPanel.Controls.Add(_usedVolumeSizeInfoLabel, 0, 0);
            _usedVolumeSizeInfoLabel.Size = new Size(100, 26);

            _freeVolumeSizeInfoLabel.AutoSize = true;
            _freeVolumeSizeInfoLabel.Dock = DockStyle.Right;
            _freeVolumeSizeInfoLabel.Margin = new Padding(0, 0, 19, 0);
            _freeVolumeSizeInfoLabel.Text = StringResources.ArchiveVolumeEditor_FreeSpaceTitle;
            _freeVolumeSizeInfoLabel.Font = LabelFont;
            _freeVolumeSizeInfoLabel.SizeTextFont = BoldLabelFont;
            _volumeInfoLayoutPanel.Controls.Add(_freeVolumeSizeInfoLabel, 1, 0);

            _rootFoldersListEditor.Dock = DockStyle.Fill;
            _rootFoldersListEditor.Margin = Padding.Empty;
            _rootFoldersListEditor.ApplySkin();
            _rootFoldersListEditor.ForeColor = OemUiTuning.LabelTextColor;

            _volumeInfoLayoutPanel.Controls.Add(_rootFoldersListEditor, 0, 1);
            _volumeInfoLayoutPanel.SetColumnSpan(_rootFoldersListEditor, 2);

            _defaultsArchivesGroupBox.Margin = new Padding(10, 10, 0, 0);
            _defaultsArchivesGroupBox.Dock = DockStyle.Fill;
            _defaultsArchivesGroupBox.HeaderText =
                StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_DefaultsArchives;

            _generalPanel.Controls.Add(_defaultsArchivesGroupBox, 1, 3);

            _cameraDefaultArchiveDataGridView.AllowUserToAddRows = false;
            _cameraDefaultArchiveDataGridView.AllowUserToDeleteRows = false;
            _cameraDefaultArchiveDataGridView.AllowUserToResizeColumns = true;
            _cameraDefaultArchiveDataGridView.AllowUserToOrderColumns = false;
            _cameraDefaultArchiveDataGridView.Dock = DockStyle.Fill;
            _cameraDefaultArchiveDataGridView.BorderStyle = BorderStyle.None;

            _cameraDefaultArchiveDataGridView.ColumnHeadersHeightSizeMode =
                DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            // Row height equals the archive column width so the radio cells stay square. Column
            // header height is set twice, and the final value of 28 applies.
            _cameraDefaultArchiveDataGridView.RowTemplate.Height = DEFAULT_ARCHIVE_COLUMN_WIDTH;
            _cameraDefaultArchiveDataGridView.ColumnHeadersHeight = 26;
            _cameraDefaultArchiveDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            _cameraDefaultArchiveDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _cameraDefaultArchiveDataGridView.MultiSelect = false;
            _cameraDefaultArchiveDataGridView.RowTemplate.Resizable = DataGridViewTriState.False;
            _cameraDefaultArchiveDataGridView.ColumnHeadersHeight = 28;
            _cameraDefaultArchiveDataGridView.RowHeadersWidth = 28;

            // The frozen camera column stays visible while scrolling across many archive columns;
            // it is the one column the rebuild keeps by setting ColumnCount to 1.
            var cameraColumn = new DataGridViewTextBoxColumn();
            cameraColumn.Width = CAMERA_NAME_COLUMN_WIDTH;
            cameraColumn.ReadOnly = true;
            cameraColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            cameraColumn.Frozen = true;
            _cameraDefaultArchiveDataGridView.Columns.Add(cameraColumn);

            _defaultsArchivesGroupBox.SetControlToContainer(_cameraDefaultArchiveDataGridView);

            // Appearance is applied after every child is configured and placed in its container.
            WinFormControlAppearanceSetter.SetAppearance(_cameraDefaultArchiveDataGridView);
            WinFormControlAppearanceSetter.SetAppearance(_archiveAllocationGroupBox);
            WinFormControlAppearanceSetter.SetAppearance(_volumeInfoGroupBox);
            WinFormControlAppearanceSetter.SetAppearance(_defaultsArchivesGroupBox);
        }
    }
}
