/*
 * Presents a domain unit as a configurable object whose display name is read and written through
 * its domain descriptor. On apply, a modified name is copied to the business object before the
 * base apply runs. The object reports itself as always started and never loads children.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.Framework.Utility;
using System;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class DomainConfigurableObject : BaseUnitConfigurableObject<IDomainUnitTypeDescriptor>
    {
        public DomainConfigurableObject(IDomainUnitTypeDescriptor domainUnit) : base(domainUnit, DisplayableObjectType.Domain)
        {
        }

        /// <summary>
        /// The empty override keeps domain nodes out of the base subscription to object activation.
        /// </summary>
        protected override void SubscribeToObjectActivatedService()
        {
            // Do not subscribe to IObjectActivatedService.
        }

        public override String DisplayName
        {
            // Edits are held on the descriptor and reach BusinessObject only in
            // ProcessApplyChanges.
            get { return Descriptor.As<IDomainTypeDescriptor>().DisplayName; }
            set { Descriptor.As<IDomainTypeDescriptor>().DisplayName = value; }
        }

        public override String FullDisplayName => DisplayName;

        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return new DomainTypeDescriptor(BusinessObject);
        }

        public override Boolean IsStarted => true;

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            if (this.IsModified())
            {
                // A blank or whitespace name such as " " is saved as "Default", so a domain never
                // ends up with an empty name.
                BusinessObject.DisplayName = String.IsNullOrWhiteSpace(DisplayName)
                    ? "Default"
                    : DisplayName;
            }

            // The name is set first, so the base apply works with the final value.
            await base.ProcessApplyChanges(progressTracker);
        }

        protected override Boolean ChildrenLoading()
        {
            return false;
        }
    }
}
