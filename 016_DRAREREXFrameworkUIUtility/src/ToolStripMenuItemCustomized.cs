using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The menu item of the configuration tabs' creation menus (111 AcfaDeviceBuilder, DetectorBuilder,
    /// DetectorConfigurationController, ProgrammingController) and of 053's volume editor: text, tooltip and the Tag
    /// the click handler reads.
    /// </summary>
    public class ToolStripMenuItemCustomized : ToolStripMenuItem
    {
        public ToolStripMenuItemCustomized()
        {
        }

        /// <summary>
        /// A submenu (111 DetectorBuilder groups the detector kinds under their category).
        /// </summary>
        public ToolStripMenuItemCustomized(string text, System.Drawing.Image image, params ToolStripItem[] dropDownItems)
            : base(text, image, dropDownItems)
        {
        }
    }
}
