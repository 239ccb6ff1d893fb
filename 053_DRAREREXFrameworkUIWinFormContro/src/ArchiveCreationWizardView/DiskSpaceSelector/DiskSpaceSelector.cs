/*
 * Lets the user choose how much of one disk an archive may take, and writes that choice back into
 * the IDiskInformation passed to the constructor. The constructor fills the designer controls from
 * that object and then subscribes to the slider, the two percent spinners and the absolute-size
 * editor. Each of these handlers calls processSelectedSpaceChange or
 * processSelectedFreeSpaceChange, which keep all four controls in step and store the resulting
 * byte size in ArchiveSizeInBytes. A shared flag stops the nested ValueChanged events these
 * updates raise from running the sync again, and the absolute editor's handler also detaches every
 * handler while it works. The checkbox handlers write the selection flags and call
 * updateStateOfControl, and ValueChanged is raised after each handled change.
 */
using System;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.NumericControl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSelector
{
	public partial class DiskSpaceSelector : UserControl
	{
		/// <summary>
		/// Two-decimal format used for the gigabyte figures shown in the total, used and free
		/// labels.
		/// </summary>
		private const string DISC_SPACE_FORMAT = "0.00";

		/// <summary>
		/// Shared with the caller and written back to: SelectedForArchiveCreation,
		/// IsUseExistingVolume and ArchiveSizeInBytes are all set from this control.
		/// </summary>
		private readonly IDiskInformation _diskInformation;

		/// <summary>
		/// Free space as a whole percent of total space, truncated. It is recomputed when the
		/// existing-volume checkbox toggles.
		/// </summary>
		private byte _percentOfFreeSpace;
		private readonly decimal _minAbsoluteArchiveSizeinGb;
		/// <summary>
		/// Rebuilt whenever _percentOfFreeSpace changes, so Validate always works against the
		/// current free percentage.
		/// </summary>
		private DiskSpaceSelectionConstraints _diskSpaceSelectionConstraints;
		/// <summary>
		/// Re-entrancy guard. Setting the slider or spinner values inside the sync raises their
		/// ValueChanged events, and this flag makes those nested calls return at once.
		/// </summary>
		private bool _isProcessingSelectedSpaceChange;

		public byte PercentOfArchiveSpace
		{
			get { return _diskSpaceSlider.SelectedSpaceInPercent; }
		}

		public IDiskInformation DiskInformation
		{
			get { return _diskInformation; }
		}

		/// <summary>
		/// Order matters here. Controls must exist before they are touched. The use-for-archive
		/// Checked value is set before its handler is attached, so it does not fire. The value
		/// editors are subscribed only at the end, so the initial values do not trigger the sync.
		/// </summary>
		public DiskSpaceSelector(IDiskInformation diskInformation)
		{
            _diskInformation = Guard.ArgumentNotNull(diskInformation, "diskInformation");
			
			InitializeComponent();
			_minAbsoluteArchiveSizeinGb = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes(UnitsConverter.OneGByte));
			_percentOfFreeSpace = getPercentOfFreeSpace();
			_useForArchiveCheckBox.Checked = DiskInformation.SelectedForArchiveCreation;
			_useForArchiveCheckBox.CheckedChanged += useForArchiveCheckBox_CheckedChanged;
			_diskSpaceSlider.SetFreeSpaceOfDiskInPercent(_percentOfFreeSpace);

			_diskSpaceSelectionConstraints = new DiskSpaceSelectionConstraints(DiskInformation.IsDiskFormattingForbidden, _percentOfFreeSpace);

			setLocalization(DiskInformation.Name);
			// Must follow setLocalization: for a raw disk it overwrites the existing-volume label
			// text that setLocalization just set.
			initializeArchiveSpace();

			updatePercentFreeSpaceSelector();

			decimal availableDiskSpaceInGb = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.FreeSpace));
			// With less than one gigabyte free, the editors are never subscribed, so user edits do
			// nothing. updateStateOfControl then disables the control.
			if (availableDiskSpaceInGb < _minAbsoluteArchiveSizeinGb)
			{
				excludeExistingVolumeFromArchive();
			}
			else
			{
				// The absolute editor accepts values from one gigabyte up to the disk's free space
				// in gigabytes.
				_numericControlAbsoluteArchSize.LegitimateValues = new NumericLegitimateValues(_minAbsoluteArchiveSizeinGb, availableDiskSpaceInGb);
				subscribeToEvents();
			}

			updateStateOfControl();
		}

		public event EventHandler ValueChanged;

		private void initializeArchiveSpace()
		{
			// A raw disk is taken whole. The selection is 100 percent, and the free label shows
			// total space rather than free space.
			if (DiskInformation.IsRawDisk)
			{
				_diskSpaceSlider.SelectedSpaceInPercent = 100;
				_editorsSplitContainer.Panel1Collapsed = false;
				_useExistingVolumeCheckBox.Checked = false;

				_totalSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.TotalSpace).ToString(DISC_SPACE_FORMAT);
				_usedSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.UsedSpace).ToString(DISC_SPACE_FORMAT);
				_freeSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.TotalSpace).ToString(DISC_SPACE_FORMAT);

				_spaceSelectorUpDown.Value = 100;
				_freeSpaceSelectorUpDown.Value = 100;
				_numericControlAbsoluteArchSize.NumericValue = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.TotalSpace));

				_useExistingArchiveLabel.Text = StringResources.AttentionFormattingArchiveVolumes_FormatText;
				_useExistingVolumeCheckBox.Text = string.Format(StringResources.FloatGigabytePostfix, UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.TotalSpace));
				// Attached after Checked was set to false, so this initial assignment does not
				// raise the handler.
				_useExistingVolumeCheckBox.CheckedChanged += useExistingVolumeCheckBox_CheckedChanged;
			}
			else
			{
				// Example: 50 GB requested on a 200 GB disk gives 25 percent.
				_diskSpaceSlider.SelectedSpaceInPercent = calculatePercentage(DiskInformation.ArchiveSizeInBytes, DiskInformation.TotalSpace);
				_spaceSelectorUpDown.Value = _diskSpaceSlider.SelectedSpaceInPercent;
				if (DiskInformation.ArchiveVolumeExists)
				{
					_useExistingVolumeCheckBox.Checked = true;
					_numericControlAbsoluteArchSize.NumericValue = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.ArchiveVolumeSize));
					_useExistingVolumeCheckBox.Text = string.Format(StringResources.FloatGigabytePostfix, UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.ArchiveVolumeSize));
					_useExistingVolumeCheckBox.CheckedChanged += useExistingVolumeCheckBox_CheckedChanged;
				}
				else
				{
					// With no existing volume, the existing-volume panel is hidden and its handler
					// is never attached.
					_editorsSplitContainer.Panel1Collapsed = true;
					_useExistingVolumeCheckBox.Checked = false;
				}
			
				_totalSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.TotalSpace).ToString(DISC_SPACE_FORMAT);
				_usedSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)(DiskInformation.TotalSpace - DiskInformation.FreeSpace)).ToString(DISC_SPACE_FORMAT);
				_freeSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.FreeSpace).ToString(DISC_SPACE_FORMAT);
			}
		}
		
		private void setLocalization(string diskName)
		{
			_diskNameLabelTitle.Text = StringResources.ArchiveCreationWizardView_DiskHeaderLabel_Text;
			_diskNameLabel.Text = diskName;
			_useForArchiveLabel.Text = StringResources.DiskSpaceSelector_UseForArchiveCheckBox;
			_totalSpaceLabelTitle.Text = StringResources.DiskSpaceSelector_TotalSpaceTitle;
			_usedSpaceLabelTitle.Text = StringResources.DiskSpaceSelector_UsedSpaceTitle;
			_freeSpaceLabelTitle.Text = StringResources.DiskSpaceSelector_FreeSpaceTitle;
			_percentOfDiskSpaceLabel.Text = StringResources.DiskSpaceSelector_PercentOfDiskSpaceLabel;
			_percentOfFreeSpaceLabel.Text = StringResources.DiskSpaceSelector_PercentOfFreeSpaceLabel;
			_absoluteArchSizeLabel.Text = StringResources.DiskSpaceSelector_AbsoluteArchiveSize;
			_useExistingArchiveLabel.Text = StringResources.DiskSpaceSelector_UseExistingVolume;

			// At construction time this runs before initializeArchiveSpace, so it sees the
			// slider's designer value of 0.
			updatePercentFreeSpaceSelector();
		}

		private void updateStateOfControl()
		{
			const long minAvailableArchiveSize = UnitsConverter.OneGByte;
			// The threshold is one gigabyte of free space, the same value used as the editor
			// minimum.
			bool isMinimalAvailableArchiveSizeViolated = DiskInformation.FreeSpace < minAvailableArchiveSize;
			_layoutPanelError.Visible = isMinimalAvailableArchiveSizeViolated;
		    _errorInformation.Text = StringResources.ArchiveSizeValidator_ArchiveSizeMustBeGreaterThan;
			if (isMinimalAvailableArchiveSizeViolated)
			{
				// Disables every direct child of this control except _errorInformation.
				foreach (Control control in Controls.OfType<Control>().Where(control => control != _errorInformation))
				{
					control.Enabled = false;
				}
				// If the box was checked and its handler is attached, unchecking it re-enters this
				// method through useForArchiveCheckBox_CheckedChanged. On that pass the box is
				// already unchecked, so no further event follows.
				_useForArchiveCheckBox.Checked = false;
				_diskInformation.SelectedForArchiveCreation = false;
				return;
			}

			if (!_useForArchiveCheckBox.Checked)
			{
				_layoutPanelAction.Enabled = false;
				return;
			}

			_layoutPanelAction.Enabled = true;

			// The slider and the numeric editors are only editable on a non-raw disk when the
			// existing volume is not reused. Otherwise the size is fixed.
			bool mayControlsBeUsable = !DiskInformation.IsRawDisk && !_useExistingVolumeCheckBox.Checked;
			_diskSpaceSlider.Enabled = mayControlsBeUsable;
			_layoutPanelEditor.Enabled = mayControlsBeUsable;		
		}

		private void useForArchiveCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			DiskInformation.SelectedForArchiveCreation = _useForArchiveCheckBox.Checked;
		    _useExistingVolumeCheckBox.Enabled = _useForArchiveCheckBox.Checked;
			updateStateOfControl();
			onValueChanged();
		}

		private void useExistingVolumeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The flag is written first, and FreeSpace is read afterwards, so the recomputed
			// percentages use whatever FreeSpace reports after the change.
			DiskInformation.IsUseExistingVolume = _useExistingVolumeCheckBox.Checked;
			if (DiskInformation.IsRawDisk)
			{
				return;
			}
			_percentOfFreeSpace = getPercentOfFreeSpace();
			_diskSpaceSlider.SetFreeSpaceOfDiskInPercent(_percentOfFreeSpace);

			_diskSpaceSelectionConstraints = new DiskSpaceSelectionConstraints(DiskInformation.IsDiskFormattingForbidden, _percentOfFreeSpace);

			_usedSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)(DiskInformation.TotalSpace - DiskInformation.FreeSpace)).ToString(DISC_SPACE_FORMAT);
			_freeSpaceLabel.Text = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.FreeSpace).ToString(DISC_SPACE_FORMAT);

			_numericControlAbsoluteArchSize.LegitimateValues = new NumericLegitimateValues(_minAbsoluteArchiveSizeinGb,
				Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.FreeSpace)));

			if (_useExistingVolumeCheckBox.Checked)
			{
				_numericControlAbsoluteArchSize.NumericValue = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.ArchiveVolumeSize));
			}
			else
			{
				// When the existing volume is no longer reused, the absolute size falls back to
				// one gigabyte.
				_numericControlAbsoluteArchSize.NumericValue = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes(UnitsConverter.OneGByte));
			}
			updateStateOfControl();
			onValueChanged();
		}

		private void spaceSelectorUpDown_ValueChanged(object sender, EventArgs e)
		{
			// The spinner's decimal value is truncated to a byte percent.
			processSelectedSpaceChange((byte)_spaceSelectorUpDown.Value);
			onValueChanged();
		}

		private void diskSpaceSlider_ValueChanged(object sender, EventArgs e)
		{
			processSelectedSpaceChange(_diskSpaceSlider.SelectedSpaceInPercent);
			// Absolute size is recomputed only when the change comes from the slider.
			setAbsoluteSize(_diskSpaceSlider.SelectedSpaceInPercent);
			onValueChanged();
		}

		private void freeSpaceSelectorUpDown_ValueChanged(object sender, EventArgs e)
		{
			processSelectedFreeSpaceChange((byte)_freeSpaceSelectorUpDown.Value);
			onValueChanged();
		}

		private void numericControlAbsoluteArchSize_NumericValueChanged(object sender, DataEventArgs<decimal?> e)
		{
			// All handlers are detached so that writing NumericValue below cannot start another
			// round. The finally block reattaches them even on failure.
			unsubscribeFromEvents();

			try
			{
				byte spaceSize;
				// Example: 50 GB typed on a 200 GB disk gives 25 percent. An empty entry falls
				// back to one gigabyte and resets the editor to the minimum.
				if (e.Data != null)
				{
					// ReSharper disable PossibleInvalidOperationException
					spaceSize = calculatePercentage(
						(long)UnitsConverter.ConvertGigabytesToBytes(Convert.ToDouble(e.Data.Value)), DiskInformation.TotalSpace);
					// ReSharper restore PossibleInvalidOperationException
				}
				else
				{
					spaceSize = calculatePercentage(UnitsConverter.OneGByte, DiskInformation.TotalSpace);
					_numericControlAbsoluteArchSize.NumericValue = _minAbsoluteArchiveSizeinGb;
				}

				processSelectedSpaceChange(spaceSize);
			}
			catch (DivideByZeroException divideByZeroException)
			{
				Guard.LogAndFail(divideByZeroException.Message, DiskInformation.TotalSpace);
				// On that exception the failure is logged through Guard and the selection falls
				// back to 0 percent.
				processSelectedSpaceChange(0);
			}
			finally
			{
				subscribeToEvents();
			}

			onValueChanged();
		}

		private void processSelectedSpaceChange(byte value)
		{
			if (_isProcessingSelectedSpaceChange)
			{
				return;
			}

			try
			{
				_isProcessingSelectedSpaceChange = true;
				// The requested percent passes through the constraints first. The slider, the
				// disk-percent spinner, the free-percent spinner and the stored byte size are then
				// all derived from that result.
				byte newPercentOfArchiveSpace = _diskSpaceSelectionConstraints.Validate(value);
				_diskSpaceSlider.SelectedSpaceInPercent = newPercentOfArchiveSpace;
				_spaceSelectorUpDown.Value = newPercentOfArchiveSpace;
				updatePercentFreeSpaceSelector();
				updateArchiveSize();
			}
			finally
			{
				_isProcessingSelectedSpaceChange = false;
			}
		}

		private void processSelectedFreeSpaceChange(byte value)
		{
			if (_isProcessingSelectedSpaceChange)
			{
				return;
			}

			try
			{
				_isProcessingSelectedSpaceChange = true;
				// The direction is reversed from processSelectedSpaceChange: the disk percent is
				// derived from the free-space spinner, and the slider follows the disk-percent
				// spinner. The value argument is not read.
				updatePercentSpaceSelector();
				_diskSpaceSlider.SelectedSpaceInPercent = Convert.ToByte(_spaceSelectorUpDown.Value);
				updateArchiveSize();
			}
			finally
			{
				_isProcessingSelectedSpaceChange = false;
			}
		}

		private static void spaceSelectorUpDown_KeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
		{
			// Suppresses any key whose character appears in the current culture's negative sign,
			// so a minus cannot be typed into the percent spinner.
			if (getNegativeSign().Contains(keyPressEventArgs.KeyChar.ToString()))
			{
				keyPressEventArgs.Handled = true;
			}
		}

		private static string getNegativeSign()
		{
			return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
		}

		private byte getPercentOfFreeSpace()
		{
			return calculatePercentage(DiskInformation.FreeSpace, DiskInformation.TotalSpace);
		}

		private void updateArchiveSize()
		{
			// Converts the absolute editor's gigabyte value to bytes. correctArchiveSize then
			// bounds it before it is stored.
			long archiveSize = (long)UnitsConverter.ConvertGigabytesToBytes((double)(decimal)_numericControlAbsoluteArchSize.NumericValue);
			DiskInformation.ArchiveSizeInBytes = correctArchiveSize(archiveSize);
		}

		/// <summary>
		/// Example with a 200 GB total and 80 GB free: 250 GB returns 200 GB, 50 GB is kept, and
		/// 120 GB returns 80 GB.
		/// </summary>
		private long correctArchiveSize(long archiveSize)
		{
			if (archiveSize >= DiskInformation.TotalSpace)
			{
				return DiskInformation.TotalSpace;
			}
			if (archiveSize <= DiskInformation.FreeSpace)
			{
				return archiveSize;
			}
			return DiskInformation.FreeSpace;
		}
		
		private void updatePercentFreeSpaceSelector()
		{
			// With no free space the spinner shows 100. This also avoids dividing by zero below.
			if (_percentOfFreeSpace == 0)
			{
				_freeSpaceSelectorUpDown.Value = 100;
				return;
			}
			// Example: 20 percent of the disk with 40 percent free gives 50 percent of free space,
			// clamped to the range 0 to 100.
			int percentOfFreeSpace = Convert.ToInt32(100.0 * PercentOfArchiveSpace / _percentOfFreeSpace);
			_freeSpaceSelectorUpDown.Value = MathHelper.FitToInterval(percentOfFreeSpace, 0, 100);	
		}

		private void updatePercentSpaceSelector()
		{
			// Example: 40 percent free times 50 percent of free space gives 20 percent of the
			// disk, clamped to the range 0 to _percentOfFreeSpace.
			int percentOfArchSpace = Convert.ToInt32(_percentOfFreeSpace * Convert.ToInt32(_freeSpaceSelectorUpDown.Value) / 100.0);
			_spaceSelectorUpDown.Value = MathHelper.FitToInterval(percentOfArchSpace, 0, _percentOfFreeSpace);	
		}

		/// <summary>
		/// Must stay paired with unsubscribeFromEvents. Subscribing twice without unsubscribing
		/// would run each handler twice.
		/// </summary>
		private void subscribeToEvents()
		{
			_diskSpaceSlider.ValueChanged += diskSpaceSlider_ValueChanged;
			_spaceSelectorUpDown.ValueChanged += spaceSelectorUpDown_ValueChanged;
			_freeSpaceSelectorUpDown.ValueChanged += freeSpaceSelectorUpDown_ValueChanged;
			_spaceSelectorUpDown.KeyPress += spaceSelectorUpDown_KeyPress;
			_numericControlAbsoluteArchSize.NumericValueChanged += numericControlAbsoluteArchSize_NumericValueChanged;
		}

		private void unsubscribeFromEvents()
		{
			_diskSpaceSlider.ValueChanged -= diskSpaceSlider_ValueChanged;
			_spaceSelectorUpDown.ValueChanged -= spaceSelectorUpDown_ValueChanged;
			_freeSpaceSelectorUpDown.ValueChanged -= freeSpaceSelectorUpDown_ValueChanged;
			_spaceSelectorUpDown.KeyPress -= spaceSelectorUpDown_KeyPress;
			_numericControlAbsoluteArchSize.NumericValueChanged -= numericControlAbsoluteArchSize_NumericValueChanged;
		}

		private void setAbsoluteSize(byte spaceSize)
		{
			// Example: on a 200 GB disk with 40 percent free, a 25 percent selection gives 50 GB.
			// At or above the free percentage, the whole free space is used. The result is clamped
			// between one gigabyte and the editor's upper limit.
			if ((PercentOfArchiveSpace == 0) && (_percentOfFreeSpace == 0))
			{
				_numericControlAbsoluteArchSize.NumericValue = _minAbsoluteArchiveSizeinGb;
				return;
			}

			decimal archiveAbsoluteSize;
			// ReSharper disable OptionalParameterHierarchyMismatch
			if (PercentOfArchiveSpace < _percentOfFreeSpace)
			{
				double totalSpaceInGigaBytes = UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.TotalSpace);
				archiveAbsoluteSize = Convert.ToDecimal((spaceSize / Convert.ToDouble((byte)100)) * totalSpaceInGigaBytes);
			}
			else
			{
				archiveAbsoluteSize = Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DiskInformation.FreeSpace));
			}
			// ReSharper restore OptionalParameterHierarchyMismatch
			_numericControlAbsoluteArchSize.NumericValue = MathHelper.FitToInterval(archiveAbsoluteSize, _minAbsoluteArchiveSizeinGb, _numericControlAbsoluteArchSize.LegitimateValues.High);
		}

		private void onValueChanged()
		{
			// Copying the delegate to a local first means a subscriber removed between the null
			// check and the call cannot cause a null invocation.
			var handler = ValueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private static byte calculatePercentage(long enumerator, long denominator)
		{
			// A zero or negative total is logged and treated as 100 percent.
			if (denominator <= 0)
			{
				Guard.LogAndFail("Denominator is less or equal zero.");
				return 100;
			}
			// The percentage is truncated, not rounded: 37.9 becomes 37.
			return (byte)(100.0 * Convert.ToDouble(enumerator) / denominator);
		}

		/// <summary>
		/// Clears both the checkbox and the flag in DiskInformation, so the existing volume is not
		/// reused.
		/// </summary>
		private void excludeExistingVolumeFromArchive()
		{
			_useExistingVolumeCheckBox.Checked = false;
			DiskInformation.IsUseExistingVolume = false;
		}
	}
}
