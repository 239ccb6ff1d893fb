/*
 * Abstract user control that lays out a colour bar, a caption and two size labels in one
 * auto-sized row. The child controls are created in the constructor, but they are sized, styled
 * and placed only when OnSkinApplied runs Initialize. Initialize calls InitControls, adds the
 * table to this control, then calls AllocateControls. Subclasses override those two virtual steps
 * to change styling or placement, and their overrides run in that order with every base field
 * already created.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.ColorSpaceBar;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Легенда, которая располагает цветную иконку, название и два свободно изменяемых лейбла для информации
    /// </summary>
    public abstract class CustomizableLegendLabel : ThemeableUserControl
    {
        
        protected readonly MultiColorSpaceBar LegendImage;
        protected readonly TableLayoutPanel LayoutPanel;
        protected readonly Label LegendLabel;
        protected readonly Label SizeLabel;
        protected readonly Label SizePercentLabel;

        /// <summary>
        /// Shows or hides only the colour bar. The three labels keep their own columns either way.
        /// </summary>
        public bool IsLegendImageVisible
        {
            get => LegendImage.Visible;
            set => LegendImage.Visible = value;
        }

        protected CustomizableLegendLabel()
        {
            LayoutPanel = new TableLayoutPanel();
            LegendImage = new MultiColorSpaceBar();
            LegendLabel = new Label();
            SizeLabel = new Label();
            SizePercentLabel = new Label();
        }

        /// <summary>
        /// Layout is built only after the base class has finished its own skin handling.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            Initialize();
        }

        protected virtual void InitControls()
        {
            LayoutPanel.AutoSize = true;
            LayoutPanel.Dock = DockStyle.Fill;
            LayoutPanel.Size = new Size(0, 0);
            LayoutPanel.Margin = new Padding(0);

            // One auto-size column per child, in order: colour bar, caption, size, percent.
            LayoutPanel.ColumnCount = 4;
            LayoutPanel.ColumnStyles.Add(new ColumnStyle {SizeType = SizeType.AutoSize});
            LayoutPanel.ColumnStyles.Add(new ColumnStyle {SizeType = SizeType.AutoSize});
            LayoutPanel.ColumnStyles.Add(new ColumnStyle {SizeType = SizeType.AutoSize});
            LayoutPanel.ColumnStyles.Add(new ColumnStyle {SizeType = SizeType.AutoSize});

            LayoutPanel.RowCount = 1;
            LayoutPanel.RowStyles.Add(new RowStyle {SizeType = SizeType.AutoSize});

            LegendLabel.AutoSize = true;
            LegendLabel.Margin = new Padding(0);
            LegendLabel.TextAlign = ContentAlignment.MiddleLeft;

            SizeLabel.AutoSize = true;
            SizeLabel.Margin = new Padding(0);
            SizeLabel.TextAlign = ContentAlignment.MiddleLeft;

            SizePercentLabel.AutoSize = true;
            SizePercentLabel.Margin = new Padding(0);
            SizePercentLabel.TextAlign = ContentAlignment.MiddleLeft;

            // A fixed 15x11 bar. Its 5-pixel top margin lowers it relative to the text in the same
            // row.
            LegendImage.Size = new Size(15, 11);
            LegendImage.Margin = new Padding(1, 5, 3, 0);
        }

        protected virtual void AllocateControls()
        {
            LayoutPanel.Controls.Add(LegendImage, 0, 0);
            LayoutPanel.Controls.Add(LegendLabel, 1, 0);
            LayoutPanel.Controls.Add(SizeLabel, 2, 0);
            LayoutPanel.Controls.Add(SizePercentLabel, 3, 0);
        }

        /// <summary>
        /// InitControls runs before the table is added and AllocateControls runs after it.
        /// Overrides of AllocateControls can therefore rely on LayoutPanel already being a child of
        /// this control.
        /// </summary>
        private void Initialize()
        {
            InitControls();
            Controls.Add(LayoutPanel);
            AllocateControls();
        }
    }
}
