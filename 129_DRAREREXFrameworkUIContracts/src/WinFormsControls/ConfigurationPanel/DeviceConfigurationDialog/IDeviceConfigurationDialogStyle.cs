/*
 * Extends the grid style with the device dialog's icons, sizes and one height. The icons cover no
 * archive, manual adjustment and discovered device kinds, plus a CSV icon, the only settable one.
 * The sizes are for the testing label and the test and auto-detect buttons, and the height is for
 * the sensor group box.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IDeviceConfigurationDialogStyle : IGridControlStyle
    {
        Bitmap NoArchiveIcon { get; }

        Bitmap IpDevicePropertyNeedManualAdjustmentIcon { get; }

        Size ObjectTestingInfoLabelSize { get; }

        Size TestButtonSize { get; }

        int SensorInformationGroupBoxHeight { get; }

        Bitmap FullDiscoveredDeviceIcon { get; }

        Bitmap ManualDiscoveredDeviceIcon { get; }

        Bitmap UnsupportedDiscoveredDeviceIcon { get; }

        Bitmap CSVFileIcon { get; set; }

        Size AutoDetectButtonSize { get; }
    }
}
