/*
 * A serializable set of style values for the device configuration dialog: icons, control sizes, a
 * header font and a group box height. One object serves both style interfaces it implements, and
 * it holds no logic of its own.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    [Serializable]
    public class DeviceConfigurationDialogStyle : IDeviceConfigurationDialogStyle, IGridControlStyle
    {
        public Bitmap NoArchiveIcon { get; set; }
        public Bitmap IndicatorStartedIcon { get; set; }
        public Bitmap IndicatorStoppedIcon { get; set; }
        public Bitmap IpDevicePropertyNeedManualAdjustmentIcon { get; set; }
        public Size ObjectTestingInfoLabelSize { get;
            set; }
        public ThemeFont HeaderTextFont { get; set; }
        public Size TestButtonSize { get; set; }
        public int SensorInformationGroupBoxHeight { get; set; }
        public Bitmap FullDiscoveredDeviceIcon { get; set; }
        public Bitmap ManualDiscoveredDeviceIcon { get; set; }
        public Bitmap UnsupportedDiscoveredDeviceIcon { get; set; }
        public Bitmap CSVFileIcon { get; set; }
        public Size AutoDetectButtonSize { get; set; }
    }
}
