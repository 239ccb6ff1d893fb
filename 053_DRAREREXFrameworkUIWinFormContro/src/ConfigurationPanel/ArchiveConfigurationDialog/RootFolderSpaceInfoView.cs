/*
 * Shows disk usage for a bound root-folder descriptor: a header with the folder name and total
 * capacity, a gray bar for the used share, and used and free size labels below it. SetBindings
 * subscribes to SpaceInfo changes and routes each value to setSpaceInfo, which converts bytes to
 * gigabytes and refreshes the labels and bar. ClearBindings disposes that subscription. The layout
 * is built in OnSkinApplied from the style colors and the LabelFont and BoldLabelFont properties,
 * so those fonts must be set before the skin is applied.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DynamicData.Binding;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ColorSpaceBar;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class RootFolderSpaceInfoView : BaseObjectEditor<IRootFolderSpaceInfoDescriptor>
    {
        /// <summary>
        /// Holds a single gray item whose value is the used-space percentage set in setSpaceInfo.
        /// </summary>
        private readonly MultiColorSpaceBar _diskSize = new MultiColorSpaceBar();
        private readonly NonFlickerTableLayoutPanel _mainPanel = new NonFlickerTableLayoutPanel();
        private readonly VolumeSizeInfoLabel _usedVolumeSizeInfoLabel = new VolumeSizeInfoLabel();
        private readonly VolumeSizeInfoLabel _freeVolumeSizeInfoLabel = new VolumeSizeInfoLabel();
        private readonly LegendSizeInfoLabel _volumeInfoLabel = new LegendSizeInfoLabel();
        /// <summary>
        /// Subscription created in SetBindings; it is disposed and nulled in ClearBindings so a
        /// later rebind does not leave the old one delivering updates.
        /// </summary>
        private IDisposable _propertyChanged;

        /// <summary>
        /// Read only in initialize; a change after the skin has been applied does not reach the
        /// labels.
        /// </summary>
        public Font LabelFont { get; set; }

        public Font BoldLabelFont { get; set; }

        public Color BorderColor { get; set; }

        public override void BeginInit()
        {
            base.BeginInit();

            // Defers layout of the inner panel until EndInit so properties set during
            // initialization do not cause repeated layouts.
            _mainPanel.SuspendLayout();
        }

        public override void EndInit()
        {
            // Resumes the inner panel before base.EndInit, the reverse of the order in BeginInit.
            _mainPanel.ResumeLayout();
            
            base.EndInit();
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // The name is read once at bind time; the header is not refreshed if the name changes
            // later.
            var rootFolderName = DataSource.Name;
            _volumeInfoLabel.Text = StringResources.ArchiveCreationWizardView_DiskHeaderLabel_Text + " " + rootFolderName;

            // With true as the second argument, the current SpaceInfo is emitted immediately, so
            // the labels fill in as soon as the binding is set. Later values pass through
            // ObserveOnMain before setSpaceInfo touches any controls.
            _propertyChanged = DataSource
                .WhenValueChanged(descriptor => descriptor.SpaceInfo, true)
                .ObserveOnMain()
                .Subscribe(setSpaceInfo);
        }

        protected override void ClearBindings()
        {
            // The null-conditional allows ClearBindings to run when SetBindings never did.
            _propertyChanged?.Dispose();
            _propertyChanged = null;
            
            base.ClearBindings();
        }

        /// <summary>
        /// A null SpaceInfo counts as zero capacity and zero free space, which shows zero sizes and
        /// an empty bar. Example: a capacity of 500 GB with 125 GB free gives used = 375 and
        /// busySpace = round(100 * 375 / 500) = 75.
        /// </summary>
        private void setSpaceInfo(SpaceInfo spaceInfo)
        {
            var totalSizeBytes = spaceInfo?.CapacityBytes ?? 0;
            var freeSizeBytes = spaceInfo?.FreeBytes ?? 0;
            var usedSizeBytes = totalSizeBytes - freeSizeBytes;

            var totalSize = UnitsConverter.ConvertBytesToGigabytes(totalSizeBytes);
            var freeSize = UnitsConverter.ConvertBytesToGigabytes(freeSizeBytes);
            var usedSize = UnitsConverter.ConvertBytesToGigabytes(usedSizeBytes);

            _volumeInfoLabel.SizeText = $"({UnitsConverter.FormatGigabytes(totalSize)})";
            _freeVolumeSizeInfoLabel.SizeText = UnitsConverter.FormatGigabytes(freeSize);
            _usedVolumeSizeInfoLabel.SizeText = UnitsConverter.FormatGigabytes(usedSize);

            // The zero-total guard prevents division by zero for a null or empty volume, leaving
            // the bar at 0.
            var busySpace = totalSize > 0 ? (Int32)Math.Round(100 * usedSize / totalSize) : 0; 
            // Clearing first keeps one item per update instead of accumulating them.
            _diskSize.Clear();
            _diskSize.AddItem(busySpace, Color.Gray);
            _diskSize.Invalidate();
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // initialize reads style colors and the font properties, so it runs after the base has
            // applied the skin.
            initialize();
        }

        private void initialize()
        {
            BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

            AutoSize = true;

            _mainPanel.AutoSize = true;
            _mainPanel.Dock = DockStyle.Fill;
            _mainPanel.Margin = new Padding(0);

            // Two equal-width columns. The header spans both columns in row 0, the bar spans both
            // in row 1, and the used and free labels share row 2, left and right.
            _mainPanel.ColumnCount = 2;
            _mainPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 50 });
            _mainPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 50 });

            _mainPanel.RowCount = 3;
            _mainPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            _mainPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            _mainPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            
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
            // The used label's swatch uses the same gray as the bar fill, so the legend matches
            // the bar.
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

            // The header hides the swatch and swaps the fonts relative to the volume labels: the
            // bold font for the folder name and the regular font for the capacity in parentheses.
            _volumeInfoLabel.IsLegendImageVisible = false;
            _volumeInfoLabel.AutoSize = true;
            _volumeInfoLabel.Dock = DockStyle.Left;
            _volumeInfoLabel.Margin = new Padding(0);
            _volumeInfoLabel.Font = BoldLabelFont;
            _volumeInfoLabel.SizeTextFont = LabelFont;
            _volumeInfoLabel.Margin = new Padding(6, 3, 6, 12);

            // This control's back color is the border color. Its 1-pixel Padding around the filled
            // main panel lets that color show as a thin frame.
            BackColor = WinFormControlAppearanceSetter.Style.BorderColor;

            // The bar has a fixed 20-pixel height and fills the spanned cell horizontally.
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
