/*
 * Configurable component for a telemetry unit that saves or discards its tag-n-track edits
 * together with the normal apply and cancel.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class TelemetryConfigurableObject
        : ComponentConfigurableObject, ITelemetryConfigurableObject
    {
        public TelemetryConfigurableObject(ITelemetryUnitTypeDescriptor componentUnit)
            : base(componentUnit, DisplayableObjectType.Telemetry)
        {
        }

        public override void CancelChanges()
        {
            // Tag-n-track edits are discarded before the base cancel resets the rest.
            if (BusinessObject is ITelemetryUnitTypeDescriptor device)
            {
                device.CancelTagNTrackChanges();
            }

            base.CancelChanges();
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            if (BusinessObject is ITelemetryUnitTypeDescriptor device)
            {
                // Tag-n-track edits are saved before the base apply runs.
                device.SaveTagNTrackChanges();
            }

            await base.ProcessApplyChanges(progressTracker);
        }
    }
}
