/*
 * Turns the inherited legend parts into one labeled item. Text and Font forward to the inner
 * LegendLabel, while SizeText and SizeTextFont forward to SizeLabel. LegendColor rebuilds the
 * LegendImage as a single color item.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class LegendSizeInfoLabel : CustomizableLegendLabel
    {
        private Color _legendColor;

        public Color LegendColor
        {
            get { return _legendColor; }
            set
            {
                _legendColor = value;
                // There is no equality check, so every assignment clears and rebuilds the legend
                // image, even with the same color.
                updateLegendImage();
            }
        }

        public bool IsLegendImageGradient
        {
            get { return LegendImage.IsGradient; }
            set { LegendImage.IsGradient = value; }
        }


        public override string Text
        {
            get { return LegendLabel.Text; }
            set { LegendLabel.Text = value; }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                // Passes the resolved Font rather than value, so when base falls back to an
                // inherited font the inner label still receives that actual font.
                LegendLabel.Font = Font;
            }
        }


        public string SizeText
        {
            get { return SizeLabel.Text; }
            set { SizeLabel.Text = value; }
        }


        public Font SizeTextFont
        {
            get { return SizeLabel.Font; }
            set
            {
                SizeLabel.Font = value;
            }
        }

        private void updateLegendImage()
        {
            // Clearing first leaves exactly one item, so repeated color changes replace the swatch
            // instead of stacking items.
            LegendImage.Clear();
            LegendImage.AddItem(100, _legendColor);
        }

    }

}
