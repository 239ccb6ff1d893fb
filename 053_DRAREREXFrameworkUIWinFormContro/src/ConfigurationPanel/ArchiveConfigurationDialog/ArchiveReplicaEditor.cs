/*
 * Shows one archive replica descriptor as a bordered row: a tinted source icon, a checkbox that
 * binds the replica, replication-period and frame-rate drop-downs, and a checkable list of source
 * cameras. OnSkinApplied builds the control tree once the skin is applied, and SetBindings fills
 * it whenever a data source arrives, wrapped by OnDataSourceUpdating/OnDataSourceUpdated inside
 * BeginInit/EndInit. UI events write straight into descriptor properties, and descriptor
 * PropertyChanged notifications are written back into the controls. During that write-back every
 * handler is detached, so an update is not echoed back. Reactive subscriptions for replication
 * modes and sorted cameras are kept in _cleanup, which ClearBindings disposes before the next data
 * source is bound.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    [InvariantAppeareranceControl]
    public class ArchiveReplicaEditor : BaseObjectEditor<IArchiveReplicaTypeDescriptor>
    {
        /// <summary>
        /// Pair member names used as DisplayMember (First, the shown text) and ValueMember (Second,
        /// the value written to the descriptor) for both combo boxes.
        /// </summary>
        private const string PAIR_FIRST_MEMBER = "First";
        private const string PAIR_SECOND_MEMBER = "Second";

        private readonly Control _iconSeparatorLine = new Control();
        private readonly CustomCheckBox _archiveReplicaCheckBox = new CustomCheckBox();
        private readonly LegendLabel _replicationPeriodTitleLabel = new LegendLabel();
        private readonly LegendLabel _camerasTitleLabel = new LegendLabel();
        private readonly ComboBox _replicationPeriodCombo = new ComboBox();
        private readonly LegendLabel _customFpsTitleLabel = new LegendLabel();
        private readonly ComboBox _specificFpsCombo = new ComboBox();
        private readonly TableLayoutPanel _mainPanel = new NonFlickerTableLayoutPanel();
        private readonly TableLayoutPanel _replicationSettingsPanel = new NonFlickerTableLayoutPanel();
        private readonly Control _replicaSourceIcon = new PictureBox();
        private readonly System.Windows.Forms.Button _selectAll = new System.Windows.Forms.Button();
        private readonly System.Windows.Forms.ListView _cameraList = new System.Windows.Forms.ListView();
        private readonly FriendlyNamedObjectComparer _comparer = new FriendlyNamedObjectComparer();

        /// <summary>
        /// Holds the subscriptions made for the current data source. It stays null when the
        /// property collection is not initialized, which is why ClearBindings disposes it with a
        /// null-conditional call.
        /// </summary>
        private CompositeDisposable _cleanup;

        public Font BoldLabelFont { get; set; }

        public Font TitleLabelFont { get; set; }

        public Color BoundBackColor { get; set; }

        public Color BorderColor { get; set; }

        public string ReplicaSourceColorMaskImage { get; set; }

        public string ReplicaSourceOverlayImage { get; set; }

        #region ISupportInitialize

        /// <summary>
        /// Suspends the inner panel, the main panel and then the editor itself. EndInit resumes
        /// them in the same order, so a rebind lays out once instead of after every control change.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            _replicationSettingsPanel.SuspendLayout();
            _mainPanel.SuspendLayout();
            SuspendLayout();
        }

        public override void EndInit()
        {
            _replicationSettingsPanel.ResumeLayout();
            _mainPanel.ResumeLayout();
            ResumeLayout();
            base.EndInit();
        }

        #endregion

        /// <summary>
        /// The bind checkbox is deliberately left out, so the user can still bind the replica while
        /// the settings are disabled.
        /// </summary>
        private void setEnabled(bool enabled)
        {
            _replicationPeriodCombo.Enabled = enabled;
            _specificFpsCombo.Enabled = enabled;
            _cameraList.Enabled = enabled;
            _selectAll.Enabled = enabled;
        }

        #region BaseObjectEditor

        protected override void ApplySkinOnParentChange()
        {
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // Runs before any property reads below, including the IsPropertyCollectionInitialized
            // check.
            DataSource.AcquireProperties();

            // For example, DisplayName "R1" with node display name "N1" gives the caption "R1
            // (N1)".
            _archiveReplicaCheckBox.Text = DataSource.DisplayName + " (" +
                                           DataSource.Source.Node.DisplayName + ")";
            setReplicaSourceIcon();

            // Without initialized properties the row is shown greyed, with the checkbox disabled
            // as well. The method returns before _cleanup is created and before any handler is
            // attached, so no UI event can write to the descriptor.
            if (!DataSource.IsPropertyCollectionInitialized)
            {
                setEnabled(false);
                setBackColor(false);
                _archiveReplicaCheckBox.Enabled = false;
                return;
            }

            _cleanup = new CompositeDisposable();

            _archiveReplicaCheckBox.Enabled = true;

            setEnabled(DataSource.IsBound);
            setBackColor(DataSource.IsBound);

            // Set before subscribeToEvents, so the CheckedChanged handler is not yet attached and
            // loading the value does not write IsBound back.
            _archiveReplicaCheckBox.Checked = DataSource.IsBound;

            // Frame rates and cameras are loaded before the handlers are attached, so their
            // initial SelectedValue and item states do not reach the descriptor as edits.
            bindSpecificFps();
            setSourceCameras();

            subscribeToEvents();

            // Runs last because its callback detaches and then re-attaches the period handler on
            // its own, and that re-attach expects subscribeToEvents to have been done already.
            setReplicationModeValues();
        }

        private void setReplicationModeValues()
        {
            // Every emission of mode values rebinds the combo. The handler is removed first,
            // because replacing DataSource resets the selection and would otherwise overwrite
            // ReplicationMode with the first item before the stored mode is restored.
            _cleanup.Add(
                DataSource.ReplicationModeValues.ObserveOnMain().Subscribe(values =>
                                                                           {
                                                                               _replicationPeriodCombo.SelectedIndexChanged -=
                                                                                   replicationPeriodCombo_SelectedIndexChanged;
                                                                               _replicationPeriodCombo.DisplayMember = PAIR_FIRST_MEMBER;
                                                                               _replicationPeriodCombo.ValueMember = PAIR_SECOND_MEMBER;
                                                                               _replicationPeriodCombo.DataSource = values.Clone();
                                                                               setReplicationPeriodSelectedValue();
                                                                               _replicationPeriodCombo.SelectedIndexChanged +=
                                                                                   replicationPeriodCombo_SelectedIndexChanged;
                                                                           }));
        }

        private void bindSpecificFps()
        {
            _specificFpsCombo.DisplayMember = PAIR_FIRST_MEMBER;
            _specificFpsCombo.ValueMember = PAIR_SECOND_MEMBER;
            _specificFpsCombo.DataSource = DataSource.FpsValues.Clone();
            _specificFpsCombo.SelectedValue = DataSource.SpecificFps;
        }

        private void setSourceCameras()
        {
            // Clears the list at once, so cameras from a previous data source do not stay visible
            // until the first change set arrives.
            _cameraList.BeginUpdate();
            _cameraList.Items.Clear();
            _cameraList.EndUpdate();

            // SourceCameras is sorted with the friendly-name comparer. Each change set rebuilds
            // the whole list from SortedItems instead of patching single items.
            _cleanup.Add(
                DataSource.SourceCameras.Sort(new ExpressionComparer<IVideoSourceUnitTypeDescriptor>((x, y) => _comparer.Compare(x, y)), SortOptimisations.IgnoreEvaluates).ObserveOnMain()
                    .Subscribe(changes =>
                {
                    // Removed cameras are dropped from the selection first, so the Checked state
                    // computed below only sees cameras that still exist.
                    var removed = changes.Where(c => c.Reason == ChangeReason.Remove).ToList();
                    if (removed.Count > 0)
                    {
                        DataSource.UpdateSelectedCameras(updater => updater.Remove(removed.Select(c => c.Current)));
                    }

                    _cameraList.BeginUpdate();
                    _cameraList.Items.Clear();

                    // Checked is set before the item is added to the list, so ItemCheck does not
                    // fire for it. Tag keeps the descriptor that the check handlers and Select All
                    // read back.
                    changes.SortedItems.ForEach(item => _cameraList.Items.Add(new ListViewItem(item.Value.DisplayIdWithName)
                {
                    Checked = DataSource.SelectedCameras.Contains(item.Value.AccessPoint),
                    Tag = item.Value
                }));

                    _cameraList.EndUpdate();
                }));
        }

        protected override void ClearBindings()
        {
            // Subscriptions are disposed before the UI handlers are detached, so a late emission
            // cannot rebind controls for a data source that is going away.
            _cleanup?.Dispose();
            _cleanup = null;

            unsubscribeFromEvents();

            base.ClearBindings();
        }

        private void setBackColor(bool isEnabled)
        {
            // The background color shows whether the replica is bound: BoundBackColor when bound,
            // the style default otherwise.
            _mainPanel.BackColor = isEnabled ? BoundBackColor : WinFormControlAppearanceSetter.Style.DefaultBackColor;
        }

        private void initialize()
        {
            BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

            _selectAll.Text = StringResources.Global_SelectAll;
            _selectAll.Margin = new Padding(0, 0, 0, 0);
            _selectAll.Name = "_selectAll";
            _selectAll.AutoEllipsis = true;
            _selectAll.TextAlign = ContentAlignment.TopLeft;
            _selectAll.Dock = DockStyle.Right;
            _selectAll.AutoSize = true;

            _archiveReplicaCheckBox.Margin = new Padding(0, 0, 0, 0);
            _archiveReplicaCheckBox.Name = "_archiveReplicaCheckBox";
            _archiveReplicaCheckBox.AutoEllipsis = true;
            _archiveReplicaCheckBox.LineBreak = false;
            _archiveReplicaCheckBox.TextAlign = ContentAlignment.TopLeft;
            _archiveReplicaCheckBox.CheckAlign = ContentAlignment.TopLeft;
            _archiveReplicaCheckBox.Dock = DockStyle.Fill;
            ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(_archiveReplicaCheckBox);

            _iconSeparatorLine.BackColor = BorderColor;
            _iconSeparatorLine.Dock = DockStyle.Left;
            _iconSeparatorLine.Margin = new Padding(0, 5, 0, 5);
            _iconSeparatorLine.Name = "_iconSeparatorLine";
            _iconSeparatorLine.Size = new Size(1, 1);

            _replicationPeriodTitleLabel.AutoSize = true;
            _replicationPeriodTitleLabel.Name = "_replicationPeriodTitleLabel";
            _replicationPeriodTitleLabel.Text = StringResources.ArchiveConfigurationDialog_ArchiveReplicaTypeDescriptor_ReplicationPeriod;
            _replicationPeriodTitleLabel.Margin = new Padding(0, 0, 0, 0);
            _replicationPeriodTitleLabel.Dock = DockStyle.Top;

            _replicationPeriodCombo.Name = "_replicationPeriodCombo";
            _replicationPeriodCombo.Dock = DockStyle.Top;
            _replicationPeriodCombo.Margin = new Padding(0);
            _replicationPeriodCombo.DisplayMember = PAIR_FIRST_MEMBER;
            _replicationPeriodCombo.ValueMember = PAIR_SECOND_MEMBER;
            _replicationPeriodCombo.DropDownStyle = ComboBoxStyle.DropDownList;

            _customFpsTitleLabel.AutoSize = true;
            _customFpsTitleLabel.Name = "_customFpsTitleLabel";
            _customFpsTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty;
            _customFpsTitleLabel.Margin = new Padding(0, 0, 0, 0);
            _customFpsTitleLabel.Dock = DockStyle.Fill;

            _specificFpsCombo.Name = "_customFpsCombo";
            _specificFpsCombo.Dock = DockStyle.Top;
            _specificFpsCombo.Margin = new Padding(0);
            _specificFpsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            // Keys that are not native digits are filtered out; see onlyNumbers_KeyPress.
            _specificFpsCombo.KeyPress += onlyNumbers_KeyPress;
            _specificFpsCombo.DropDownWidth = 200;

            // Turns off the mouse wheel, so scrolling over the list does not change the frame
            // rate. The token is added to the base Cleanup, not to _cleanup, so ClearBindings does
            // not dispose it.
            Cleanup.Add(_specificFpsCombo.DisableMouseWheel());

            _camerasTitleLabel.AutoSize = true;
            _camerasTitleLabel.Name = "_camerasTitleLabel";
            _camerasTitleLabel.Text = StringResources.ArchiveConfigurationDialog_ArchiveReplicaTypeDescriptor_CamerasForReplication;
            _camerasTitleLabel.Margin = new Padding(0, 0, 0, 0);
            _camerasTitleLabel.Dock = DockStyle.Top;

            _cameraList.Name = "_cameraList";
            _cameraList.Dock = DockStyle.Top;
            _cameraList.Size = new Size(1000, 50);
            _cameraList.Margin = new Padding(0);
            _cameraList.UseCompatibleStateImageBehavior = false;
            _cameraList.Alignment = ListViewAlignment.SnapToGrid;
            _cameraList.View = View.List;
            _cameraList.CheckBoxes = true;

            // Six columns: period (50%), a 3px gap, frame rate (180px), a 3px gap, cameras (50%),
            // and an auto-sized column for Select All. The three rows are the auto-sized checkbox,
            // 15px titles and 53px inputs. The checkbox spans columns 0–4, leaving column 5 to the
            // button, and the camera title and list span columns 4–5.
            _replicationSettingsPanel.Size = new Size(1000, 88);
            _replicationSettingsPanel.ColumnCount = 6;
            _replicationSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _replicationSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3F));
            _replicationSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180F));
            _replicationSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3F));
            _replicationSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _replicationSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            _replicationSettingsPanel.RowCount = 3;
            _replicationSettingsPanel.RowStyles.Add(new RowStyle());
            _replicationSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            _replicationSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 53F));
            _replicationSettingsPanel.Controls.Add(_archiveReplicaCheckBox, 0, 0);
            _replicationSettingsPanel.SetColumnSpan(_archiveReplicaCheckBox, 5);
            _replicationSettingsPanel.Controls.Add(_selectAll, 5, 0);
            _replicationSettingsPanel.Controls.Add(_replicationPeriodTitleLabel, 0, 1);
            _replicationSettingsPanel.Controls.Add(_replicationPeriodCombo, 0, 2);
            _replicationSettingsPanel.Controls.Add(_customFpsTitleLabel, 2, 1);
            _replicationSettingsPanel.Controls.Add(_specificFpsCombo, 2, 2);
            _replicationSettingsPanel.Controls.Add(_camerasTitleLabel, 4, 1);
            _replicationSettingsPanel.SetColumnSpan(_camerasTitleLabel, 2);
            _replicationSettingsPanel.Controls.Add(_cameraList, 4, 2);
            _replicationSettingsPanel.SetColumnSpan(_cameraList, 2);
            _replicationSettingsPanel.Dock = DockStyle.Top;
            _replicationSettingsPanel.Margin = new Padding(6, 3, 6, 6);
            _replicationSettingsPanel.Name = "_replicationSettingsPanel";
            _replicationSettingsPanel.Padding = new Padding(0);

            _replicaSourceIcon.Name = "_replicaSourceIcon";
            _replicaSourceIcon.BackgroundImageLayout = ImageLayout.Center;
            _replicaSourceIcon.TabIndex = 0;
            _replicaSourceIcon.TabStop = false;
            _replicaSourceIcon.Dock = DockStyle.Fill;

            // A 110px icon column, a 1px separator column and the remaining width for the
            // settings, all in a single 99px row.
            _mainPanel.ColumnCount = 3;
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainPanel.Controls.Add(_replicaSourceIcon, 0, 0);
            _mainPanel.Controls.Add(_iconSeparatorLine, 1, 0);
            _mainPanel.Controls.Add(_replicationSettingsPanel, 2, 0);
            _mainPanel.Dock = DockStyle.Top;
            _mainPanel.Margin = new Padding(0);
            _mainPanel.Name = "_mainPanel";
            _mainPanel.RowCount = 1;
            _mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 99F));

            // The editor is filled with the border color and given 1px padding left, right and
            // bottom, so the main panel leaves a visible border on those three sides.
            BackColor = WinFormControlAppearanceSetter.Style.BorderColor;
            Margin = new Padding(0);
            Name = "ArchiveReplicaEditor";
            Padding = new Padding(1, 0, 1, 1);
            Controls.Add(_mainPanel);
            MinimumSize = new Size(200, 100);
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // initialize runs before the fonts and colors are set, so the fonts below override
            // anything the appearance setter applied during layout.
            initialize();

            _replicationPeriodTitleLabel.Font = _camerasTitleLabel.Font = _customFpsTitleLabel.Font = TitleLabelFont;
            _archiveReplicaCheckBox.Font = _replicationPeriodCombo.Font = BoldLabelFont;

            _replicationPeriodTitleLabel.ForeColor = _camerasTitleLabel.ForeColor = _customFpsTitleLabel.ForeColor =
                OemUiTuning.CameraToArchiveBindingsTextColor;
        }

        private void subscribeToEvents()
        {
            // Only the descriptor subscription is guarded, because the control handlers can be
            // attached without a data source.
            if (DataSource != null) DataSource.PropertyChanged += dataSource_PropertyChanged;
            _archiveReplicaCheckBox.CheckedChanged += archiveReplicaCheckBox_CheckedChanged;
            _selectAll.Click += selectAll_Click;
            _cameraList.ItemCheck += cameraList_ItemCheck;
            _replicationPeriodCombo.SelectedIndexChanged += replicationPeriodCombo_SelectedIndexChanged;
            _specificFpsCombo.SelectedIndexChanged += specificFpsCombo_SelectedIndexChanged;
        }

        private void unsubscribeFromEvents()
        {
            if (DataSource != null) DataSource.PropertyChanged -= dataSource_PropertyChanged;
            _selectAll.Click -= selectAll_Click;
            _cameraList.ItemCheck -= cameraList_ItemCheck;
            _archiveReplicaCheckBox.CheckedChanged -= archiveReplicaCheckBox_CheckedChanged;
            _replicationPeriodCombo.SelectedIndexChanged -= replicationPeriodCombo_SelectedIndexChanged;
            _specificFpsCombo.SelectedIndexChanged -= specificFpsCombo_SelectedIndexChanged;
        }

        private void selectAll_Click(object sender, EventArgs e)
        {
            // ItemCheck is detached so that checking each item does not send one selection update
            // per camera. One batched AddOrUpdate is sent instead.
            _cameraList.ItemCheck -= cameraList_ItemCheck;

            var selectedItems = new List<IVideoSourceUnitTypeDescriptor>();

            _cameraList.Items.ForEach(item =>
            {
                var listItem = item as ListViewItem;
                if (listItem != null)
                {
                    listItem.Checked = true;
                    selectedItems.Add(listItem.Tag.As<IVideoSourceUnitTypeDescriptor>());
                }
            });

            DataSource.UpdateSelectedCameras(updater => updater.AddOrUpdate(selectedItems));

            _cameraList.ItemCheck += cameraList_ItemCheck;
        }

        private void cameraList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item's state changes, so NewValue is read rather than the
            // item's Checked property. Indeterminate is ignored.
            if (e.NewValue == CheckState.Checked)
            {
                DataSource.UpdateSelectedCameras(
                    updater => updater.AddOrUpdate(
                        _cameraList.Items[e.Index].Tag.As<IVideoSourceUnitTypeDescriptor>()));
            }
            else if (e.NewValue == CheckState.Unchecked)
            {
                DataSource.UpdateSelectedCameras(
                    updater => updater.Remove(_cameraList.Items[e.Index].Tag.As<IVideoSourceUnitTypeDescriptor>()));
            }
        }

        private void setReplicaSourceIcon()
        {
            // Nothing is drawn until the data source and both image resource names are present.
            if (DataSource == null || ReplicaSourceColorMaskImage == null || ReplicaSourceOverlayImage == null)
            {
                return;
            }

            // The previous icon is disposed because a new bitmap is built on every binding.
            _replicaSourceIcon.BackgroundImage?.Dispose();

            var mask = new Bitmap(ResourceManager.GetResource(ReplicaSourceColorMaskImage));
            // The center pixel of the mask is taken as the color to replace. A source that is not
            // an IArchiveTypeDescriptor uses Color.Empty as the replacement.
            var maskColor = mask.GetPixel(mask.Width / 2, mask.Height / 2);
            var deviceType = DataSource.Source as IArchiveTypeDescriptor;
            var replaceColor = deviceType != null ? deviceType.ArchiveColor : Color.Empty;
            using (var graphics = Graphics.FromImage(mask.ReplaceColor(maskColor, replaceColor)))
            {
                graphics.DrawImage(ResourceManager.GetResource(ReplicaSourceOverlayImage), Point.Empty);
                _replicaSourceIcon.BackgroundImage = mask;
            }
        }

        private void replicationPeriodCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataSource.ReplicationMode = _replicationPeriodCombo.SelectedValue;
        }

        private void specificFpsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The direct cast needs SelectedValue to be a boxed double, which the Second member of
            // each FpsValues pair has to provide. Any other type throws InvalidCastException.
            DataSource.SpecificFps = (double) _specificFpsCombo.SelectedValue;
        }

        private void archiveReplicaCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.IsBound = _archiveReplicaCheckBox.Checked;
        }

        private void onlyNumbers_KeyPress(object o, KeyPressEventArgs e)
        {
            // Codes 32 and below, such as space, backspace (8) and enter (13), always pass. For
            // example, '7' passes when it is among the culture's NativeDigits, while 'a' is
            // suppressed.
            if (e.KeyChar > 32)
            {
                if (!CultureInfo.CurrentCulture.NumberFormat.NativeDigits.Contains(e.KeyChar.ToString()))
                {
                    e.Handled = true;
                }
            }
        }

        private void dataSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every handler is detached while controls are written, so setting Checked or
            // SelectedValue here does not write the same value back into the descriptor.
            // subscribeToEvents re-attaches them at the end.
            unsubscribeFromEvents();

            if (e.PropertyName == PropertyName.IsBound)
            {
                // The equality check avoids setting Checked again when the checkbox already
                // matches, for example when the change came from this checkbox.
                if (!Equals(_archiveReplicaCheckBox.Checked, DataSource.IsBound))
                {
                    _archiveReplicaCheckBox.Checked = DataSource.IsBound;
                }

                setEnabled(DataSource.IsBound);
                setBackColor(DataSource.IsBound);

                // Unbinding unchecks every camera and then empties the selection with a single
                // Clear. ItemCheck is detached at this point, so the unchecking sends no per-item
                // removals.
                if (!DataSource.IsBound)
                {
                    foreach (ListViewItem item in _cameraList.Items.Cast<ListViewItem>())
                    {
                        item.Checked = false;
                    }

                    DataSource.UpdateSelectedCameras(updater => updater.Clear());
                }
            }
            else if (e.PropertyName == PropertyName.ReplicationMode)
            {
                setReplicationPeriodSelectedValue();
            }
            else if (e.PropertyName == PropertyName.SpecificFps)
            {
                _specificFpsCombo.SelectedValue = DataSource.SpecificFps;
            }

            subscribeToEvents();
        }

        private void setReplicationPeriodSelectedValue()
        {
            // The value is assigned as-is. If no pair's Second matches, the combo keeps whatever
            // it had.
            _replicationPeriodCombo.SelectedValue = DataSource.ReplicationMode;
        }

        protected override void OnDataSourceUpdating()
        {
            // Layout is suspended and the old bindings are cleared before the data source is
            // swapped. OnDataSourceUpdated rebinds and then resumes layout, completing the
            // BeginInit/EndInit pair.
            base.OnDataSourceUpdating();
            BeginInit();
            ClearBindings();
        }
        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            SetBindings();
            EndInit();
        }
        #endregion BaseObjectEditor
    }
}
