/*
 * Drives the device configuration dialog when a telemetry object is selected and lets it be
 * tested. The constructor takes the selected configurable object's business object as ITelemetry,
 * logs and asserts when it is not one, and checks that the selection is of telemetry type.
 * TestObject runs the telemetry's own test and registers any exception instead of letting it
 * propagate.
 */
using System;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class TelemetryController : TestedObjectController
    {
        private readonly ITelemetry _telemetry;

        public TelemetryController(
            IViewTuner viewTuner,
            IConfigurableObject rootConfigurableObject,
            IDeviceConfigurationDialog view,
            IDisplayableObject selectedObject,
            PreviewController previewController)
            : base(viewTuner, rootConfigurableObject, view, selectedObject, previewController)
        {
            // A wrong object type gives null here rather than throwing, which the guard below
            // reports.
            _telemetry = SelectedConfigurableObject.BusinessObject as ITelemetry;

            Guard.LogAndAssert(_telemetry != null, "[TelemetryController] Selected ITelemetry is null.");
            CheckSelectedObject(DisplayableObjectType.Telemetry);
        }

        protected override void TestObject()
        {
            try
            {
                _telemetry.Test();
            }
            catch (Exception ex)
            {
                // A failed test is only registered, so the exception does not escape to the
                // caller.
                Guard.RegisterException(ex, "[TelemetryController]: Can't test telemetry");
            }
        }
    }
}
