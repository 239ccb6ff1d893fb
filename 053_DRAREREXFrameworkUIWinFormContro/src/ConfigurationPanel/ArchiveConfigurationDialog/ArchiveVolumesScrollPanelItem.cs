/*
 * Lays out a legend entry as an auto-sized 2x2 table. The legend image sits top left and the
 * legend label top right. Under the label, a flow panel holds the size and percent labels side by
 * side.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class ArchiveVolumesScrollPanelItem : LegendSizeAndPercentInfoLabel
    {
        protected override void InitControls()
        {
            base.InitControls();

            // Undocked, so the table keeps its auto size and does not fill the item.
            LayoutPanel.Dock = DockStyle.None;

            LayoutPanel.ColumnCount = 2;
            // The base styles are cleared so that exactly two auto-sized columns and two
            // auto-sized rows remain.
            LayoutPanel.ColumnStyles.Clear();
            LayoutPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });
            LayoutPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });

            LayoutPanel.RowCount = 2;
            LayoutPanel.RowStyles.Clear();
            LayoutPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            LayoutPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
        }

        protected override void AllocateControls()
        {
            LayoutPanel.Controls.Add(LegendImage, 0, 0);
            LayoutPanel.Controls.Add(LegendLabel, 1, 0);

            // The nested panel starts at 0x0 and auto-sizes to its two labels, and cell (0,1)
            // stays empty.
            LayoutPanel.Controls.Add(new FlowLayoutPanel
                                         {
                                             Controls = { SizeLabel, SizePercentLabel },
                                             Size = new Size(0, 0),
                                             Padding = new Padding(0),
                                             Margin = new Padding(0),
                                             AutoSize = true
                                         }, 1, 1);
        }
    }
}
