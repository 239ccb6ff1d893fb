/*
 * Renders a node's archive space allocation. It shows a caption with the total disk capacity, a
 * label for space used by archives and a label for available space. It also draws a bar with one
 * colored slice per archive and a scrolling list of archives with their sizes and percentages.
 * SetBindings subscribes to the data source's ArchiveSpaceAllocation stream, and each pushed value
 * goes to update, which clears and rebuilds the bar and list and rewrites the labels; Unbind
 * disposes that subscription. The child controls are created in the constructor but only arranged
 * when the skin is applied, so Font and BoldLabelFont should be set before then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ColorSpaceBar;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class ArchiveAllocationBar : BaseObjectEditor<IHostSummaryInfoTypeDescriptor>
	{
		/// <summary>
		/// Wraps a whole percent in parentheses, so 30 becomes "(30%)". It is used for each list
		/// item and for both summary labels.
		/// </summary>
		private const string PERCENT_FORMAT = "({0}%)";

		private readonly NonFlickerTableLayoutPanel _layoutPanel;
		private readonly System.Windows.Forms.Label _labelCaption;
		private readonly LegendSizeAndPercentInfoLabel _archivesSizeLabel;
		private readonly LegendSizeAndPercentInfoLabel _availableArchivesSizeLabel;
		private readonly MultiColorSpaceBar _multiColorSpaceBar;
		private readonly ArchiveVolumesScrollPanel _archiveVolumesScrollPanel;

		/// <summary>
		/// Handle to the allocation stream, non-null only between SetBindings and Unbind.
		/// </summary>
		private IDisposable _dataSourceSubscription;

		/// <summary>
		/// Read when the layout is built and again for every list item that update creates, so a
		/// later change reaches only new items.
		/// </summary>
		public Font BoldLabelFont { get; set; }

		public ArchiveAllocationBar()
		{
			_layoutPanel = new NonFlickerTableLayoutPanel();
			_labelCaption = new System.Windows.Forms.Label();
			_archivesSizeLabel = new LegendSizeAndPercentInfoLabel();
			_availableArchivesSizeLabel = new LegendSizeAndPercentInfoLabel();
			_multiColorSpaceBar = new MultiColorSpaceBar();
			_archiveVolumesScrollPanel = new ArchiveVolumesScrollPanel();
		}
		/// <summary>
		/// Keeps the subscription handle so Unbind can stop the updates; each allocation value
		/// arriving after ObserveOnMain is passed to update.
		/// </summary>
		protected override void SetBindings()
		{
			// ReSharper disable once ObservableMember
			_dataSourceSubscription = DataSource
				.ArchiveSpaceAllocation
				.ObserveOnMain()
				.Subscribe(update);
		}

		public override void Unbind()
		{
			// The null-conditional dispose and the reset make a second Unbind, or an Unbind
			// without SetBindings, do nothing.
			_dataSourceSubscription?.Dispose();
			_dataSourceSubscription = null;
			base.Unbind();
		}

		/// <summary>
		/// Percentages are taken against archives plus free space, not against disk capacity. For
		/// example, archives of 30 and 20 GB with 50 GB free give slices of 30 and 20, a used label
		/// of (50%) and an available label of (50%).
		/// </summary>
		private void update(ArchiveSpaceAllocation allocation)
		{
			Caption = LocalizableResources.StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_DisksSizeFormat(
				Utility.UnitsConverter.FormatSizeAsFloatGigabytes(allocation.NodeSpaceInfo.CapacityBytes));

			var archives = allocation.Archives;
			ulong archivesUsedSize = archives.Aggregate(0UL, (sum, archive) => sum + archive.Size);
			ulong archivesAvailableSize = allocation.NodeSpaceInfo.FreeBytes;

			var wholeArchivesStorageSize = (double)(archivesUsedSize + archivesAvailableSize);
			int totalUsedArchivesPercents = 0;

			// Both are cleared first so each update replaces the previous allocation instead of
			// appending to it.
			_archiveVolumesScrollPanel.Clear();
			_multiColorSpaceBar.Clear();

			foreach (var entry in archives)
			{
				ulong size = entry.Size;
				// Each percent is rounded on its own, so the slices need not add up to the exact
				// share: three 1 GB archives with no free space each round to 33, giving a used
				// total of 99.
				int percent = (int)Math.Round(100 * size / wholeArchivesStorageSize);
				totalUsedArchivesPercents += percent;

				var scrollPanelItem = new ArchiveVolumesScrollPanelItem
				                      {
									      AutoSize = true,
				                          Font = Font,
				                          SizeTextFont = BoldLabelFont,
				                          Text = entry.DisplayName,
									      SizeText = Utility.UnitsConverter.FormatSizeAsIntegerGigabytes(size),
									      SizePercentText = string.Format(PERCENT_FORMAT, percent),
									      LegendColor = entry.Color,
									      ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor
				                      };
				_archiveVolumesScrollPanel.AddItem(scrollPanelItem);
				// add a slice to a color space bar
				_multiColorSpaceBar.AddItem(percent, entry.Color);
			}

			// Invalidated after all slices are added, so the bar repaints with the complete new
			// set.
			_multiColorSpaceBar.Invalidate();
			_archivesSizeLabel.SizeText = Utility.UnitsConverter.FormatSizeAsIntegerGigabytes(archivesUsedSize);
			_archivesSizeLabel.SizePercentText = string.Format(PERCENT_FORMAT, totalUsedArchivesPercents);
			_availableArchivesSizeLabel.SizeText = Utility.UnitsConverter.FormatSizeAsIntegerGigabytes(archivesAvailableSize);
			// The available percent is the remainder of the summed rounded slices, so the two
			// summary labels always add to 100. With no archives the loop is skipped, so used
			// shows (0%) and available shows (100%).
			_availableArchivesSizeLabel.SizePercentText = string.Format(PERCENT_FORMAT, 100 - totalUsedArchivesPercents);
		}

		/// <summary>
		/// Suspends layout on this control and its containers so that the many property changes
		/// during initialization do not each trigger a layout pass; EndInit resumes them.
		/// </summary>
		public override void BeginInit()
		{
			base.BeginInit();

			SuspendLayout();
			_layoutPanel.SuspendLayout();
			_multiColorSpaceBar.SuspendLayout();
			_archiveVolumesScrollPanel.BeginInit();
		}

		public override void EndInit()
		{
			ResumeLayout();
			_layoutPanel.ResumeLayout();
			_multiColorSpaceBar.ResumeLayout();
			_archiveVolumesScrollPanel.EndInit();
			base.EndInit();
		}

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			initialize();
		}

		/// <summary>
		/// Write-only. update sets it to the formatted disk capacity, which is shown in the centre
		/// cell of the first row.
		/// </summary>
		public string Caption
		{
			set { _labelCaption.Text = value; }
		}

		/// <summary>
		/// Builds a three-column, three-row table. Row 0 holds the used label, the caption and the
		/// available label; row 1 holds the bar and row 2 the archive list, both spanning all three
		/// columns. Fonts are read here, so they must be set before the skin is applied.
		/// </summary>
		private void initialize()
		{
			// Layout panel
			_layoutPanel.AutoSize = true;
			_layoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_layoutPanel.ColumnCount = 3;
			_layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle { SizeType = System.Windows.Forms.SizeType.Percent, Width = 33.3333F });
			_layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle { SizeType = System.Windows.Forms.SizeType.Percent, Width = 33.3333F });
			_layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle { SizeType = System.Windows.Forms.SizeType.Percent, Width = 33.3333F });
			_layoutPanel.RowCount = 3;
			_layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle { SizeType = System.Windows.Forms.SizeType.AutoSize });
			_layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle { SizeType = System.Windows.Forms.SizeType.AutoSize });
			_layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle { SizeType = System.Windows.Forms.SizeType.AutoSize });
			Controls.Add(_layoutPanel);

			// Archives size 
			_archivesSizeLabel.AutoSize = true;
			_archivesSizeLabel.Dock = System.Windows.Forms.DockStyle.Left;
			_archivesSizeLabel.Margin = new System.Windows.Forms.Padding(3, 2, 0, 0);
			_archivesSizeLabel.IsLegendImageGradient = true;
			_archivesSizeLabel.Text = LocalizableResources.StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSize;
			_archivesSizeLabel.Font = this.Font;
			_archivesSizeLabel.SizeTextFont = BoldLabelFont;
			_layoutPanel.Controls.Add(_archivesSizeLabel, 0, 0);

			//  Total size
			_labelCaption.AutoSize = true;
			_labelCaption.Dock = System.Windows.Forms.DockStyle.Fill;
			_labelCaption.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			_labelCaption.Font = BoldLabelFont;
			_labelCaption.TextAlign = ContentAlignment.MiddleCenter;
			_layoutPanel.Controls.Add(_labelCaption, 1, 0);

			// Available size
			_availableArchivesSizeLabel.AutoSize = true;
			_availableArchivesSizeLabel.Dock = System.Windows.Forms.DockStyle.Right;
			_availableArchivesSizeLabel.Margin = new System.Windows.Forms.Padding(0, 2, 3, 0);
			_availableArchivesSizeLabel.Text = LocalizableResources.StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_AvailableArchivesSize;
			_availableArchivesSizeLabel.Font = Font;
			_availableArchivesSizeLabel.SizeTextFont = BoldLabelFont;
			_layoutPanel.Controls.Add(_availableArchivesSizeLabel, 2, 0);

			// Volume allocation bar
			_multiColorSpaceBar.Height = 27;
			_multiColorSpaceBar.Dock = System.Windows.Forms.DockStyle.Fill;
			_multiColorSpaceBar.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
			_layoutPanel.Controls.Add(_multiColorSpaceBar, 0, 1);
			_layoutPanel.SetColumnSpan(_multiColorSpaceBar, 3);

			// Volumes list
			_archiveVolumesScrollPanel.AutoSize = true;
			_archiveVolumesScrollPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_archiveVolumesScrollPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			_archiveVolumesScrollPanel.Font = Font;
			_archiveVolumesScrollPanel.BoldLabelFont = BoldLabelFont;
			_layoutPanel.Controls.Add(_archiveVolumesScrollPanel, 0, 2);
			_layoutPanel.SetColumnSpan(_archiveVolumesScrollPanel, 3);
		}
	}
}
