/*
 * Shows one root folder as a card: its name and total capacity, a two-slice bar of used versus
 * free space, used and free values under legend titles, and a one-pixel underline. SetBindings
 * fills in the name, computes the space controls from DataSource.SpaceInfo and subscribes to
 * PropertyChanged. After that, every property change recomputes the space controls through
 * CallHelper, and Unbind removes that handler. The child controls are created in the constructor
 * but are laid out, colored and given fonts only in OnSkinApplied, so the font, image and color
 * properties need values before the skin is applied.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class RootFolderView : BaseObjectEditor<IRootFolder>
	{
		private readonly System.Windows.Forms.Control _underline;
		private readonly System.Windows.Forms.Label _totalSpaceLabel;
		private readonly ColorSpaceBar.MultiColorSpaceBar _spaceInfoSlider;
		private readonly System.Windows.Forms.Label _nameLabel;
		private readonly LegendLabel _usedSpaceTitleLabel;
		private readonly LegendLabel _freeSpaceTitleLabel;
		private readonly System.Windows.Forms.Label _usedSpaceValueLabel;
		private readonly System.Windows.Forms.Label _freeSpaceValueLabel;
		private readonly System.Windows.Forms.TableLayoutPanel _mainLayoutPanel;
		private readonly System.Windows.Forms.TableLayoutPanel _sizesLayoutPanel;

		public RootFolderView()
		{
			_nameLabel = new System.Windows.Forms.Label();
			_freeSpaceValueLabel = new System.Windows.Forms.Label();
			_underline = new System.Windows.Forms.Control();
			_sizesLayoutPanel = new NonFlickerTableLayoutPanel();

			_usedSpaceTitleLabel = new LegendLabel();
			_freeSpaceTitleLabel = new LegendLabel();
			_usedSpaceValueLabel = new System.Windows.Forms.Label();
			_totalSpaceLabel = new System.Windows.Forms.Label();
			_mainLayoutPanel = new NonFlickerTableLayoutPanel();
			_spaceInfoSlider = new ColorSpaceBar.MultiColorSpaceBar();
		}

		/// <summary>
		/// Used for the name label and both size values once the skin is applied.
		/// </summary>
		public System.Drawing.Font BoldLabelFont
		{
			get;
			set;
		}

		public System.Drawing.Font LegendLabelFont
		{
			get;
			set;
		}

		public System.Drawing.Font TotalSpaceLabelFont
		{
			get;
			set;
		}

		/// <summary>
		/// Holds a resource name, not an image; setLegendImage resolves it through ResourceManager
		/// when the skin is applied.
		/// </summary>
		public string VolumeSpaceLegendFreeImage
		{
			get;
			set;
		}

		public string VolumeSpaceLegendUsedImage
		{
			get;
			set;
		}

		/// <summary>
		/// Color of the free slice, read on each space refresh, so a change shows on the next
		/// refresh. The used slice is always gray.
		/// </summary>
		public Color SpaceSliderFreeSpaceColor
		{
			get;
			set;
		}

		/// <summary>
		/// initialize overwrites this with the style's border color, so a value set before the skin
		/// is applied does not survive it.
		/// </summary>
		public Color BorderColor
		{
			get;
			set;
		}

		/// <summary>
		/// Suspends layout on both tables and on the control so that the property changes during
		/// initialization do not each trigger a layout pass.
		/// </summary>
		public override void BeginInit()
		{
			base.BeginInit();
			_sizesLayoutPanel.SuspendLayout();
			_mainLayoutPanel.SuspendLayout();
			SuspendLayout();
		}

		public override void EndInit()
		{
			_sizesLayoutPanel.ResumeLayout();
			_mainLayoutPanel.ResumeLayout();
			ResumeLayout();
			base.EndInit();
		}

		protected override void SetBindings()
		{
			base.SetBindings();
			// The name is set only here; property changes refresh the space figures but not this
			// text.
			_nameLabel.Text = LocalizableResources.StringResources.ArchiveCreationWizardView_DiskHeaderLabel_Text + " " + DataSource.Folder.Name;
			updateSpaceInfoControls();

			// Subscribed after the first refresh, so the controls already hold values. Unbind must
			// remove this handler to stop refreshes for a data source that is no longer shown.
			DataSource.PropertyChanged += dataSource_PropertyChanged;
		}

		public override void Unbind()
		{
			// Guards the case where Unbind is called with nothing bound.
			if(DataSource != null)
			{
				DataSource.PropertyChanged -= dataSource_PropertyChanged;
			}
			base.Unbind();
		}

		/// <summary>
		/// Used space is capacity minus free. For example, 500 GB of capacity with 125 GB free
		/// gives 375 GB used and 75 percent, so the bar gets a gray slice of 75 and a
		/// SpaceSliderFreeSpaceColor slice of 25. Clearing first keeps the bar at exactly two
		/// slices on every refresh.
		/// </summary>
		private void updateSpaceInfoControls()
		{
            var volumeSpaceInfo = DataSource.SpaceInfo;
            var usedSpace = volumeSpaceInfo.CapacityBytes - volumeSpaceInfo.FreeBytes;
			_totalSpaceLabel.Text = "(" + Utility.UnitsConverter.FormatSizeAsIntegerGigabytes(volumeSpaceInfo.CapacityBytes) + ")";
            _usedSpaceValueLabel.Text = Utility.UnitsConverter.FormatSizeAsFloatGigabytes(volumeSpaceInfo.CapacityBytes - volumeSpaceInfo.FreeBytes);
			_freeSpaceValueLabel.Text = Utility.UnitsConverter.FormatSizeAsFloatGigabytes(volumeSpaceInfo.FreeBytes);
			var usedSpacePercentage = calculatePercentage(usedSpace, volumeSpaceInfo.CapacityBytes);
			_spaceInfoSlider.Clear();
			_spaceInfoSlider.AddItem(usedSpacePercentage, Color.Gray);
			_spaceInfoSlider.AddItem(100 - usedSpacePercentage, SpaceSliderFreeSpaceColor);
			_spaceInfoSlider.Invalidate();
		}

		/// <summary>
		/// Builds the layout first, then applies the shared appearance, and only then assigns the
		/// border color, legend images and fonts. This makes these assignments the last ones made
		/// on those controls.
		/// </summary>
		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			initialize();
			WinFormControlAppearanceSetter.SetAppearance(this);
			_underline.BackColor = BorderColor;
			setLegendImage(_usedSpaceTitleLabel, VolumeSpaceLegendUsedImage);
			setLegendImage(_freeSpaceTitleLabel, VolumeSpaceLegendFreeImage);
			_usedSpaceTitleLabel.Font = LegendLabelFont;
			_freeSpaceTitleLabel.Font = LegendLabelFont;
			_nameLabel.Font = BoldLabelFont;
			_usedSpaceValueLabel.Font = BoldLabelFont;
			_freeSpaceValueLabel.Font = BoldLabelFont;
			_totalSpaceLabel.Font = TotalSpaceLabelFont;
			// Disabled so the bar takes no user input and only displays the figures.
			_spaceInfoSlider.Enabled = false;
		}

		/// <summary>
		/// Lays out a two-column, four-row table. Row 0 holds the name and the bracketed total, row
		/// 1 the bar, row 2 the used/free table filling the spare height, and row 3 the one-pixel
		/// underline; the last three rows span both columns.
		/// </summary>
		private void initialize()
		{
			BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

			_totalSpaceLabel.AutoSize = true;
			_totalSpaceLabel.BackColor = Color.Transparent;
			_totalSpaceLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			_totalSpaceLabel.Name = "_totalSpaceLabel";
			_totalSpaceLabel.TextAlign = ContentAlignment.TopLeft;

			_nameLabel.AutoSize = true;
			_nameLabel.BackColor = Color.Transparent;
			_nameLabel.Margin = new System.Windows.Forms.Padding(6, 2, 0, 0);
			_nameLabel.Name = "_nameLabel";
			_nameLabel.TabIndex = 0;

			_underline.BackColor = BorderColor;
			_underline.Dock = System.Windows.Forms.DockStyle.Top;
			_underline.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			_underline.Name = "_captionUnderline";
			_underline.Size = new System.Drawing.Size(372, 1);

			// Three equal columns with titles and values in the outer two. The middle column stays
			// empty, so used sits at the left and free at the right. FixedSize keeps the table
			// from adding cells.
			_sizesLayoutPanel.ColumnCount = 3;
			_sizesLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3f));
			_sizesLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3f));
			_sizesLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.3f));
			_sizesLayoutPanel.Controls.Add(_usedSpaceTitleLabel, 0, 0);
			_sizesLayoutPanel.Controls.Add(_freeSpaceTitleLabel, 2, 0);
			_sizesLayoutPanel.Controls.Add(_usedSpaceValueLabel, 0, 1);
			_sizesLayoutPanel.Controls.Add(_freeSpaceValueLabel, 2, 1);
			_sizesLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_sizesLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 0, 6, 0);
			_sizesLayoutPanel.Name = "_sizesLayoutPanel";
			_sizesLayoutPanel.RowCount = 2;
			_sizesLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_sizesLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			_sizesLayoutPanel.Padding = new System.Windows.Forms.Padding(0);
			_sizesLayoutPanel.LayoutSettings.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			_sizesLayoutPanel.Size = new System.Drawing.Size(285, 47);

			_usedSpaceTitleLabel.AutoSize = true;
			_usedSpaceTitleLabel.Name = "_usedSpaceTitleLabel";
			_usedSpaceTitleLabel.Text = LocalizableResources.StringResources.ArchiveVolumeEditor_UsedSpaceTitle;
			_usedSpaceTitleLabel.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
			_usedSpaceTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;

			_freeSpaceTitleLabel.AutoSize = true;
			_freeSpaceTitleLabel.Name = "_freeSpaceTitleLabel";
			_freeSpaceTitleLabel.Text = LocalizableResources.StringResources.ArchiveVolumeEditor_FreeSpaceTitle;
			_freeSpaceTitleLabel.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
			_freeSpaceTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;

			_usedSpaceValueLabel.AutoSize = true;
			_usedSpaceValueLabel.Name = "_usedSpaceValueLabel";
			_usedSpaceValueLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);

			_freeSpaceValueLabel.AutoSize = true;
			_freeSpaceValueLabel.Name = "_freeSpaceValueLabel";
			_freeSpaceValueLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);

			_mainLayoutPanel.ColumnCount = 2;
			_mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			_mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_mainLayoutPanel.RowCount = 4;
			_mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
			_mainLayoutPanel.Controls.Add(_nameLabel, 0, 0);
			_mainLayoutPanel.Controls.Add(_totalSpaceLabel, 1, 0);
			_mainLayoutPanel.Controls.Add(_spaceInfoSlider, 0, 1);
			_mainLayoutPanel.SetColumnSpan(_spaceInfoSlider, 2);
			_mainLayoutPanel.Controls.Add(_sizesLayoutPanel, 0, 2);
			_mainLayoutPanel.SetColumnSpan(_sizesLayoutPanel, 2);
			_mainLayoutPanel.Controls.Add(_underline, 0, 3);
			_mainLayoutPanel.SetColumnSpan(_underline, 2);
			_mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_mainLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			_mainLayoutPanel.Padding = new System.Windows.Forms.Padding(0);
			_mainLayoutPanel.Name = "_mainLayoutPanel";
			_mainLayoutPanel.Size = new System.Drawing.Size(372, 131);
			_mainLayoutPanel.BackColor = Color.Transparent;
			Controls.Add(_mainLayoutPanel);

			_spaceInfoSlider.Dock = System.Windows.Forms.DockStyle.Top;
			_spaceInfoSlider.Location = new System.Drawing.Point(3, 40);
			_spaceInfoSlider.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			_spaceInfoSlider.Name = "_spaceInfoSlider";
			_spaceInfoSlider.Size = new System.Drawing.Size(366, 21);
			_spaceInfoSlider.TabIndex = 0;
			_spaceInfoSlider.TabStop = false;

			BackColor = Color.Transparent;
			Margin = System.Windows.Forms.Padding.Empty;
			Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
		}

		/// <summary>
		/// Any property change, whichever property it names, triggers a full space refresh. The
		/// refresh goes through CallHelper.AsyncMarshalToUiIfRequired rather than being called
		/// directly.
		/// </summary>
		private void dataSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			CallHelper.AsyncMarshalToUiIfRequired(updateSpaceInfoControls);
		}

		private void setLegendImage(LegendLabel legend, string imageName)
		{
			legend.Image = ResourceManager.GetResource(imageName);
		}

		/// <summary>
		/// Rounds the ratio to a whole percent and bounds it to 0..100 with FitToInterval; for
		/// example, 375 of 500 gives 75. A zero denominator, the only unsigned value that passes
		/// the &lt;= 0 test, returns 100, so an empty volume shows as full.
		/// </summary>
		private static byte calculatePercentage(ulong numerator, ulong denominator)
		{
			if(denominator <= 0)
			{
				return 100;
			}
			return (byte) MathHelper.FitToInterval((int) (byte) Math.Round(((double) numerator) / denominator * 100), 0, 100);
		}
	}
}
