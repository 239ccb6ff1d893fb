using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Contracts.Detectors;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.Older
{
    /// <summary>
    /// The older detectors tab's sensor node (DetectorsConfigurationController; the current tab's node of this name
    /// stands on a unit): a sensor of a camera or an IP device, shown through the descriptor of its settings, with its
    /// automatic rules.
    /// </summary>
    public class SensorConfigurableObject : BaseConfigurableObject<IRay>, IAutomaticRulesViewUpdater
    {
        private readonly IAutoRulesController _autoRulesController;

        public SensorConfigurableObject(IAutoRulesController autoRulesController, IRay sensor, ISettings settings, IBaseObjectDescriptor descriptor)
            : base(sensor, sensor.DisplayId, sensor.Name, DisplayableObjectType.Sensor)
        {
            _autoRulesController = Guard.ArgumentNotNull(autoRulesController, "autoRulesController");
            Descriptor = descriptor;
            _autoRulesController.EditingStatusChanged += (sender, e) => UpdateEditingStatus();
        }

        public void UpdateAutomaticRulesView()
        {
            _autoRulesController.DetachView();
            _autoRulesController.AttachView();
        }

        protected override EditingStatus HasChanges()
        {
            return base.HasChanges() | _autoRulesController.EditingStatus;
        }

        public override void Dispose()
        {
            _autoRulesController.Dispose();
            base.Dispose();
        }
    }
}
