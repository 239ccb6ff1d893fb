/*
 * Edits an unused archive volume bound to an IUnusedArchiveDomesticVolume data source, adding
 * format and encrypt check boxes to the layout the base editor exposes. SetBindings hooks the data
 * source's StoragePropertiesChanged event, and Dispose unhooks it. UpdateStateOfControl copies
 * size, file type, formatting and encryption state into the controls. User edits flow back through
 * handlers that write to the data source. OnDataSourcePropertyChanged detaches the format and
 * file-picker handlers while it refreshes controls, and turning encryption on with no stored key
 * opens a key dialog.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public sealed class UnusedArchiveDomesticVolumeEditor : BaseArchiveDomesticVolumeEditor<IUnusedArchiveDomesticVolume>
    {
        private readonly CheckBox _shouldFormatCheckBox = new CheckBox();
        private readonly CheckBox _shouldEncryptCheckBox = new CheckBox();

        /// <summary>
        /// Free-space legend image used while DataSource is null.
        /// </summary>
        public string VolumeSpaceLegendFreeUnselectedImage { get; set; }

        protected override string GetFreeSpaceLegendImage()
        {
            // With no data source the unselected image is returned; otherwise the regular
            // free-space image is used.
            return ReferenceEquals(DataSource, null) ? VolumeSpaceLegendFreeUnselectedImage : VolumeSpaceLegendFreeImage;
        }

        protected override string GetArchiveSpaceLegendImage()
        {
            // In this editor the archive-space legend uses the unready image regardless of state.
            return VolumeSpaceLegendUnreadyImage;
        }

        protected override void Initialize()
        {
            // Base setup runs first. The rest of this method only adds to and restyles the panels
            // and labels the base exposes.
            base.Initialize();
            
            _shouldFormatCheckBox.BackColor = Color.Transparent;
            _shouldFormatCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _shouldFormatCheckBox.Margin = new Padding(6, 3, 0, 3);
            _shouldFormatCheckBox.Name = "_shouldFormatCheckBox";
            _shouldFormatCheckBox.UseVisualStyleBackColor = true;
            _shouldFormatCheckBox.Text = StringResources.ArchiveVolumeEditor_ShouldFormat;
            _shouldFormatCheckBox.AutoSize = true;

            _shouldEncryptCheckBox.Visible = false;
            _shouldEncryptCheckBox.BackColor = Color.Transparent;
            _shouldEncryptCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _shouldEncryptCheckBox.Margin = new Padding(6, 3, 0, 3);
            _shouldEncryptCheckBox.Name = "_shouldEncryptCheckBox";
            _shouldEncryptCheckBox.UseVisualStyleBackColor = true;
            _shouldEncryptCheckBox.Text = StringResources.Global_Encrypt;
            _shouldEncryptCheckBox.AutoSize = true;
            // The encrypt handler is attached once, here, rather than in SubscribeToEvents like
            // the format handler. It therefore stays attached while OnDataSourcePropertyChanged
            // updates controls.
            _shouldEncryptCheckBox.CheckedChanged += shouldEncryptCheckBox_CheckedChanged;
            _shouldEncryptCheckBox.Visible = false;

            // Rows 3, 4 and 5 of the content table hold the encrypt box, the format box and the
            // validation summary. The content table itself goes into row 2 of the main table.
            SizesLayoutPanel.Controls.Add(ArchiveSizeErrorLabel, 1, 1);
            ContentLayoutPanel.Controls.Add(_shouldEncryptCheckBox, 0, 3);
            ContentLayoutPanel.Controls.Add(_shouldFormatCheckBox, 0, 4);
            ContentLayoutPanel.Controls.Add(ValidationSummaryPanel, 0, 5);
            MainLayoutPanel.Controls.Add(ContentLayoutPanel, 0, 2);

            WinFormControlAppearanceSetter.SetAppearance(ContentLayoutPanel);
            BackColor = UnreadyBackColor;
            VolumeSpaceSlider.FreeSpaceColor = DiskSpaceSliderFreeSpaceColor;
            var freeSpaceCaptionLabel = FreeSpaceTitleLabel;
            var usedSpaceCaptionLabel = UsedSpaceTitleLabel;
            // The chained assignment gives both value labels the OEM label colour, and the two
            // caption labels then take the same colour.
            var labelColor = FreeSpaceValueLabel.ForeColor = UsedSpaceValueLabel.ForeColor = OemUiTuning.LabelTextColor;
            usedSpaceCaptionLabel.ForeColor = labelColor;
            freeSpaceCaptionLabel.ForeColor = labelColor;
            _shouldFormatCheckBox.Visible = true;
        }

        /// <summary>
        /// The handler is removed from the data source here, when a data source has been
        /// assigned.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // DataSource stays null if bindings were never set, and in that case no handler was
            // attached.
            if (!ReferenceEquals(DataSource, null))
                DataSource.StoragePropertiesChanged -= dataSource_OnStoragePropertiesChanged;
            base.Dispose(disposing);
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            // Encrypt visibility is set from EncryptionAllowed now and recomputed whenever storage
            // properties change.
            DataSource.StoragePropertiesChanged += dataSource_OnStoragePropertiesChanged;
            SetEncryptCheckBoxVisibility();
        }

        private void SetEncryptCheckBoxVisibility()
        {
            _shouldEncryptCheckBox.Visible = DataSource.EncryptionAllowed();
        }

        protected override byte UsedSpaceToPercent()
        {
            // Used space as a byte percentage of total space, computed by CalculatePercentage.
            return CalculatePercentage(DataSource.UsedSpace, DataSource.TotalSpace);
        }

        protected override UInt64 GetAvailableSpaceForArchive()
        {
            // All free space on the volume counts as available for the archive.
            return DataSource.FreeSpace;
        }

        protected override void UpdateStateOfControl()
        {
            base.UpdateStateOfControl();

            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();
            
            // Raw files get an editable size box in cell (2, 1), and parameter files get a
            // read-only label showing CapacityBytes in gigabytes. Removing a control that is not
            // in the panel does nothing, so the swap works whichever control was there. Other file
            // types leave the current control in place.
            if (DataSource.FileType == ArchiveFileType.RawFile)
            {
                SizesLayoutPanel.Controls.Remove(ArchiveSizeValueLabel);
                SizesLayoutPanel.Controls.Add(ArchiveSizeValueTextBox, 2, 1);
                ArchiveSizeValueTextBox.Value = ArchiveSizeToGb();
            }
            else if (DataSource.FileType == ArchiveFileType.ParameterFile)
            {
                SizesLayoutPanel.Controls.Remove(ArchiveSizeValueTextBox);
                SizesLayoutPanel.Controls.Add(ArchiveSizeValueLabel, 2, 1);
                ArchiveSizeValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(DataSource.CapacityBytes);
            }

            _shouldFormatCheckBox.Checked = DataSource.ShouldBeFormatted;
            _shouldFormatCheckBox.Enabled = DataSource.CanChangeFormatting;
            // The box reads as checked whenever a non-empty key is stored.
            _shouldEncryptCheckBox.Checked = !string.IsNullOrEmpty(DataSource.EncryptionKey);
            _shouldEncryptCheckBox.Enabled = DataSource.CanChangeEncryption;
        }

        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            FilePicker.ValueChanged += filePicker_ValueChanged;
            _shouldFormatCheckBox.CheckedChanged += shouldFormatCheckBox_CheckedChanged;
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();

            FilePicker.ValueChanged -= filePicker_ValueChanged;
            _shouldFormatCheckBox.CheckedChanged -= shouldFormatCheckBox_CheckedChanged;
        }

        protected override void OnDataSourcePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The format and picker handlers are detached while controls are refreshed, so values
            // coming from the data source are not written back to it. The encrypt handler stays
            // attached.
            UnsubscribeFromEvents();

            // Size and disk-space changes refresh only the size controls.
            if (e.PropertyName.In((string) PropertyName.VolumeSize, "DiskSpaceInfo"))
            {
                UpdateArchiveSizeControls();
            }
            else if (e.PropertyName == PropertyName.Name)
            {
                VolumeNameLabel.Text = GetVolumeName();
            }
            else if (e.PropertyName == PropertyName.Format)
            {
                updateStateOfControlWhenFormatOptionsChanged();
            }
            else if (e.PropertyName == PropertyName.AesKeyHex)
            {
                // If this changes the box, the encrypt handler runs. Becoming checked with a key
                // present does nothing, while becoming unchecked sets EncryptionKey to
                // string.Empty.
                _shouldEncryptCheckBox.Checked = !string.IsNullOrEmpty(DataSource.EncryptionKey);
            }
            else if (e.PropertyName == "ValidationSummary")
            {
                UpdateErrorStatus();
            }
            else
            {
                // Any property not listed above triggers a full control refresh followed by a size
                // refresh.
                UpdateStateOfControl();
                UpdateArchiveSizeControls();
            }

            SubscribeToEvents();
        }

        protected override void OnDataSourceUpdated()
        {
            // Size controls are refreshed before the base update runs.
            UpdateArchiveSizeControls();

            base.OnDataSourceUpdated();
        }

        private void updateStateOfControlWhenFormatOptionsChanged()
        {
            _shouldFormatCheckBox.Checked = DataSource.ShouldBeFormatted;
            _shouldFormatCheckBox.Enabled = DataSource.CanChangeFormatting;
            // The size text box and the slider are enabled or disabled together from
            // IsVolumeSizeEditorEnabled.
            ArchiveSizeValueTextBox.Enabled = VolumeSpaceSlider.Enabled = DataSource.IsVolumeSizeEditorEnabled;
        }

        #region Event handlers

        private void shouldFormatCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.ShouldBeFormatted = _shouldFormatCheckBox.Checked;
        }

        private void filePicker_ValueChanged(object sender, EventArgs e)
        {
            DataSource.File = FilePicker.Value;
        }

        private void shouldEncryptCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checking with no stored key opens the key dialog. OK stores the entered key; any
            // other result unchecks the box, which re-enters this handler through the else branch
            // and writes string.Empty. Checking when a key already exists changes nothing, and
            // unchecking clears the key.
            if (_shouldEncryptCheckBox.Checked)
            {
                if (string.IsNullOrEmpty(DataSource.EncryptionKey))
                {
                    using (var ArchiveEncryptionKeyDialog = new ArchiveEncryptionKeyDialog())
                    {
                        if (ArchiveEncryptionKeyDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            DataSource.EncryptionKey = ArchiveEncryptionKeyDialog.Key;
                            return;
                        }

                        _shouldEncryptCheckBox.Checked = false;
                    }
                }
            }
            else
            {
                DataSource.EncryptionKey = string.Empty;
            }
        }

        private void dataSource_OnStoragePropertiesChanged(object sender, EventArgs e)
        {
            // Recomputes the encrypt box's visibility, routed through
            // CallHelper.SyncMarshalToUiIfRequired rather than called directly.
            CallHelper.SyncMarshalToUiIfRequired(SetEncryptCheckBoxVisibility);
        }

        #endregion
    }
}
