/*
 * Shows a host enumeration item as a configurable object whose display name is read from the
 * item's Name; assignments to that name are ignored.
 */
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class HomelessNodeConfigurableObject : BaseConfigurableObject<EnumerationConstraintsItem>
    {
        public HomelessNodeConfigurableObject(EnumerationConstraintsItem hostItem) : base(hostItem, DisplayableObjectType.HostItem)
        {
        }

        public override string DisplayName
        {
            get => BusinessObject.Name;
            set { }
        }
    }
}
