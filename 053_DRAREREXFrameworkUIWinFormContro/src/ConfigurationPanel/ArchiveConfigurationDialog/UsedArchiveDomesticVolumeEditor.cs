/*
 * Edits an archive volume that is already in use, extending the base volume editor with an encrypt
 * checkbox, a read-only checkbox and a status label, and repainting the size labels, slider,
 * legend and background from the bound DataSource. Initialize places the extra controls into the
 * inherited layout panels, and SetBindings then decides whether encryption can be offered at all.
 * Changes on the data source arrive in OnDataSourcePropertyChanged, which refreshes only the parts
 * tied to the changed property and falls back to a full UpdateStateOfControl for anything else.
 * User edits flow the other way, through the two checkbox handlers into DataSource.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;

using Norvivio.Bl.Archive;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public sealed class UsedArchiveDomesticVolumeEditor : BaseArchiveDomesticVolumeEditor<IUsedArchiveDomesticVolume>
    {
        private readonly Label _statusLabel = new Label();
        private readonly CustomCheckBox _readOnlyCheckBox = new CustomCheckBox();
        private readonly CustomCheckBox _shouldEncryptCheckBox = new CustomCheckBox();

        public Color ReadyBackColor { get; set; }
        public string VolumeSpaceLegendErrorImage { get; set; }
        public string VolumeSpaceLegendReadyImage { get; set; }
        public string ActionButtonImage { get; set; }

        /// <summary>
        /// Each of these three reads falls back to its type's default when DataSource or Unit.State
        /// is null, so the state switches below still run before any state has arrived.
        /// </summary>
        private Norvivio.Bl.Archive.VolumeState.Types.EState _volumeState => DataSource?.Unit.State?.State ?? default(Norvivio.Bl.Archive.VolumeState.Types.EState);
        private bool _isEncrypted => DataSource?.Unit.State?.IsEncrypted ?? default(bool);
        private uint _stateProgress => DataSource?.Unit.State?.Progress ?? default(uint);
        #region Initialization
        protected override void Initialize()
        {
            base.Initialize();

            // The volume file is shown but cannot be picked again in this editor.
            FilePicker.IsReadOnly = true;
            InitializeStatusLabel();
            InitializeReadOnlyCheckBox();
            InitializeEncryptCheckBox();
            // The size label starts in cell (2,1); UpdateStateOfControl later swaps it with the
            // size text box in that same cell.
            SizesLayoutPanel.Controls.Add(ArchiveSizeValueLabel, 2, 1);
            // Rows 3 to 6 of the content panel hold, in order, the encrypt checkbox, the read-only
            // checkbox, the status label and the validation summary.
            ContentLayoutPanel.Controls.Add(_shouldEncryptCheckBox, 0, 3);
            ContentLayoutPanel.Controls.Add(_readOnlyCheckBox, 0, 4);
            ContentLayoutPanel.Controls.Add(_statusLabel, 0, 5);
            ContentLayoutPanel.Controls.Add(ValidationSummaryPanel, 0, 6);
            MainLayoutPanel.Controls.Add(ContentLayoutPanel, 0, 2);
        }

        private void InitializeStatusLabel()
        {
            _statusLabel.Dock = DockStyle.Top;
            _statusLabel.AutoSize = true;
            _statusLabel.Name = "_statusLabel";
            _statusLabel.Margin = new Padding(3, 3, 0, 5);
            _statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            _statusLabel.MaximumSize = new Size(330, 200);
        }
        private void InitializeReadOnlyCheckBox()
        {
            _readOnlyCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _readOnlyCheckBox.Margin = new Padding(6, 3, 0, 3);
            _readOnlyCheckBox.Name = "_readOnlyCheckBox";
            _readOnlyCheckBox.UseVisualStyleBackColor = true;
            _readOnlyCheckBox.Text = LocalizableResources.StringResources.ArchiveVolumeEditor_ReadOnly;
            _readOnlyCheckBox.AutoSize = true;
        }
        private void InitializeEncryptCheckBox()
        {
            _shouldEncryptCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _shouldEncryptCheckBox.Margin = new Padding(6, 3, 0, 3);
            _shouldEncryptCheckBox.Name = "_shouldEncryptCheckBox";
            _shouldEncryptCheckBox.UseVisualStyleBackColor = true;
            _shouldEncryptCheckBox.Text = LocalizableResources.StringResources.Global_Encrypt;
            _shouldEncryptCheckBox.AutoSize = true;
            // This handler is attached once here rather than in SubscribeToEvents, so it stays
            // attached while OnDataSourcePropertyChanged runs.
            _shouldEncryptCheckBox.CheckedChanged += shouldEncryptCheckBox_CheckedChanged;
            // Hidden until SetEncryptCheckBoxVisibility runs from SetBindings.
            _shouldEncryptCheckBox.Visible = false;
        }
        
        protected override void SetBindings()
        {
            base.SetBindings();
            SetEncryptCheckBoxVisibility();
        }

        private void SetEncryptCheckBoxVisibility()
        {
            // Offered only for a volume that is not yet encrypted and whose data source allows
            // encryption; UpdateStateOfControl can hide it again later but never shows it.
            _shouldEncryptCheckBox.Visible = !_isEncrypted && DataSource.EncryptionAllowed();
        }

        #endregion

        protected override byte UsedSpaceToPercent()
        {
            // Because GetShownUsedSpace leaves out this archive's bytes, the percentage covers
            // only the other data on the disk.
            return CalculatePercentage(GetShownUsedSpace(), DataSource.TotalSpace);
        }

        protected override ulong GetAvailableSpaceForArchive()
        {
            // The archive may grow into free space plus what it already occupies; for example, 40
            // GB free and 10 GB held by the archive give 50 GB.
            return DataSource.FreeSpace + DataSource.Unit.UsedBytes;
        }

        /// <summary>
        /// Disk usage minus the archive's own bytes, so the used segment shows other data only; for
        /// example, 70 GB used, of which 10 GB is the archive, shows 60 GB.
        /// </summary>
        protected override ulong GetShownUsedSpace() => DataSource.UsedSpace - DataSource.Unit.UsedBytes;

        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();
            _readOnlyCheckBox.CheckedChanged += readOnlyCheckBox_CheckedChanged;
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();
            _readOnlyCheckBox.CheckedChanged -= readOnlyCheckBox_CheckedChanged;
        }

        protected override void UpdateStateOfControl()
        {
            base.UpdateStateOfControl();
            setBackColor();
            // Only one of the text box and the label may sit in cell (2,1), so the other one is
            // removed before the chosen one is added.
            if (DataSource.IsVolumeSizeEditable)
            {
                SizesLayoutPanel.Controls.Remove(ArchiveSizeValueLabel);
                SizesLayoutPanel.Controls.Add(ArchiveSizeValueTextBox, 2, 1);
                ArchiveSizeValueTextBox.Value = ArchiveSizeToGb();
            }
            else
            {
                SizesLayoutPanel.Controls.Remove(ArchiveSizeValueTextBox);
                SizesLayoutPanel.Controls.Add(ArchiveSizeValueLabel, 2, 1);
                ArchiveSizeValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(DataSource.CapacityBytes);
            }
            UsedSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(GetShownUsedSpace());
            FreeSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(DataSource.FreeSpace);
            VolumeSpaceSlider.FreeSpaceColor = DiskSpaceSliderFreeSpaceColor;
            VolumeSpaceSlider.UsedSpacePercent = UsedSpaceToPercent();
            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();
            setDiskSpaceSliderVolumeStatus();
            setVolumeStatusText();
            // This call is also made from OnDataSourcePropertyChanged after the read-only handler
            // has been detached, so there it only mirrors DataSource.ReadOnly.
            _readOnlyCheckBox.Checked = DataSource.ReadOnly;
            // The read-only choice is hidden in failover mode.
            _readOnlyCheckBox.Visible = !DataSource.IsFailoverMode;
            // An encrypted volume never shows the encrypt option again, even if SetBindings showed
            // it.
            if (_isEncrypted)
            {
                _shouldEncryptCheckBox.Visible = false;
            }
            if (_shouldEncryptCheckBox.Visible)
            {
                // The encrypt handler is still attached here: a tick appears only when a key
                // exists, so no key dialog opens, and an untick just sets the key to empty.
                _shouldEncryptCheckBox.Checked = !string.IsNullOrEmpty(DataSource.EncryptionKey);
            }
            UpdateErrorStatus();
        }

        protected override string GetFreeSpaceLegendImage() =>
            VolumeSpaceLegendFreeImage;

        protected override string GetArchiveSpaceLegendImage()
        {
            // Ready and Maintenance use the ready legend, Error and FileError use the error
            // legend, and every other state, Unloaded included, uses the unready legend.
            switch (_volumeState)
            {
                case VolumeState.Types.EState.Ready:
                case VolumeState.Types.EState.Maintenance:
                    return VolumeSpaceLegendReadyImage;
                case VolumeState.Types.EState.Error:
                case VolumeState.Types.EState.FileError:
                    return VolumeSpaceLegendErrorImage;
                default:
                    return VolumeSpaceLegendUnreadyImage;
            }
        }

        protected override void OnDataSourcePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The read-only handler is detached for the whole update, so setting
            // _readOnlyCheckBox.Checked below does not write back into DataSource.ReadOnly;
            // SubscribeToEvents reattaches it at the end.
            UnsubscribeFromEvents();
            if (e.PropertyName.In(new[] { (string)PropertyName.VolumeSize, "DiskSpaceInfo" }))
            {
                // A change in volume size or disk space refreshes only the size controls.
                UpdateArchiveSizeControls();
            }
            else if (e.PropertyName == PropertyName.VolumeState)
            {
                SetLegendImage(ArchiveSizeTitleLabel, GetArchiveSpaceLegendImage());
                setVolumeStatusText();
                setBackColor();
                setDiskSpaceSliderVolumeStatus();
            }
            else if (e.PropertyName == PropertyName.ReadOnly)
            {
                _readOnlyCheckBox.Checked = DataSource.ReadOnly;
                // Read-only also locks size editing (see isVolumeSizeLocked), and it switches a
                // Ready or Maintenance background to UnreadyBackColor.
                UpdateVolumeSizeEnabled();
                setBackColor();
            }
            else if (e.PropertyName == PropertyName.AesKeyHex)
            {
                // A key set from elsewhere ticks the box, and with a key already present the
                // still-attached handler does nothing.
                _shouldEncryptCheckBox.Checked = !string.IsNullOrEmpty(DataSource.EncryptionKey);
            }
            else if (e.PropertyName == nameof(DataSource.ValidationSummary))
            {
                UpdateErrorStatus();
            }
            else
            {
                // всё остальное переписываем
                UpdateStateOfControl();
                UpdateArchiveSizeControls();
                UpdateVolumeSizeEnabled();
            }
            SubscribeToEvents();
        }

        private void setVolumeStatusText()
        {
            // Failover mode overrides everything: orange text, and an early return before the
            // state, removal and format messages.
            if (DataSource.IsFailoverMode)
            {
                _statusLabel.Text = LocalizableResources.StringResources.ArchiveVolume_Status_FailoverMode;
                _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                _statusLabel.ForeColor = Color.Orange;
                return;
            }

            switch (_volumeState)
            {
                case VolumeState.Types.EState.Ready:
                    // For example, progress 100 on an encrypted volume shows the ready text, then
                    // "(100%)", then the encrypted text, in bold green.
                    _statusLabel.Text = $"{LocalizableResources.StringResources.ArchiveVolume_Status_Ready} ({_stateProgress}%) {(_isEncrypted ? LocalizableResources.StringResources.ArchiveVolume_Status_Encrypted : string.Empty)}";
                    _statusLabel.ForeColor = Color.Green;
                    _statusLabel.Font = BoldLabelFont;
                    break;
                case VolumeState.Types.EState.Loading:
                    _statusLabel.Text = $"{_stateProgress}% - {LocalizableResources.StringResources.ArchiveVolume_Status_Formatting}";
                    _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                    _statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
                    break;
                case VolumeState.Types.EState.Opening:
                    _statusLabel.Text = $"{_stateProgress}% - {LocalizableResources.StringResources.ArchiveVolume_Status_Opening}";
                    _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                    _statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
                    break;
                case VolumeState.Types.EState.Unloaded:
                    _statusLabel.Text = LocalizableResources.StringResources.ArchiveVolume_Status_Unloaded;
                    _statusLabel.Font = BoldLabelFont;
                    _statusLabel.ForeColor = Color.Red;
                    break;
                case VolumeState.Types.EState.Maintenance:
                    _statusLabel.Text = $"{_stateProgress}% - {LocalizableResources.StringResources.ArchiveVolume_Status_Maintenance}";
                    _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                    _statusLabel.ForeColor = Color.Orange;
                    break;
                case VolumeState.Types.EState.Error:
                    _statusLabel.Text = LocalizableResources.StringResources.ArchiveVolume_Status_Error;
                    _statusLabel.Font = BoldLabelFont;
                    _statusLabel.ForeColor = Color.Red;
                    break;
                case VolumeState.Types.EState.FileError:
                    _statusLabel.Text = LocalizableResources.StringResources.ArchiveVolume_Status_FileError;
                    _statusLabel.Font = BoldLabelFont;
                    _statusLabel.ForeColor = Color.Red;
                    break;
                default:
                    // Unknown states clear the text but keep the previous font and colour.
                    _statusLabel.Text = "";
                    break;
            }
            // Removal and pending formatting replace the text while keeping the font and colour
            // from the switch, and removal takes precedence over formatting.
            if (DataSource.IsRemoving)
            {
                _statusLabel.Text = LocalizableResources.StringResources.ArchiveVolume_Status_WillBeDeleted;
            }
            else if (DataSource.ShouldBeFormatted)
            {
                _statusLabel.Text = LocalizableResources.StringResources.ArchiveVolume_Status_WillBeFormatted;
            }
        }

        private void setBackColor()
        {
            // As in setVolumeStatusText, failover wins over any volume state.
            if (DataSource.IsFailoverMode)
            {
                BackColor = FailoverBackColor;
                return;
            }

            switch (_volumeState)
            {
                case VolumeState.Types.EState.Ready:
                case VolumeState.Types.EState.Maintenance:
                    // A read-only volume in Ready or Maintenance gets the unready colour rather
                    // than the ready one.
                    BackColor = DataSource.ReadOnly ? UnreadyBackColor : ReadyBackColor;
                    break;
                case VolumeState.Types.EState.Unloaded:
                case VolumeState.Types.EState.Error:
                case VolumeState.Types.EState.FileError:
                    BackColor = ErrorBackColor;
                    break;
                default:
                    BackColor = UnreadyBackColor;
                    break;
            }
        }

        private void setDiskSpaceSliderVolumeStatus()
        {
            // The state is read once, so both switches act on the same value.
            var state = _volumeState;
            switch (state)
            {
                case VolumeState.Types.EState.Ready:
                case VolumeState.Types.EState.Maintenance:
                    VolumeSpaceSlider.ArchiveState = global::DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.VolumeSpaceSlider.EArchiveState.Ready;
                    break;
                case VolumeState.Types.EState.Error:
                case VolumeState.Types.EState.FileError:
                    VolumeSpaceSlider.ArchiveState = global::DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.VolumeSpaceSlider.EArchiveState.Error;
                    break;
                default:
                    VolumeSpaceSlider.ArchiveState = global::DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.VolumeSpaceSlider.EArchiveState.Unready;
                    break;
            }

            // The slider shows progress only while Opening, Loading or in Maintenance; in every
            // other state it is reset to 0 so stale progress is not drawn.
            switch (state)
            {
                case VolumeState.Types.EState.Opening:
                case VolumeState.Types.EState.Loading:
                case VolumeState.Types.EState.Maintenance:
                    VolumeSpaceSlider.FormatProgressPercent = (byte)MathHelper.Round(_stateProgress);
                    break;
                default:
                    VolumeSpaceSlider.FormatProgressPercent = 0;
                    break;
            }
        }

        protected override void OnRemoveVolumeRequested()
        {
            base.OnRemoveVolumeRequested();
            // The status text is refreshed only if the base call left the volume marked as
            // removing.
            if (DataSource.IsRemoving)
            {
                setVolumeStatusText();
            }
        }

        /// <summary>
        /// Size is locked when either the server or the user has made the volume read-only.
        /// </summary>
        private bool isVolumeSizeLocked() => DataSource.ServerReadOnly || DataSource.ReadOnly;

        protected override void UpdateVolumeSizeEnabled()
        {
            var readOnly = isVolumeSizeLocked();
            // The text box is enabled only when it is the control placed in the layout; the slider
            // additionally needs IsVolumeSizeEditorEnabled.
            if (DataSource.IsVolumeSizeEditable)
            {
                ArchiveSizeValueTextBox.Enabled = !readOnly;
            }
            VolumeSpaceSlider.Enabled = DataSource.IsVolumeSizeEditorEnabled && !readOnly;
        }

        private void readOnlyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The resulting ReadOnly property change comes back through
            // OnDataSourcePropertyChanged, which updates the size locking and the background.
            DataSource.ReadOnly = _readOnlyCheckBox.Checked;
        }

        /// <summary>
        /// Ticking with no key opens the key dialog; cancelling it unticks the box, which re-enters
        /// this handler in the else branch and sets the key to empty. Unticking always clears the
        /// key, and ticking while a key already exists changes nothing.
        /// </summary>
        private void shouldEncryptCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_shouldEncryptCheckBox.Checked)
            {
                if (string.IsNullOrEmpty(DataSource.EncryptionKey))
                {
                    using (ArchiveEncryptionKeyDialog dialog = new ArchiveEncryptionKeyDialog())
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            DataSource.EncryptionKey = dialog.Key;
                        }
                        else
                        {
                            _shouldEncryptCheckBox.Checked = false;
                        }
                    }
                }
            }
            else DataSource.EncryptionKey = string.Empty;
        }
    }
}
