/*
 * Sensor object with automatic rules. It refuses to apply changes while its descriptor or its
 * rules controller reports invalid.
 */
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;

public class SensorConfigurableObject : BaseConfigurableObjectWithAutomaticRule<IUnitTypeDescriptor>
{
	public SensorConfigurableObject(IUnitTypeDescriptor unit) : base(unit, DisplayableObjectType.Sensor)
	{
	}

	protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
	{
		// When invalid, an error is logged and the method returns without applying, so the base
		// apply and its status update are skipped.
		if (HasDescriptor && !Descriptor.IsValid() || AutoRulesController != null && !AutoRulesController.IsValid())
		{
			Log.Error("Can not apply changes for invalid automatic rules.");
		}
		else
		{
			await base.ProcessApplyChanges(progressTracker);
		}
	}
}
