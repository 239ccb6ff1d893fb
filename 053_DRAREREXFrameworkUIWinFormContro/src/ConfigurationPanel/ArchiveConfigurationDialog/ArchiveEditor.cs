/*
 * Shows one archive in a configuration panel: a header with its capacity, fill levels and ready
 * state, a list of camera bindings, and a collapsible list of replicas below a horizontal
 * splitter. The controls are built in the constructor and laid out in Initialize; SetBindings then
 * connects the DataSource collections through DynamicData pipelines that batch, sort and marshal
 * changes to the UI thread. The virtual list views create editors through the factory and bind or
 * unbind them as rows are realized or dropped. Count changes and splitter resizes both end in
 * updateSplitterPosition, which sizes the two panes from row heights and the available height.
 * ClearBindings and Unbind tear the subscriptions and editors down again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Extends the base archive editor with capacity labels, a camera binding list with a group
    /// editor above it, and a replica list whose visibility follows DataSource.ReplicasCollapsed.
    /// </summary>
    public sealed class ArchiveEditor : BaseArchiveEditor<IArchiveTypeDescriptor>
    {
        #region Private fields

        public const string REMOVE_VOLUME_BUTTON_SKIN_ID = "{17434214-41EE-4B64-AC0D-BB7D43F00C5F}";

        /// <summary>
        /// Row height of each camera binding editor. It sets the list view's ItemHeight and drives
        /// the splitter arithmetic, so both stay in step.
        /// </summary>
        private const int CAMERA_BINDING_EDITOR_HEIGHT = 70;
        /// <summary>
        /// Row height of each replica editor, used both for the replica list's ItemHeight and for
        /// the replica pane height in updateSplitterPosition.
        /// </summary>
        private const int ARCHIVE_REPLICA_EDITOR_HEIGHT = 101;

        private readonly Label _sizeLabel;
        private readonly Label _sizeValueLabel;
        private readonly Label _fillingPercentLabel;
        private readonly Label _recordingInfoValueLabel;
        private readonly Label _protectedSizeLabel;
        private readonly Label _protectedSizeValueLabel;
        private readonly Label _archiveStateLabel;
        private readonly Label _archiveStateValueLabel;
        private readonly VirtualListViewWithCustomScrollBar _cameraBindingsListView;
        private readonly VirtualListViewWithCustomScrollBar _replicasListView;
        private readonly CameraToArchiveBindingGroupEditor _bindingGroupEditor;
        private readonly SplitContainer _splitContainer;
        private readonly TableLayoutPanel _panel;
        /// <summary>
        /// Holds the combined subscriptions made in SetBindings. Assigning a new value disposes the
        /// previous one, so a second SetBindings call replaces the old pipelines instead of
        /// stacking them.
        /// </summary>
        private readonly SerialDisposable _cameraAndReplicasSubscription = new SerialDisposable();
        private readonly System.Windows.Forms.Button _replicasToggleButton;
        /// <summary>
        /// The toggle images stay null until OnSkinApplied loads them from the resource manager.
        /// </summary>
        private Image _replicasToggleOff;
        private Image _replicasToggleOn;
        private readonly Panel _replicasHeaderPanel;
        /// <summary>
        /// Captured when the handle is created so the same form's Resize handler can be removed
        /// when the handle is destroyed.
        /// </summary>
        private Form _parentForm;
        /// <summary>
        /// Re-entrancy guard: changing collapse state or SplitterDistance can resize the split
        /// container, which raises ClientSizeChanged and calls updateSplitterPosition again.
        /// </summary>
        private bool _splitterPositionUpdating;
        /// <summary>
        /// Filled by DynamicData's Bind(out ...) in SetBindings and used as the camera list view's
        /// data source and as the index source in bindItem.
        /// </summary>
        private ReadOnlyObservableCollection<ICameraToArchiveBindingTypeDescriptor> _cameraBindings;
        /// <summary>
        /// Stays null when archive replication is unavailable, because the replica pipeline is then
        /// never built.
        /// </summary>
        private ReadOnlyObservableCollection<IArchiveReplicaTypeDescriptor> _replicas;
        private readonly TableLayoutPanel _archiveStateTableLayoutPanel;
        private readonly PanelWithHeader _archiveStateGroupBox;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Only creates the controls and wires the list view events. Sizes, docking and parenting
        /// are applied later in Initialize.
        /// </summary>
        public ArchiveEditor(IWinFormsControlsFactory winFormsControlsFactory) : base(winFormsControlsFactory)
        {
            _archiveStateTableLayoutPanel = new NonFlickerTableLayoutPanel();
            _archiveStateGroupBox = new PanelWithHeader();
            _panel = new NonFlickerTableLayoutPanel { Level = -1 };
            _sizeLabel = new Label();
            _sizeValueLabel = new Label();
            _fillingPercentLabel = new Label();
            _recordingInfoValueLabel = new Label();
            _protectedSizeLabel = new Label();
            _protectedSizeValueLabel = new Label();
            _archiveStateLabel = new Label();
            _archiveStateValueLabel = new Label();
            _splitContainer = new SplitContainer();
            _replicasToggleButton = new System.Windows.Forms.Button();
            _replicasHeaderPanel = new NonFlickerPanel(1);

            _cameraBindingsListView = new VirtualListViewWithCustomScrollBar
            {
                ItemHeight = CAMERA_BINDING_EDITOR_HEIGHT
            };

            // The list view raises ItemCreating to build an editor for a new row, ItemBind to
            // attach it to a data item, and ItemRemoved to detach it.
            _cameraBindingsListView.ItemBind += cameraBindingsListView_ItemBind;
            _cameraBindingsListView.ItemCreating += cameraBindingsListView_ItemCreating;
            _cameraBindingsListView.ItemRemoved += cameraBindingsListView_ItemRemoved;
            _cameraBindingsListView.Resize += cameraBindingsListView_Resize;

            _replicasListView = new VirtualListViewWithCustomScrollBar
            {
                ItemHeight = ARCHIVE_REPLICA_EDITOR_HEIGHT
            };
            _replicasListView.ItemBind += replicasListView_ItemBind;
            _replicasListView.ItemCreating += replicasListView_ItemCreating;
            _replicasListView.ItemRemoved += replicasListView_ItemRemoved;

            _bindingGroupEditor = new CameraToArchiveBindingGroupEditor();
            Name = "ArchiveEditor"; //for automated tests
        }

        /// <summary>
        /// Keeps the group editor's contents aligned with the rows below it when the list shows a
        /// vertical scrollbar. For example, with a group editor client width of 400 and a list
        /// client width of 383, the right padding becomes 1 + 17 = 18.
        /// </summary>
        private void cameraBindingsListView_Resize(object sender, EventArgs e)
        {
            _bindingGroupEditor.Padding = _cameraBindingsListView.VerticalScroll.Visible
                ? new Padding(1, 1, 1 + _bindingGroupEditor.ClientSize.Width - _cameraBindingsListView.ClientSize.Width, 1)
                : new Padding(1, 1, 1, 1);
        }

        /// <summary>
        /// Sets a transparent background on each direct child of type K in the archive state table,
        /// so the group box colour shows through.
        /// </summary>
        private void MakeTransparent<K>() where K : Control
        {
            _archiveStateTableLayoutPanel.Controls.OfType<K>().ToList().ForEach(o => { o.BackColor = Color.Transparent; });
        }

        #endregion

        #region Event processing

        /// <summary>
        /// The parent form is only reachable once the handle exists, so the Resize subscription is
        /// made here and not in the constructor.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _parentForm = FindForm();
            if (_parentForm != null)
            {
                _parentForm.Resize += form_Resize;
            }
        }

        /// <summary>
        /// Unhooks the same form that was captured at handle creation, so the form keeps no
        /// reference to this editor's handler.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            if (_parentForm != null)
            {
                _parentForm.Resize -= form_Resize;
            }
        }

        /// <summary>
        /// Pauses camera previews while the form is minimized and resumes them otherwise. Only rows
        /// currently realized by the virtual list view are visited, since each row's content is its
        /// binding editor.
        /// </summary>
        private void form_Resize(object sender, EventArgs e)
        {
            if (_parentForm != null && _cameraBindingsListView != null)
            {
                bool allFormAreVisible = _parentForm.WindowState != FormWindowState.Minimized;

                foreach (var itItem in _cameraBindingsListView.Controls.OfType<VirtualListViewItem>())
                {
                    CameraToArchiveBindingEditor editor = itItem.Content as CameraToArchiveBindingEditor;
                    if (editor != null)
                {
                        if (editor.Preview != null)
                            editor.Preview.IsActive = allFormAreVisible;
                    }

                }
            }
        }

        #endregion

        #region Public and overriden methods

        /// <summary>
        /// Builds the reactive pipelines for the current DataSource and hands the resulting
        /// collections to the list views. The collections must exist before they are assigned as
        /// data sources, which is why assignment comes after the pipelines.
        /// </summary>
        protected override void SetBindings()
        {
            base.SetBindings();

            // Recomputes the capacity labels whenever the unit's capacity changes, on the UI
            // thread. The used-byte counts are read fresh on each update.
            IDisposable volumesCapacitySubscription = DataSource.Unit.WhenValueChanged(t => t.CapacityBytes)
                .ObserveOnMain()
                .Subscribe(_ => updateVolumesCapacity());

            _bindingGroupEditor.Bind(DataSource);

            // Batching groups bursts of changes into 200 ms windows, the sort orders bindings by
            // their own CompareTo, and Bind(out) creates _cameraBindings at once and keeps it in
            // sorted order.
            IDisposable camerasBindingSubscription = DataSource.CameraBindings
                .Connect()
                .Batch(TimeSpan.FromMilliseconds(200))
                .Sort(new ExpressionComparer<ICameraToArchiveBindingTypeDescriptor>((x, y) => x.CompareTo(y)), SortOptimisations.None)
                .ObserveOnMain()
                .Bind(out _cameraBindings)
                .Subscribe();

            // Hidden until updateReplicasCollapsedView decides visibility, so nothing flashes
            // before the collapsed state is applied.
            _replicasListView.Visible = false;
            // An empty disposable lets the composite below be built the same way whether or not
            // the replica pipeline exists.
            IDisposable replicasBindingSubscription = Disposable.Empty;

            if (DataSource.IsArchiveReplicationAvailable)
            {
                // Mirrors the camera pipeline with a 300 ms batch, passing 1 as the sort's reset
                // threshold. Errors are logged instead of ending silently.
                replicasBindingSubscription = DataSource.ReplicaSources
               .Connect()
               .Batch(TimeSpan.FromMilliseconds(300))
               .Sort(new ExpressionComparer<IArchiveReplicaTypeDescriptor>((x, y) => x.CompareTo(y)), SortOptimisations.None, 1)
               .ObserveOnMain()
               .Bind(out _replicas)
               .Subscribe(
               _ => { },
               ex => Log.Error(ex, ""));
            }

            // Applies the stored collapsed state to the toggle image and to the replica list's
            // size and visibility before the first layout.
            updateReplicasCollapsedView();

            // Either collection's count change triggers a new pane split, throttled to 500 ms so a
            // burst of additions produces one layout pass.
            IDisposable updateSplitterPositionSubscription = Observable.Merge(DataSource.ReplicaSources.CountChanged, DataSource.CameraBindings.CountChanged)
            .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOnMain()
                .Subscribe(_ => updateSplitterPosition());

            // When replication is unavailable, _replicas is null and the replica list keeps no
            // data source.
            if (DataSource.IsArchiveReplicationAvailable)
            {
                _replicasListView.DataSource = _replicas;
            }
            _cameraBindingsListView.DataSource = _cameraBindings;

            // All four subscriptions are disposed together by ClearBindings or by the next
            // SetBindings.
            _cameraAndReplicasSubscription.Disposable = new CompositeDisposable(camerasBindingSubscription, replicasBindingSubscription, updateSplitterPositionSubscription, volumesCapacitySubscription);
        }

        /// <summary>
        /// Adds the ready-state subscription to the base class's Cleanup collection, so its
        /// lifetime follows the base binding rather than _cameraAndReplicasSubscription.
        /// </summary>
        protected override void BindArchiveProperties()
        {
            base.BindArchiveProperties();
            Cleanup.Add(DataSource.WhenValueChanged(d => d.Unit.IsReady)
                .ObserveOnMain()
                .Subscribe(updateArchiveState));
        }

        /// <summary>
        /// Sizes the replica list to the lower pane minus the header panel, so the toggle header
        /// keeps its space, and shows the list only when not collapsed.
        /// </summary>
        private void updateReplicasCollapsedView()
        {
            _replicasToggleButton.Image = DataSource.ReplicasCollapsed ? _replicasToggleOff : _replicasToggleOn;
            _replicasListView.Size = new Size(_splitContainer.Panel2.Width, _splitContainer.Panel2.Height - _replicasHeaderPanel.Height);
            _replicasListView.Visible = !DataSource.ReplicasCollapsed;
            _replicasListView.Update();
        }

        /// <summary>
        /// Detaches every editor the list views have realized before disposing the pipelines, so no
        /// editor stays bound to a descriptor after bindings are cleared.
        /// </summary>
        protected override void ClearBindings()
        {
            base.ClearBindings();
            foreach (var item in _cameraBindingsListView.Controls.OfType<VirtualListViewItem>())
            {
                unbindItem(item);
            }
            foreach (var item in _replicasListView.Controls.OfType<VirtualListViewItem>())
            {
                unbindItem(item);
            }
            _cameraAndReplicasSubscription.Disposable = null;
        }

        /// <summary>
        /// Skips the assignment when the text is unchanged, avoiding a relayout of the auto-sized
        /// label on repeated notifications.
        /// </summary>
        private void updateArchiveState(bool isReady)
        {
            string archiveStateText = isReady ? StringResources.ArchiveVolume_Status_Ready : StringResources.ArchiveVolume_Status_Unloaded;
            if (_archiveStateValueLabel.Text != archiveStateText)
            {
                _archiveStateValueLabel.Text = archiveStateText;
            }
        }

        /// <summary>
        /// Converts used, protected and total bytes to megabytes and derives percentages by integer
        /// division. If DataSource or its Unit is null, or capacity is zero, every value stays 0
        /// and the labels show zero.
        /// </summary>
        private void updateVolumesCapacity()
        {
            ulong recordingInfoPercentage = 0;
            ulong protectedInfoPercentage = 0;
            ulong dataSourceUsageMb = 0;
            ulong protectedUsageMb = 0;
            ulong capacityMb = 0;

            if (DataSource?.Unit != null)
            {
                dataSourceUsageMb = (ulong)UnitsConverter.ConvertBytesToMegabytes(DataSource.Unit.UsedBytes);
                capacityMb = (ulong)UnitsConverter.ConvertBytesToMegabytes(DataSource.Unit.CapacityBytes);
                protectedUsageMb = (ulong)UnitsConverter.ConvertBytesToMegabytes(DataSource.Unit.UsedBytesProtected);
                if (capacityMb > 0)
                {
                    // Multiplies before dividing so integer division keeps precision. For example,
                    // 4,500 MB used of 10,000 MB gives 450,000 / 10,000 = 45.
                    recordingInfoPercentage = (100UL * dataSourceUsageMb) / capacityMb;
                    protectedInfoPercentage = (100UL * protectedUsageMb) / capacityMb;
                }
            }

            // Any percentage of 99 or more is shown as 100. For example, 9,950 MB of 10,000 MB
            // computes to 99 and displays as "100%".
            _recordingInfoValueLabel.Text = $"{(recordingInfoPercentage >= 99 ? 100UL : recordingInfoPercentage)}% : {UnitsConverter.FormatSizeAsGigabytes(dataSourceUsageMb)}";
            _protectedSizeValueLabel.Text = $"{(protectedInfoPercentage >= 99 ? 100UL : protectedInfoPercentage)}% : {UnitsConverter.FormatSizeAsGigabytes(protectedUsageMb)}";
            _sizeValueLabel.Text = UnitsConverter.FormatSizeAsGigabytes(capacityMb);
        }


        /// <summary>
        /// Divides the split container between camera bindings and replicas. Layout is suspended
        /// through BeginInit, and the finally block always resumes it and clears the guard,
        /// including on each early return.
        /// </summary>
        private void updateSplitterPosition()
        {
            if (_splitterPositionUpdating || DataSource == null)
            {
                return;
            }
            _splitterPositionUpdating = true;
            BeginInit();
            try
            {
                // Without replication only the camera pane exists, so the lower pane is collapsed
                // and the splitter is fixed.
                if (!DataSource.IsArchiveReplicationAvailable)
                {
                    _splitContainer.Panel1Collapsed = false;
                    _splitContainer.Panel2MinSize = 0;
                    _splitContainer.Panel2Collapsed = true;
                    _splitContainer.IsSplitterFixed = true;
                    return;
                }
                var cameraBindingsCount = DataSource.CameraBindings.Count;
                var recordSourcesCount = DataSource.ReplicaSources.Count;

                if (cameraBindingsCount > 0)
                {
                    // Keeps the upper pane large enough for one binding row plus the group editor
                    // whenever bindings exist.
                    _splitContainer.Panel1MinSize = CAMERA_BINDING_EDITOR_HEIGHT + _bindingGroupEditor.Height; //Reserve panel for DragControl;
                    _splitContainer.Panel1Collapsed = false;
                }
                else
                {
                    _splitContainer.Panel1MinSize = 0;
                    _splitContainer.Panel1Collapsed = true;
                }

                if (recordSourcesCount > 0)
                {
                    // Keeps at least the header with its toggle button visible whenever replicas
                    // exist, even when the list is collapsed.
                    _splitContainer.Panel2MinSize = _replicasHeaderPanel.Height;
                    _splitContainer.Panel2Collapsed = false;
                }
                else
                {
                    _splitContainer.Panel2MinSize = 0;
                    _splitContainer.Panel2Collapsed = true;
                }

                // The split only needs computing when both panes are shown; a single visible pane
                // fills the container by itself.
                if (!(_splitContainer.Panel1Collapsed || _splitContainer.Panel2Collapsed))
                {
                    var camerasBindingListViewPanelHeight = CAMERA_BINDING_EDITOR_HEIGHT * cameraBindingsCount;
                    var replicasListViewPanelHeight = DataSource.ReplicasCollapsed ? 0 : (ARCHIVE_REPLICA_EDITOR_HEIGHT * recordSourcesCount);
                    var camerasBindingPanelHeight = camerasBindingListViewPanelHeight + _bindingGroupEditor.Height; //Add reserved heigt for DragControl
                    var replicasPanelHeight = replicasListViewPanelHeight + _replicasHeaderPanel.Height;
                    // Usable height excludes the 10-pixel splitter. For example, a client height
                    // of 610 leaves 600, so halfPaneHeight is 300.
                    var totalHeight = _splitContainer.ClientSize.Height - _splitContainer.SplitterWidth;
                    if (camerasBindingPanelHeight == 0 || replicasPanelHeight == 0 || totalHeight <= 0)
                    {
                        return;
                    }
                    var halfPaneHeight = totalHeight / 2;
                    // A camera pane that fits in half the height gets exactly its content height.
                    // For example, 3 bindings with a 40-pixel group editor give 210 + 40 = 250, so
                    // the splitter goes at 250.
                    if (camerasBindingPanelHeight <= halfPaneHeight)
                    {
                        _splitContainer.SplitterDistance = camerasBindingPanelHeight;
                        return;
                    }
                    // A replica pane that fits in half gets its content height, and the camera
                    // pane takes the rest, capped at its own content height so no blank space is
                    // left above the splitter.
                    if (replicasPanelHeight <= halfPaneHeight)
                    {
                        _splitContainer.SplitterDistance = Math.Min(camerasBindingPanelHeight, totalHeight - replicasPanelHeight);
                        return;
                    }
                    // A camera pane over half by less than one row still gets its full height if
                    // the total allows, so an almost-fitting list avoids a scrollbar.
                    if (camerasBindingPanelHeight <= halfPaneHeight + CAMERA_BINDING_EDITOR_HEIGHT && totalHeight > camerasBindingPanelHeight)
                    {
                        _splitContainer.SplitterDistance = camerasBindingPanelHeight;
                        return;
                    }
                    // Same allowance for the replica pane, measured from the bottom. For example,
                    // with 600 total and 3 replicas plus a 30-pixel header (333), the splitter
                    // goes at 267.
                    if (replicasPanelHeight <= halfPaneHeight + ARCHIVE_REPLICA_EDITOR_HEIGHT && totalHeight > replicasPanelHeight)
                    {
                        _splitContainer.SplitterDistance = totalHeight - replicasPanelHeight;
                        return;
                    }
                    // Both panes are too tall, so each gets half. For example, 6 bindings (460)
                    // and 4 replicas (434) in 600 pixels split at 300.
                    _splitContainer.SplitterDistance = halfPaneHeight;
                }
            }
            finally
            {
                EndInit();
                _splitterPositionUpdating = false;
            }
        }

        /// <summary>
        /// The group editor is released first, then the base class unbinds the rest.
        /// </summary>
        public override void Unbind()
        {
            _bindingGroupEditor.Unbind();
            base.Unbind();
        }

        /// <summary>
        /// Suspends layout on the outer panels, the split container and its panels, and pauses both
        /// list views and the group editor, so batched changes cause one layout pass at EndInit.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();

            _panel.SuspendLayout();
            _archiveStateTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_splitContainer).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _cameraBindingsListView.BeginUpdate();
            _replicasListView.BeginUpdate();
            _bindingGroupEditor.BeginInit();
        }

        /// <summary>
        /// Resumes in roughly the reverse order of BeginInit: list views and group editor first,
        /// then the split container panels, the container itself, and finally the outer table
        /// panels.
        /// </summary>
        public override void EndInit()
        {
            _cameraBindingsListView.EndUpdate();
            _replicasListView.EndUpdate();
            _bindingGroupEditor.EndInit();
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel1.PerformLayout();
            _splitContainer.Panel2.ResumeLayout(false);
            _splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)_splitContainer).EndInit();
            _splitContainer.ResumeLayout(false);
            _splitContainer.PerformLayout();
            _archiveStateTableLayoutPanel.ResumeLayout();
            _panel.ResumeLayout();

            base.EndInit();
        }

        /// <summary>
        /// Builds the layout: _panel has an auto-height row for the archive state group box and a
        /// filling row for the split container. The whole panel is placed in column 1 of the base
        /// class's main table, spanning both rows.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _panel.Dock = DockStyle.Fill;
            _panel.Size = Size;
            _panel.Margin = new Padding(10, 0, 0, 0);
            _panel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            _panel.ColumnCount = 1;
            _panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _panel.RowCount = 2;
            _panel.RowStyles.Add(new RowStyle());
            _panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            _archiveStateTableLayoutPanel.AutoSize = true;
            _archiveStateTableLayoutPanel.RowCount = 2;
            _archiveStateTableLayoutPanel.RowStyles.Add(new RowStyle());
            _archiveStateTableLayoutPanel.RowStyles.Add(new RowStyle());

            _archiveStateTableLayoutPanel.Dock = DockStyle.Top;
            // The state table grows to fit its labels because AutoSize is on; 85 is only a
            // starting height.
            _archiveStateTableLayoutPanel.Size = new Size(Width, 85);
            _archiveStateTableLayoutPanel.Name = "_archiveStateTableLayoutPanel"; //for automated tests
            _archiveStateGroupBox.Dock = DockStyle.Top;
            _archiveStateGroupBox.Margin = new Padding(0);
            _archiveStateGroupBox.Text = StringResources.ArchiveEditor_Caption;
            _archiveStateGroupBox.ContentPanel.Controls.Add(_archiveStateTableLayoutPanel);
            _panel.Controls.Add(_archiveStateGroupBox, 0, 0);

            MakeTransparent<Label>();

            _sizeLabel.AutoSize = true;
            _sizeLabel.Margin = new Padding(5, 5, 0, 5);
            _sizeLabel.Name = "_sizeLabel"; //for automated tests
            _sizeLabel.Text = StringResources.ArchiveEditor_SizeLabel;

            _sizeValueLabel.AutoSize = true;
            _sizeValueLabel.Margin = new Padding(5, 2, 0, 0);
            _sizeValueLabel.Name = "_sizeValueLabel"; //for automated tests

            _fillingPercentLabel.AutoSize = true;
            _fillingPercentLabel.Margin = new Padding(0, 5, 0, 5);
            _fillingPercentLabel.Name = "_fillingPercentLabel"; //for automated tests
            _fillingPercentLabel.Text = StringResources.ArchiveEditor_FillingLabel;

            _recordingInfoValueLabel.AutoSize = true;
            _recordingInfoValueLabel.Margin = new Padding(0, 2, 0, 0);
            _recordingInfoValueLabel.Name = "_recordingInfoValueLabel"; //for automated tests

            _protectedSizeLabel.AutoSize = true;
            _protectedSizeLabel.Margin = new Padding(0, 5, 0, 5);
            _protectedSizeLabel.Name = "_protectedSizeLabel"; //for automated tests
            _protectedSizeLabel.Text = StringResources.ArchiveEditor_ProtectedSizeLabel;

            _protectedSizeValueLabel.AutoSize = true;
            _protectedSizeValueLabel.Margin = new Padding(0, 2, 0, 0);
            _protectedSizeValueLabel.Name = "_protectedSizeValueLabel"; //for automated tests

            _archiveStateLabel.AutoSize = true;
            _archiveStateLabel.Margin = new Padding(0, 5, 0, 5);
            _archiveStateLabel.Name = "_archiveStateLabel"; //for automated tests
            _archiveStateLabel.Text = StringResources.ArchiveEditor_ArchiveStateLabel;

            _archiveStateValueLabel.AutoSize = true;
            _archiveStateValueLabel.Margin = new Padding(0, 2, 0, 0);
            _archiveStateValueLabel.Name = "_archiveStateValueLabel"; //for automated tests

            // Seven columns alternate label pairs with 11-pixel separator columns: size,
            // separator, filling, separator, protected size, separator, state. Each column holds a
            // caption in row 0 and a value in row 1.
            _archiveStateTableLayoutPanel.ColumnCount = 7;
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11F));
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11F));
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11F));
            _archiveStateTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _archiveStateTableLayoutPanel.Controls.Add(_sizeLabel, 0, 0);
            _archiveStateTableLayoutPanel.Controls.Add(_sizeValueLabel, 0, 1);
            Control separatorControl;
            // Each separator spans both rows so it draws one continuous divider between label
            // pairs.
            _archiveStateTableLayoutPanel.Controls.Add(separatorControl = CreateSeparatorControl(), 1, 0);
            _archiveStateTableLayoutPanel.SetRowSpan(separatorControl, 2);
            _archiveStateTableLayoutPanel.Controls.Add(_fillingPercentLabel, 2, 0);
            _archiveStateTableLayoutPanel.Controls.Add(_recordingInfoValueLabel, 2, 1);
            _archiveStateTableLayoutPanel.Controls.Add(separatorControl = CreateSeparatorControl(), 3, 0);
            _archiveStateTableLayoutPanel.SetRowSpan(separatorControl, 2);
            _archiveStateTableLayoutPanel.Controls.Add(_protectedSizeLabel, 4, 0);
            _archiveStateTableLayoutPanel.Controls.Add(_protectedSizeValueLabel, 4, 1);
            _archiveStateTableLayoutPanel.Controls.Add(separatorControl = CreateSeparatorControl(), 5, 0);
            _archiveStateTableLayoutPanel.SetRowSpan(separatorControl, 2);
            _archiveStateTableLayoutPanel.Controls.Add(_archiveStateLabel, 6, 0);
            _archiveStateTableLayoutPanel.Controls.Add(_archiveStateValueLabel, 6, 1);


            // The group editor docks to the top of the upper pane, and the camera list fills the
            // space below it.
            _bindingGroupEditor.ApplySkin();
            _bindingGroupEditor.Margin = new Padding(0);
            _bindingGroupEditor.Dock = DockStyle.Top;
            _bindingGroupEditor.Name = "_bindingGroupEditor"; //for automated tests
            _bindingGroupEditor.BackColor = OemUiTuning.AllRecordSettingsPanelBackColor;
            _cameraBindingsListView.Margin = new Padding(0);
            _cameraBindingsListView.Padding = new Padding(0);
            _cameraBindingsListView.Dock = DockStyle.Fill;
            _cameraBindingsListView.Name = "_cameraBindingsListView"; //for automated tests
            _replicasListView.Margin = new Padding(0);
            _replicasListView.Padding = new Padding(0);
            _replicasListView.Dock = DockStyle.Fill;
            _replicasListView.Name = "_replicasListView"; //for automated tests
            _replicasHeaderPanel.Padding = new Padding(1, 1, 1, 0);
            _replicasHeaderPanel.Margin = new Padding(0);
            _replicasHeaderPanel.AutoSize = true;
            _replicasHeaderPanel.Dock = DockStyle.Top;
            _replicasToggleButton.Name = "_replicasToggleButton";
            _replicasToggleButton.Dock = DockStyle.Top;
            _replicasToggleButton.ImageAlign = ContentAlignment.MiddleRight;
            _replicasToggleButton.Margin = new Padding(0);
            _replicasToggleButton.Size = new Size(100, 20);
            _replicasToggleButton.UseVisualStyleBackColor = false;
            _replicasToggleButton.Text = StringResources.ArchiveEditor_ArchiveReplications;
            _replicasHeaderPanel.Controls.Add(_replicasToggleButton);
            // Flips the stored collapsed flag on DataSource, then refreshes the list visibility
            // and recomputes the split, since the replica pane's content height changes with the
            // flag.
            _replicasToggleButton.Click += (sender, args) =>
            {
                DataSource.ReplicasCollapsed = !DataSource.ReplicasCollapsed;
                updateReplicasCollapsedView();
                updateSplitterPosition();
            };
            _splitContainer.Dock = DockStyle.Fill;
            _splitContainer.Orientation = Orientation.Horizontal;
            _splitContainer.Margin = new Padding(0, 10, 0, 0);
            // With docking, later-added controls dock first, so the top-docked group editor and
            // replica header are laid out above the fill-docked lists.
            _splitContainer.Panel1.Controls.Add(_cameraBindingsListView);
            _splitContainer.Panel1.Controls.Add(_bindingGroupEditor);
            _splitContainer.Panel2.Controls.Add(_replicasListView);
            _splitContainer.Panel2.Controls.Add(_replicasHeaderPanel);
            _splitContainer.SplitterWidth = 10;
            // Starts with the replica pane hidden; updateSplitterPosition shows it once replicas
            // exist and replication is available.
            _splitContainer.Panel2Collapsed = true;
            // Recomputes the split whenever the container's client area changes, such as when the
            // dialog resizes.
            _splitContainer.ClientSizeChanged += splitContainer_ClientSizeChanged;

            _panel.Controls.Add(_splitContainer, 0, 1);

            MainTableLayoutPanel.Controls.Add(_panel, 1, 0);
            MainTableLayoutPanel.SetRowSpan(_panel, 2);

            // Runs after all eight labels are in the state table, so each of them gets a
            // transparent background.
            MakeTransparent<Label>();
        }

        private void splitContainer_ClientSizeChanged(object sender, EventArgs e)
        {
            updateSplitterPosition();
        }

        /// <summary>
        /// Applies skin-dependent fonts and colours and loads the toggle images.
        /// updateReplicasCollapsedView reads those images, so the button has no image until the
        /// skin has been applied.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            _sizeValueLabel.Font = BoldLabelFont;
            _recordingInfoValueLabel.Font = BoldLabelFont;
            _protectedSizeValueLabel.Font = BoldLabelFont;
            _archiveStateValueLabel.Font = BoldLabelFont;
            _replicasToggleButton.BackColor = OemUiTuning.PanelBackColor;
            _replicasToggleButton.FlatAppearance.BorderSize = 0;
            // Pressed and hovered states use the panel colour at partial alpha, 150 and 200 out of
            // 255, so they read as tints of the header.
            _replicasToggleButton.FlatAppearance.MouseDownBackColor = Color.FromArgb(150, OemUiTuning.PanelBackColor);
            _replicasToggleButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(200, OemUiTuning.PanelBackColor);
            _replicasToggleButton.ForeColor = OemUiTuning.HeaderTextColor;
            _replicasToggleButton.FlatStyle = FlatStyle.Flat;
            _replicasToggleButton.TextAlign = ContentAlignment.MiddleLeft;
            _replicasToggleOff = ResourceManager.GetResource("CollapsiblePanel_ToggleOff_Big");
            _replicasToggleOn = ResourceManager.GetResource("CollapsiblePanel_ToggleOn_Big");
            _replicasHeaderPanel.BackColor = WinFormControlAppearanceSetter.Style.BorderColor;
            _splitContainer.Panel1.BackColor = OemUiTuning.RootLevelColor;
            _splitContainer.Panel2.BackColor = OemUiTuning.RootLevelColor;
        }

        #region Data handlers

        /// <summary>
        /// Creates a binding editor through the factory for each new virtual row; it stays unbound
        /// until ItemBind supplies a data item.
        /// </summary>
        private void cameraBindingsListView_ItemCreating(object sender, VirtualListViewItemCreatingEventArgs e)
        {
            IBaseObjectEditor editor = WinFormsControlsFactory.CreateCameraToArchiveBindingEditor();
            editor.Control.Dock = DockStyle.Top;
            e.Content = editor.Control;
        }

        /// <summary>
        /// Binds the realized row to the item at its index in the sorted camera collection.
        /// </summary>
        private void cameraBindingsListView_ItemBind(object sender, VirtualListViewItemBindEventArgs e)
        {
            bindItem(e.Item, _cameraBindings);
        }

        private void cameraBindingsListView_ItemRemoved(object sender, VirtualListViewItemEventArgs e)
        {
            unbindItem(e.Item);
        }

        /// <summary>
        /// Creates a replica editor through the factory for each new virtual row.
        /// </summary>
        private void replicasListView_ItemCreating(object sender, VirtualListViewItemCreatingEventArgs e)
        {
            IBaseObjectEditor editor = WinFormsControlsFactory.CreateArchiveReplicaEditor();
            editor.Control.Dock = DockStyle.Top;
            e.Content = editor.Control;
        }

        private void replicasListView_ItemBind(object sender, VirtualListViewItemBindEventArgs e)
        {
            bindItem(e.Item, _replicas);
        }

        private void replicasListView_ItemRemoved(object sender, VirtualListViewItemEventArgs e)
        {
            unbindItem(e.Item);
        }

        /// <summary>
        /// Skips rows whose index falls outside the current collection, which can happen while a
        /// batched change is still being applied. The editor is restyled and bound inside
        /// BeginInit/EndInit so it lays out once.
        /// </summary>
        private void bindItem(VirtualListViewItem item, IList dataItems)
        {
            if (item.ItemIndex < 0 || item.ItemIndex >= dataItems.Count)
            {
                return;
            }
            IBaseObjectEditor editor = item.Content as IBaseObjectEditor;
            if (editor != null)
            {
                editor.BeginInit();
                editor.ApplySkin();
                editor.Bind(dataItems[item.ItemIndex]);
                editor.EndInit();
            }
        }

        /// <summary>
        /// Static because it only needs the row. Rows whose content is not an IBaseObjectEditor are
        /// left untouched.
        /// </summary>
        private static void unbindItem(VirtualListViewItem item)
        {
            IBaseObjectEditor editor = item.Content as IBaseObjectEditor;
            if (editor != null)
            {
                editor.Unbind();
            }
        }

        #endregion

        #endregion
    }
}
