/*
 * Defines an I/O device as a device-component unit type descriptor with no behaviour of its own.
 * The constructor passes the config unit, domain, display mode and parent straight to the base.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class IoDeviceUnitTypeDescriptor : DeviceComponentUnitTypeDescriptor
    {
        public IoDeviceUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
        }
    }
}
