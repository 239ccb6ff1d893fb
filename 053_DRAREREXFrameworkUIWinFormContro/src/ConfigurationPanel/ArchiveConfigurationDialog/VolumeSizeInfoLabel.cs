/*
 * Rearranges the inherited legend parts into a two-row grid: the swatch and caption sit on the
 * first row and the size text sits below them, spanning both columns.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class VolumeSizeInfoLabel : LegendSizeInfoLabel
    {
        /// <summary>
        /// The base column and row styles are cleared before two auto-size styles of each are
        /// added, so no styles from the base layout remain.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();

            LayoutPanel.ColumnCount = 2;
            LayoutPanel.ColumnStyles.Clear();
            LayoutPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });
            LayoutPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });

            LayoutPanel.RowCount = 2;
            LayoutPanel.RowStyles.Clear();
            LayoutPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            LayoutPanel.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
        }

        /// <summary>
        /// Replaces the base placement. LegendImage goes to (0,0), LegendLabel to (1,0), and
        /// SizeLabel to (0,1) with a span of 2.
        /// </summary>
        protected override void AllocateControls()
        {
            LayoutPanel.Controls.Add(LegendImage, 0, 0);
            LayoutPanel.Controls.Add(LegendLabel, 1, 0);
            LayoutPanel.Controls.Add(SizeLabel, 0, 1);
            LayoutPanel.SetColumnSpan(SizeLabel, 2);
        }
    }
}
