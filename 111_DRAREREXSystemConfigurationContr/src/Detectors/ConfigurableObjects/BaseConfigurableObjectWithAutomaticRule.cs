/*
 * Tracks a unit's editing status together with that of an attached automatic-rules controller, so
 * the pair is reported as one status. The constructor watches the unit and creates a descriptor
 * the first time the unit leaves the Unchanged state. Assigning a controller, any status event
 * from that controller, and every apply all recompute the status through UpdateEditingStatus,
 * which reads HasChanges.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Contracts.Detectors;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;

public abstract class BaseConfigurableObjectWithAutomaticRule<T> : BaseUnitConfigurableObject<T> where T : class, IUnitTypeDescriptor
{
    private IAutoRulesController _autoRulesController;

    public IAutoRulesController AutoRulesController
    {
        get
        {
            return _autoRulesController;
        }
        set
        {
            // A null value throws before the status is recomputed or the handler is attached.
            _autoRulesController = value.ArgumentNotNull("value");
            UpdateEditingStatus();
            _autoRulesController.EditingStatusChanged += automaticRules_EditingStatusChanged;
        }
    }

    protected BaseConfigurableObjectWithAutomaticRule(T unit, DisplayableObjectType displayableObjectType) : base(unit, displayableObjectType)
	{
		// The filter lets a descriptor be created only once: after HasDescriptor turns true, later
		// status changes pass nothing through.
		Cleanup.Add(global::System.Reactive.Linq.Observable.Where(unit.WhenPropertyChanged((T d) => d.EditingStatus), (PropertyValue<T, EditingStatus> p) => p.Value != EditingStatus.Unchanged && !HasDescriptor).Subscribe(delegate
		{
			CreateAndSetDescriptor();
			UpdateEditingStatus();
		}));
	}

	protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
	{
		await base.ProcessApplyChanges(progressTracker);
		UpdateEditingStatus();
	}

	public override void Dispose()
	{
		_autoRulesController?.Dispose();
		_autoRulesController = null;
		base.Dispose();
	}

	protected override EditingStatus HasChanges()
	{
		// Rules are left out while the object is in the Error state or has no controller;
		// otherwise the two statuses are ORed, so a change on either side shows up.
		if (CurrentState != ConfigurableObjectState.Error && AutoRulesController != null)
		{
			return base.HasChanges() | AutoRulesController.EditingStatus;
		}
		return base.HasChanges();
	}

	private void automaticRules_EditingStatusChanged(object sender, global::System.EventArgs e)
	{
		UpdateEditingStatus();
	}
}
