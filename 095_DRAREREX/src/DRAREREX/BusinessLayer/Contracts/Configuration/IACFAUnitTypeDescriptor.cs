using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Access control unit
    /// </summary>
    public interface IACFAUnitTypeDescriptor : IUnitTypeDescriptor, IBaseObjectDescriptor
    {
        /// <summary>
        /// Device type and idetifier
        /// </summary>
        IDeviceIdentity DeviceIdentity { get; }
    }
}
