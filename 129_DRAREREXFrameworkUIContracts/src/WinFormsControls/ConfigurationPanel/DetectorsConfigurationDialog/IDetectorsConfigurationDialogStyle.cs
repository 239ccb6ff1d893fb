/*
 * Extends the grid style with an edit status icon and the detector event strip's size.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public interface IDetectorsConfigurationDialogStyle : DeviceConfigurationDialog.IGridControlStyle
    {
        Bitmap EditStatusIcon { get; }
        
        Size DetectorEventStripSize { get; }
    }
}
