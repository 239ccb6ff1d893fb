/*
 * Edits one candidate archive volume. A "use for archive" check box selects the volume, a slider
 * or numeric box sets the archive size, a format check box sets formatting, and a validation panel
 * lists errors. Control events write into DataSource. DataSource property changes come back
 * through OnDataSourcePropertyChanged, which detaches every handler and wraps the refresh in
 * BeginInit/EndInit so redrawing the controls does not write again. The view takes one of two
 * forms, unselected or selected, and in the selected form a File volume shows an editable size
 * while a Drive volume shows a read-only size label. Validation results are spread over the
 * summary panel, the file picker and the size error label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public sealed class ArchiveVolumeEditor : BaseArchiveVolumeEditor<IUnusedArchiveVolume>
    {
        /// <summary>
        /// Re-entry guard for setArchiveSizePropertyValue: while ArchiveSizeInBytes is being
        /// assigned, a nested size change from the slider or the box is ignored.
        /// </summary>
        bool _isUpdatingArchiveSizeProperty;

        /// <summary>
        /// User want to set size from text box.
        /// </summary>
        readonly NumericUpDown _archiveSizeValueTextBox;

        /// <summary>
        /// Should format option
        /// </summary>
        readonly CheckBox _shouldFormatCheckBox;

        /// <summary>
        /// Panel with list of errors for volume.
        /// </summary>
        readonly ValidationSummaryPanel _validationSummaryPanel;

        /// <summary>
        /// ToolTip for display error for <see cref="_archiveSizeValueTextBox"/>.
        /// </summary>
        readonly ToolTip _errorToolTip = new ToolTip();

        public ArchiveVolumeEditor()
        {
            _archiveSizeValueTextBox = new NumericUpDown();
            _shouldFormatCheckBox = new CheckBox();
            _validationSummaryPanel = new ValidationSummaryPanel { AutoSize = true };
        }

        public Color UnselectedBackColor { get; set; }

        public Color DiskSpaceSliderUnselectedVolumeFreeSpaceColor { get; set; }

        public string VolumeSpaceLegendFreeUnselectedImage { get; set; }

        /// <summary>
        /// Hint: <see cref="UserControl"/>.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            _validationSummaryPanel.SuspendLayout();
        }

        /// <summary>
        /// Hint: <see cref="UserControl"/>.
        /// </summary>
        public override void EndInit()
        {
            _validationSummaryPanel.ResumeLayout();
            base.EndInit();
        }

        protected override string GetFreeSpaceLegendImage()
        {
            // With no DataSource, or a volume that is not selected, the legend shows the
            // unselected free-space image.
            if (DataSource == null || DataSource.IsSelected == false)
            {
                return VolumeSpaceLegendFreeUnselectedImage;
            }

            return VolumeSpaceLegendFreeImage;
        }

        protected override string GetArchiveSpaceLegendImage()
        {
            return VolumeSpaceLegendUnreadyImage;
        }

        protected override void Initialize()
        {
            base.Initialize();

            //
            // _archiveSizeValueTextBox
            //
            _archiveSizeValueTextBox.BeginInit();
            _archiveSizeValueTextBox.Margin = new Padding(3, 1, 3, 0);
            _archiveSizeValueTextBox.Name = "_archiveSizeValueTextBox";
            _archiveSizeValueTextBox.Dock = DockStyle.Top;
            _archiveSizeValueTextBox.KeyPress += archiveSizeValueTextBox_KeyPress;
            _archiveSizeValueTextBox.DecimalPlaces = 2;
            _archiveSizeValueTextBox.Font = BoldLabelFont;
            // Sizes are entered in gigabytes with two decimals, from 0 up to int.MaxValue.
            _archiveSizeValueTextBox.Maximum = int.MaxValue;
            _archiveSizeValueTextBox.EndInit();

            //
            // _shouldFormatCheckBox
            //
            _shouldFormatCheckBox.BackColor = Color.Transparent;
            _shouldFormatCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _shouldFormatCheckBox.Margin = new Padding(6, 3, 0, 3);
            _shouldFormatCheckBox.Name = "_shouldFormatCheckBox";
            _shouldFormatCheckBox.UseVisualStyleBackColor = true;
            _shouldFormatCheckBox.Text = StringResources.ArchiveVolumeEditor_ShouldFormat;
            _shouldFormatCheckBox.AutoSize = true;

            //
            // _validationSummaryPanel
            //
            _validationSummaryPanel.Size = Size.Empty;
            _validationSummaryPanel.Margin = Padding.Empty;
            _validationSummaryPanel.Padding = Padding.Empty;
            _validationSummaryPanel.Dock = DockStyle.Top;
            _validationSummaryPanel.Visible = false;

            //
            // SizesLayoutPanel
            //
            SizesLayoutPanel.Controls.Add(ArchiveSizeErrorLabel, 1, 1);

            //
            // MainLayoutPanel
            //
            MainLayoutPanel.Controls.Add(_shouldFormatCheckBox, 0, 5);
            MainLayoutPanel.Controls.Add(_validationSummaryPanel, 0, 6);
        }

        protected override void UpdateStateOfControl()
        {
            base.UpdateStateOfControl();

            // The view chosen here decides which size control is in the layout, so the error
            // status is refreshed after it.
            if (DataSource.IsSelected == false)
            {
                setViewForUnselectedVolume();
            }
            else
            {
                setViewForSelectedVolume();
            }

            updateErrorStatus();
        }

        protected override void OnSkinApplied()
        {
            // The font is applied to the edit box inside the NumericUpDown, so the typed value
            // also appears in bold.
            _archiveSizeValueTextBox.Controls.OfType<System.Windows.Forms.TextBox>().First().Font = BoldLabelFont;
            base.OnSkinApplied();
        }

        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();

            VolumeSpaceSlider.ValueChanged += volumeSpaceSlider_ValueChanged;
            FilePicker.ValueChanged += filePicker_ValueChanged;
            _archiveSizeValueTextBox.ValueChanged += archiveSizeValueTextBox_ValueChanged;
            _archiveSizeValueTextBox.LostFocus += archiveSizeValueTextBox_LostFocus;
            UseForArchiveCheckBox.CheckedChanged += useForArchiveCheckBox_CheckedChanged;
            _shouldFormatCheckBox.CheckedChanged += shouldFormatCheckBox_CheckedChanged;
        }

        void archiveSizeValueTextBox_LostFocus(object sender, EventArgs e)
        {
            // If the user clears the box and leaves it, the last accepted Value is written back,
            // so the box is never left blank.
            if (_archiveSizeValueTextBox.Text == string.Empty)
                _archiveSizeValueTextBox.Text = _archiveSizeValueTextBox.Value.ToString();
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();

            VolumeSpaceSlider.ValueChanged -= volumeSpaceSlider_ValueChanged;
            FilePicker.ValueChanged -= filePicker_ValueChanged;
            _archiveSizeValueTextBox.ValueChanged -= archiveSizeValueTextBox_ValueChanged;
            _archiveSizeValueTextBox.LostFocus -= archiveSizeValueTextBox_LostFocus;
            UseForArchiveCheckBox.CheckedChanged -= useForArchiveCheckBox_CheckedChanged;
            _shouldFormatCheckBox.CheckedChanged -= shouldFormatCheckBox_CheckedChanged;
        }

        /// <summary>
        /// Handlers are detached first so the control updates below are not taken as user edits.
        /// "Size" refreshes only the size figures and "Format" only the format options; any other
        /// property triggers a full state refresh followed by the size figures.
        /// </summary>
        protected override void OnDataSourcePropertyChanged(PropertyChangedEventArgs e)
        {
            UnsubscribeFromEvents();

            BeginInit();
            if (e.PropertyName == "Size")
            {
                updateArchiveSizeControls();
            }
            else if (e.PropertyName == "Format")
            {
                updateStateOfControlWhenFormatOptionsChanged();
            }
            else
            {
                UpdateStateOfControl();
                updateArchiveSizeControls();
            }
            EndInit();

            SubscribeToEvents();
        }

        /// <summary>
        /// Each ValidationSummary entry pairs a field key (First) with a message (Second). Every
        /// message goes to the summary panel. Only "Volume" and "Size" messages also go to the
        /// field beside them, and if a key appears twice the later message wins. With no entries,
        /// both field errors get null and the panel gets an empty list.
        /// </summary>
        void updateErrorStatus()
        {
            string volumeError = null;
            string sizeError = null;
            var summaryMessages = new List<ValidationSummaryMessage>();
            foreach (var validationError in DataSource.ValidationSummary)
            {
                summaryMessages.Add(new ValidationSummaryMessage
                    {
                        Message = validationError.Second,
                        MessageType = ValidationSummaryPanelMessageType.Error
                    });

                if (validationError.First == "Volume")
                {
                    volumeError = validationError.Second;
                }
                else if (validationError.First == "Size")
                {
                    sizeError = validationError.Second;
                }
            }

            _validationSummaryPanel.SetMessages(summaryMessages);
            
            FilePicker.SetError(volumeError);

            setVolumeSizeError(sizeError);
        }

        void setVolumeSizeError(string sizeError)
        {
            // The error label is shown only for a non-empty message; the same text becomes the
            // tooltip on both the label and the numeric box.
            ArchiveSizeErrorLabel.Visible = !string.IsNullOrEmpty(sizeError);
            _errorToolTip.SetToolTip(ArchiveSizeErrorLabel, sizeError);
            _errorToolTip.SetToolTip(_archiveSizeValueTextBox, sizeError);
        }

        void updateArchiveSizeControls()
        {
            // A File volume shows its size in the editable box and a Drive volume in the label;
            // for None neither is updated, but the space figures and slider still are.
            if (DataSource.FileType == ArchiveFileType.File)
            {
                _archiveSizeValueTextBox.Value = ArchiveSizeToGb(); 
            }
            else if (DataSource.FileType == ArchiveFileType.Drive)
            {
                ArchiveSizeValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes((ulong)DataSource.ArchiveSizeInBytes);
            }
            UsedSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes((ulong)DataSource.UsedSpace);
            FreeSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes((ulong)DataSource.FreeSpace);
            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();
            VolumeSpaceSlider.UsedSpacePercent = UsedSpaceToPercent();

            updateErrorStatus();
        }

        void updateStateOfControlWhenFormatOptionsChanged()
        {
            _shouldFormatCheckBox.Checked = DataSource.ShouldBeFormatted;

            _shouldFormatCheckBox.Enabled = DataSource.CanChangeFormatting;

            _archiveSizeValueTextBox.Enabled = VolumeSpaceSlider.Enabled = DataSource.IsFileSizeChangeEnabled;

            updateErrorStatus();
        }

        void setViewForUnselectedVolume()
        {
            UseForArchiveCheckBox.Checked = false;
            // The check box stays usable only if the volume offers a file or a partition to
            // select.
            UseForArchiveCheckBox.Enabled = DataSource.CanSelectFile || DataSource.CanSelectPartition;
            BackColor = WinFormControlAppearanceSetter.Style.DefaultBackColor;
            VolumeSpaceSlider.FreeSpaceColor = DiskSpaceSliderUnselectedVolumeFreeSpaceColor;
            VolumeSpaceSlider.Enabled = false;
            VolumeSpaceSlider.ArchiveSpacePercent = 0;

            ArchiveSizeTitleLabel.Visible = false;
            // Both size controls are removed from the table, not just hidden;
            // setViewForSelectedVolume adds the right one back at column 2, row 1.
            SizesLayoutPanel.Controls.Remove(ArchiveSizeValueLabel);
            SizesLayoutPanel.Controls.Remove(_archiveSizeValueTextBox);

            FreeSpaceTitleLabel.ForeColor = BorderColor;
            UsedSpaceTitleLabel.ForeColor = BorderColor;
            FreeSpaceValueLabel.ForeColor = BorderColor;
            UsedSpaceValueLabel.ForeColor = BorderColor;

            _shouldFormatCheckBox.Visible = false;
        }

        void setViewForSelectedVolume()
        {
            UseForArchiveCheckBox.Checked = true;
            BackColor = UnreadyBackColor;
            VolumeSpaceSlider.FreeSpaceColor = DiskSpaceSliderFreeSpaceColor;
            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();

            // The box and the slider are enabled together, both from IsFileSizeChangeEnabled.
            _archiveSizeValueTextBox.Enabled = VolumeSpaceSlider.Enabled = DataSource.IsFileSizeChangeEnabled;

            ArchiveSizeTitleLabel.Visible = true;
            if (DataSource.FileType == ArchiveFileType.File)
            {
                SizesLayoutPanel.Controls.Remove(ArchiveSizeValueLabel);
                SizesLayoutPanel.Controls.Add(_archiveSizeValueTextBox, 2, 1);
                _archiveSizeValueTextBox.Value = ArchiveSizeToGb();
            }
            else if (DataSource.FileType == ArchiveFileType.Drive)
            {
                SizesLayoutPanel.Controls.Remove(_archiveSizeValueTextBox);
                SizesLayoutPanel.Controls.Add(ArchiveSizeValueLabel, 2, 1);
                ArchiveSizeValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes((ulong)DataSource.ArchiveSizeInBytes);
            }

            FreeSpaceTitleLabel.ForeColor = Color.Black;
            UsedSpaceTitleLabel.ForeColor = Color.Black;
            FreeSpaceValueLabel.ForeColor = Color.Black;
            UsedSpaceValueLabel.ForeColor = Color.Black;

            _shouldFormatCheckBox.Visible = true;
            _shouldFormatCheckBox.Checked = DataSource.ShouldBeFormatted;
            _shouldFormatCheckBox.Enabled = DataSource.CanChangeFormatting;
        }

        void useForArchiveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (UseForArchiveCheckBox.Checked)
            {
                // Checking the box prefers the whole partition (Drive) when it can be chosen and
                // falls back to a File; unchecking sets None.
                DataSource.FileType = DataSource.CanSelectPartition ? ArchiveFileType.Drive : ArchiveFileType.File;
            }
            else
            {
                DataSource.FileType = ArchiveFileType.None;
            }
        }

        void shouldFormatCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.ShouldBeFormatted = _shouldFormatCheckBox.Checked;
        }

        /// <summary>
        /// Both size sources go through this method; the getter is called only when the guard is
        /// down, and the finally block clears the guard even if the assignment throws.
        /// </summary>
        void setArchiveSizePropertyValue(Func<long> getArchiveSize)
        {
            if (_isUpdatingArchiveSizeProperty)
                return;

            try
            {
                _isUpdatingArchiveSizeProperty = true;
                DataSource.ArchiveSizeInBytes = getArchiveSize();
            }
            finally
            {
                _isUpdatingArchiveSizeProperty = false;
            }
        }

        long fromTextBoxArchiveSizeGetter()
        {
            // The decimal gigabytes are converted through double and then cast to long, which
            // drops any fraction of a byte.
            long size = (long)UnitsConverter.ConvertGigabytesToBytes(Convert.ToDouble(_archiveSizeValueTextBox.Value));

            return size;
        }

        long fromDiskSpaceSliderArchiveSizeGetter()
        {
            // The slider's percentage is taken of the free space, not of the whole volume: 25
            // percent with 200 GB free gives 50 GB in bytes.
            return (long)((VolumeSpaceSlider.ArchiveSpacePercent / 100.0) * DataSource.FreeSpace);
        }

        void volumeSpaceSlider_ValueChanged(object sender, EventArgs e)
        {
            setArchiveSizePropertyValue(fromDiskSpaceSliderArchiveSizeGetter);
        }

        void archiveSizeValueTextBox_ValueChanged(object sender, EventArgs e)
        {
            setArchiveSizePropertyValue(fromTextBoxArchiveSizeGetter);
        }

        void filePicker_ValueChanged(object sender, EventArgs e)
        {
            // The picker gives the picked file's path; the volume's file of that name is taken from its folder.
            DataSource.File = DataSource.File.GetParent().GetFileBy(FilePicker.Value?.Name);
        }

        void archiveSizeValueTextBox_KeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            // A key matching the current culture's negative sign is marked handled, so it never
            // reaches the box and sizes cannot go negative.
            if (getNegativeSign().Contains(keyPressEventArgs.KeyChar.ToString()))
                keyPressEventArgs.Handled = true;
            // Enter (character 13) on an empty box restores the last accepted Value, the same as
            // losing focus.
            if (_archiveSizeValueTextBox.Text == string.Empty && keyPressEventArgs.KeyChar == (char)13)
                _archiveSizeValueTextBox.Text = _archiveSizeValueTextBox.Value.ToString();
        }

        static string getNegativeSign()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
        }
    }
}
