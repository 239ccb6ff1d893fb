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

        /// <summary>
        /// The unit's link to a camera is one of its properties in the grid; a camera of the older business layer
        /// names none of the units, so there is nothing to link here.
        /// </summary>
        public garvito.ngp.BusinessLayer.ICamera SelectedCamera { set { } }
    }
}
