/*
 * Shows one volume's name, total, used and free space in gigabytes, with a bar filled to the used
 * percentage, all read from an IVolumeTypeDescriptor data source. SetBindings fills the labels and
 * bar from the source and subscribes to PropertyChanged so any change refreshes all three values,
 * and ClearBindings unsubscribes. The child controls are created in the constructor but only laid
 * out and styled in Initialize, which runs when a skin is applied. BeginInit and EndInit bracket
 * the inner table panel's layout suspension.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ColorSpaceBar;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class VolumeEditor : BaseObjectEditor<IVolumeTypeDescriptor>
	{
		/// <summary>
		/// Read only when Initialize runs, so both fonts must be set before the skin is applied.
		/// </summary>
		public Font LabelFont { get; set; }

		public Font BoldLabelFont { get; set; }

		public Color BorderColor { get; set; }

		/// <summary>
		/// Bar with a single gray segment sized to the used-space percentage.
		/// </summary>
		private readonly MultiColorSpaceBar _diskSize;

		private readonly NonFlickerTableLayoutPanel _mainPanel;

		private readonly VolumeSizeInfoLabel _usedVolumeSizeInfoLabel;

		private readonly VolumeSizeInfoLabel _freeVolumeSizeInfoLabel;

		private readonly LegendSizeInfoLabel _volumeInfoLabel;

		public VolumeEditor()
		{
			_diskSize = new MultiColorSpaceBar();

			_mainPanel = new NonFlickerTableLayoutPanel();
			_usedVolumeSizeInfoLabel = new VolumeSizeInfoLabel();
			_freeVolumeSizeInfoLabel = new VolumeSizeInfoLabel();
			_volumeInfoLabel = new LegendSizeInfoLabel();
		}

		public override void BeginInit()
		{
			base.BeginInit();

			// Suspended after the base call here and resumed before the base call in EndInit, so
			// the two calls nest in reverse order.
			_mainPanel.SuspendLayout();
		}

		public override void EndInit()
		{
			_mainPanel.ResumeLayout();

			base.EndInit();
		}

		protected override void SetBindings()
		{
			base.SetBindings();

			// The header is the resource caption followed by the volume name; the total size is
			// appended separately through SizeText.
			_volumeInfoLabel.Text = string.Format("{0} {1}", StringResources.ArchiveCreationWizardView_DiskHeaderLabel_Text, DataSource.Name);

			setTotalSpace();
			setFreeSpace();
			setUsedSpace();

			// ClearBindings removes this handler, and it checks DataSource for null first because
			// it may run before any source is bound.
			DataSource.PropertyChanged += dataSource_PropertyChanged;
		}

		protected override void ClearBindings()
		{
			if (DataSource != null)
			{
				DataSource.PropertyChanged -= dataSource_PropertyChanged;
			}

			base.ClearBindings();
		}

		private void dataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The event's property name is ignored: every change recomputes total, free and used
			// together.
			setTotalSpace();
			setFreeSpace();
			setUsedSpace();
		}

		private void setTotalSpace()
		{
			_volumeInfoLabel.SizeText = string.Format("({0})", UnitsConverter.FormatSizeAsIntegerGigabytes((ulong)DataSource.TotalSpace));
		}

		private void setFreeSpace()
		{
			_freeVolumeSizeInfoLabel.SizeText = UnitsConverter.FormatSizeAsIntegerGigabytes((ulong)DataSource.FreeSpace);
		}

		private void setUsedSpace()
		{
			_usedVolumeSizeInfoLabel.SizeText = UnitsConverter.FormatSizeAsIntegerGigabytes((ulong)DataSource.UsedSpace);

			// Both sizes are cut to whole gigabytes before the percentage is taken.
			var totalSize = (int)UnitsConverter.ConvertBytesToGigabytes((ulong)DataSource.TotalSpace);
			var usedSize = (int)UnitsConverter.ConvertBytesToGigabytes((ulong)DataSource.UsedSpace);
			// A total of zero gives 0 and avoids dividing by zero; for example 123 GB used of 500
			// GB gives 12300 / 500 = 24.6, rounded to 25.
			var usedPercent = totalSize > 0 ? (int)Math.Round(100 * usedSize / (float)totalSize) : 0;

			// The bar is emptied first so that each refresh leaves exactly one used segment.
			_diskSize.Clear();
			_diskSize.AddItem(usedPercent, Color.Gray);
		}

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();

			// Layout and colors read the current style here, so they follow the applied skin.
			Initialize();
		}


		protected void Initialize()
		{
			BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

			AutoSize = true;

			_mainPanel.AutoSize = true;
			_mainPanel.Dock = DockStyle.Fill;
			_mainPanel.Margin = new Padding(0);
			_mainPanel.ColumnCount = 2;
			_mainPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 50 });
			_mainPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 50 });
			_mainPanel.RowCount = 3;
			_mainPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
			_mainPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
			_mainPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
			// The later Add calls set the final cells: name label in row 0 across both columns,
			// bar in row 1 across both, used and free labels in row 2.
			_mainPanel.Controls.Add(_usedVolumeSizeInfoLabel, 0, 1);
			_mainPanel.Controls.Add(_freeVolumeSizeInfoLabel, 1, 1);
			_mainPanel.Controls.Add(_volumeInfoLabel, 0, 0);
			_mainPanel.SetColumnSpan(_volumeInfoLabel, 2);
			_mainPanel.Controls.Add(_volumeInfoLabel, 0, 0);
			_mainPanel.SetColumnSpan(_volumeInfoLabel, 2);
			_mainPanel.Controls.Add(_diskSize, 0, 1);
			_mainPanel.SetColumnSpan(_diskSize, 2);
			_mainPanel.Controls.Add(_usedVolumeSizeInfoLabel, 0, 2);
			_mainPanel.Controls.Add(_freeVolumeSizeInfoLabel, 1, 2);
			_mainPanel.BackColor = WinFormControlAppearanceSetter.Style.DefaultBackColor;

			_usedVolumeSizeInfoLabel.AutoSize = true;
			_usedVolumeSizeInfoLabel.Dock = DockStyle.Left;
			_usedVolumeSizeInfoLabel.Margin = new Padding(0);
			// Gray matches the bar's used segment, so the legend swatch identifies it.
			_usedVolumeSizeInfoLabel.LegendColor = Color.Gray;
			_usedVolumeSizeInfoLabel.Text = StringResources.ArchiveVolumeEditor_UsedSpaceTitle;
			_usedVolumeSizeInfoLabel.Font = LabelFont;
			_usedVolumeSizeInfoLabel.SizeTextFont = BoldLabelFont;

			_freeVolumeSizeInfoLabel.AutoSize = true;
			_freeVolumeSizeInfoLabel.Dock = DockStyle.Right;
			_freeVolumeSizeInfoLabel.Margin = new Padding(0);
			_freeVolumeSizeInfoLabel.Text = StringResources.ArchiveVolumeEditor_FreeSpaceTitle;
			_freeVolumeSizeInfoLabel.Font = LabelFont;
			_freeVolumeSizeInfoLabel.SizeTextFont = BoldLabelFont;

			_volumeInfoLabel.IsLegendImageVisible = false;
			_volumeInfoLabel.AutoSize = true;
			_volumeInfoLabel.Dock = DockStyle.Left;
			_volumeInfoLabel.Margin = new Padding(0);
			_volumeInfoLabel.Font = BoldLabelFont;
			_volumeInfoLabel.SizeTextFont = LabelFont;
			// Replaces the zero margin set above; the margins of the bar and the size labels are
			// likewise reset further down.
			_volumeInfoLabel.Margin = new Padding(6, 3, 6, 12);

			// The border color shows through the one-pixel padding around the inner panel, drawing
			// a thin frame.
			BackColor = WinFormControlAppearanceSetter.Style.BorderColor;
			_diskSize.Height = 20;
			_diskSize.Dock = DockStyle.Fill;
			_diskSize.Margin = new Padding(4, 0, 4, 0);
			_usedVolumeSizeInfoLabel.Margin = new Padding(4, 0, 0, 0);
			_freeVolumeSizeInfoLabel.Margin = new Padding(0, 0, 4, 0);
			Padding = new Padding(1);
			Margin = new Padding(5, 5, 5, 0);
			Controls.Add(_mainPanel);
		}
	}
}
