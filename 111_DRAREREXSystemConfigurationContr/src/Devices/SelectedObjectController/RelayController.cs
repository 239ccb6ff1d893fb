/*
 * Controls the relay selected in the device configuration dialog and runs its test through the
 * flow inherited from TestObjectController. When a camera is set, the relay is found among that
 * camera's relays by matching its name to the descriptor's access point. When the relay sits under
 * a camera, the dialog's video preview is attached to the test button control on Start and removed
 * on Stop.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class RelayController : TestObjectController
    {
        private IRelay _relay;
        private IDeviceConfigurationDialog _view => View;
        private readonly ITestButtonControl _testButtonControl;

        public RelayController(IRootConfigurableObject rootConfigurableObject,
                               IDeviceConfigurationDialog view,
                               IDisplayableObject selectedObject,
                               PreviewController previewController,
                               IVideoMonitorModelProxy model)
            : base(rootConfigurableObject, view, selectedObject, previewController, view.TestButtonControl, model)
        {
            _testButtonControl = view.TestButtonControl;

            // Construction fails through CheckSelectedObject when the selected object is not a
            // Relay.
            CheckSelectedObject(DisplayableObjectType.Relay);
        }


        public override void Start()
        {
            base.Start();
            // The preview is attached only when some ancestor is a camera.
            if (SelectedConfigurableObject.GetParentOfType(DisplayableObjectType.Camera) != null)
                _testButtonControl.AddPreview(_view.VideoPreview);
            _testButtonControl.SetCaptionAndTooltipForTestButton(StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_Text,
                                                                 StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_ToolTip);
        }

        protected override void SetCamera(ICameraAdapter camera)
        {
            // Takes the first relay whose Name equals the access point. The result is null when
            // none matches or when the business object is not a unit descriptor, and
            // TestObjectAsync then only logs.
            _relay = SelectedConfigurableObject.BusinessObject is IUnitTypeDescriptor relayDescriptor
                ? camera.Relays.FirstOrDefault(relay => relay.Name == relayDescriptor.AccessPoint)
                : null;
            base.SetCamera(camera);
        }

        protected override void ProcessDeviceSelection()
        {
            _testButtonControl.TestComponentEnabled = IsComponentActivated();
            // Unlike the notifier, removal here requires both the storage setting and an IP server
            // ancestor.
            if (ConfigurationStorage.AllowIpServerChannelRemove && CheckBelongsToIpServer())
            {
                View.SetObjectRemoveEnabled(true);
            }
        }

        public override void Stop()
        {
            // The preview is removed before base.Stop releases the subscriptions.
            _testButtonControl.RemovePreview();
            base.Stop();
        }

        protected override async Task TestObjectAsync()
        {
            if (_relay == null)
            {
                Log.Error("Selected IRelay is null.");
                return;
            }

            // Test failures are logged and not rethrown, so the caller sees a completed task.
            try
            {
                await _relay.TestAsync().ConfigureAwait(false);
            }
            catch (global::System.Exception ex)
            {
                Log.Error(ex, "Can't test relay");
            }
        }
    }
}
