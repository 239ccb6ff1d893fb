/*
 * Extends the size legend label with a percentage text that reads and writes the inherited
 * SizePercentLabel's Text directly.
 */
using System;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class LegendSizeAndPercentInfoLabel : LegendSizeInfoLabel
    {
        public String SizePercentText
        {
            get { return SizePercentLabel.Text; }
            set { SizePercentLabel.Text = value; }
        }
    }
}
