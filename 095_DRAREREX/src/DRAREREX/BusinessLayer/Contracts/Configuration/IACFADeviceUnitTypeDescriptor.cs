using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Descriptor of a device that carries an access control unit and an internal type derived from
    /// its model.
    /// </summary>
    public interface IACFADeviceUnitTypeDescriptor : IUnitTypeDescriptor, IBaseObjectDescriptor
    {
        /// <summary>
        /// Gets the access control unit of the device
        /// </summary>
        IACFAUnitTypeDescriptor ACFA { get; }

        /// <summary>
        /// Gets internal device type by model
        /// </summary>
        String InternalType { get; }
    }
}
