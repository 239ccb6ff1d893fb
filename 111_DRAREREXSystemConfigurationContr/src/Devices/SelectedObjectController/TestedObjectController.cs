/*
 * Drives the test button of the device configuration dialog. While started, and only for an object
 * that has a business object, each test request from the button is forwarded to TestObject.
 * TestObject is an empty hook for derived controllers to override.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class TestedObjectController : VideoPreviewSupportedController
    {
        /// <summary>
        /// The root object must also implement IRootConfigurableObject, or the cast throws. The
        /// video monitor model proxy is taken from the service locator.
        /// </summary>
        public TestedObjectController(IViewTuner viewTuner, IConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, PreviewController previewController)
            : base((IRootConfigurableObject)rootConfigurableObject, view, selectedObject, previewController, view.TestButtonControl, ServiceLocator.GetInstance<IVideoMonitorModelProxy>())
        {
        }

        public override void Start()
        {
            if (IsStarted)
                return;

            base.Start();
            // Subscription happens after base.Start. Stop checks the same business object
            // condition before unsubscribing, and it calls base.Stop last.
            if (SelectedConfigurableObject.BusinessObject != null)
                View.TestButtonControl.ObjectTestRequested += view_ObjectTestRequested;
        }

        public override void Stop()
        {
            if (!IsStarted)
                return;

            if (SelectedConfigurableObject.BusinessObject != null)
                View.TestButtonControl.ObjectTestRequested -= view_ObjectTestRequested;

            base.Stop();
        }

        protected virtual void TestObject() { }

        private void view_ObjectTestRequested(object sender, global::System.EventArgs e)
        {
            TestObject();
        }
    }
}
