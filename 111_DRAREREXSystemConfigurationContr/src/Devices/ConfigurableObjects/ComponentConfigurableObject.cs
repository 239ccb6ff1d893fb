#region Using Directives

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// Generic tree node for a component unit whose displayed type is supplied by the caller rather
    /// than fixed.
    /// </summary>
    public class ComponentConfigurableObject : BaseUnitConfigurableObject<IUnitTypeDescriptor>, IComponentConfigurableObject
    {
        public ComponentConfigurableObject(IUnitTypeDescriptor componentUnit, DisplayableObjectType displayableObjectType)
            : base(componentUnit, displayableObjectType)
        {
        }
    }
}
