/*
 * Controller for an I/O device channel, shown in the dialog's I/O channel control with video
 * preview support; the constructor checks the selected object's type. On selection, removal is
 * enabled only when configuration allows removing IP-server channels and the channel belongs to an
 * IP server.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class IoDeviceChannelController : VideoPreviewSupportedController
    {
        public IoDeviceChannelController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
                                         IDisplayableObject selectedObject, PreviewController previewController, IVideoMonitorModelProxy videoMonitorModel)
            : base(rootConfigurableObject, view, selectedObject, previewController, view.IoDeviceChannelControl, videoMonitorModel)
        {
            CheckSelectedObject(DisplayableObjectType.IoDeviceChannelObject);
        }

        protected override void ProcessDeviceSelection()
        {
            // Otherwise the remove state is left untouched, and the base selection logic is not
            // called.
            if (ConfigurationStorage.AllowIpServerChannelRemove && CheckBelongsToIpServer())
            {
                View.SetObjectRemoveEnabled(true);
            }
        }
    }
}
