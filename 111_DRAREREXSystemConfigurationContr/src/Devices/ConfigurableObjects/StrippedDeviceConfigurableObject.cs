/*
 * Presents any unit descriptor as a configurable object of the StrippedDevice display type, adding
 * nothing to the base class.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class StrippedDeviceConfigurableObject : BaseUnitConfigurableObject<IUnitTypeDescriptor>
    {
        public StrippedDeviceConfigurableObject(IUnitTypeDescriptor unit) : base(unit, DisplayableObjectType.StrippedDevice)
        {
        }
    }
}
