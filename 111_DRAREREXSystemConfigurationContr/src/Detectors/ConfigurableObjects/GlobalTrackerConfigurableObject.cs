/*
 * Configuration node for a global tracker unit. Its cancel step also rolls back the unit's global
 * tracker source children, and it reports itself as loading until the unit's available maps are
 * loaded.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Detectors;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    public class GlobalTrackerConfigurableObject : BaseUnitConfigurableObject<IGlobalTrackerUnitTypeDescriptor>
    {
        public GlobalTrackerConfigurableObject(IGlobalTrackerUnitTypeDescriptor unit) : base(unit, DisplayableObjectType.GlobalTracker)
        {
        }

        public override void CancelChanges()
        {
            // ToList takes a snapshot, so removing children on the next line does not change the
            // sequence being walked afterwards.
            var allGlobalTrackerSources = BusinessObject.Units.OfType<IGlobalTrackerSourceUnitTypeDescriptor>().ToList();
            // Sources added during this session are dropped outright; for example, with three
            // sources of which one is still IsCreating, that one is removed and the other two are
            // reset.
            BusinessObject.RemoveChildren(allGlobalTrackerSources.Where(unit => unit.IsCreating));

            allGlobalTrackerSources
                .Where(unit => !unit.IsCreating)
                .ForEach(unit => 
                {
                    // Existing sources get their properties back and lose any pending removal mark
                    // before the base class cancels the remaining changes.
                    unit.ResetProperties();
                    unit.IsRemoving = false;
                });

            base.CancelChanges();
        }

        /// <summary>
        /// True while the base is loading or the unit's maps have not finished loading.
        /// </summary>
        public override bool IsLoading => base.IsLoading || !BusinessObject.IsAvailableMapsLoaded;
    }
}
