using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Gradient runs from the lighter grey (238) to the slightly darker grey (221).
    /// </summary>
    public static class BaseArchiveEditorPanelStyles
    {
        /// <summary>
        /// color of first gradient stop
        /// </summary>
        public static readonly Color GradientColorFromColor = Color.FromArgb(238, 238, 238);

        /// <summary>
        /// color of last gradient stop
        /// </summary>
        public static readonly Color GradientColorToColor = Color.FromArgb(221, 221, 221);
    }
}
