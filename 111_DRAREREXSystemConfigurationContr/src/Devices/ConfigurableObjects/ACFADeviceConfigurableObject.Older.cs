/*
 * Wraps an ACFA device unit descriptor as a configurable object whose displayable type is chosen
 * by the caller. The tree image key is picked from the device configuration status.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class ACFADeviceConfigurableObject : BaseUnitConfigurableObject<IACFADeviceUnitTypeDescriptor>
    {
        /// <summary>
        /// Holds the caller-supplied type, which is also passed to the base constructor.
        /// </summary>
        private readonly DisplayableObjectType _acfaDeviceObjectType;

        #region ctor

        public ACFADeviceConfigurableObject(IACFADeviceUnitTypeDescriptor acfaDeviceUnit, DisplayableObjectType acfaDeviceObjectType) 
            : base(acfaDeviceUnit, acfaDeviceObjectType)
        {
            _acfaDeviceObjectType = acfaDeviceObjectType;
        }

        #endregion

        #region public properties

        public EDeviceConfigurationStatus DeviceConfigurationStatus
        {
            get { return EDeviceConfigurationStatus.Unknown; }
        }

        public override string ImageKey
        {
            get
            {
                // An Unknown status keeps the base image key; any other status appends its name to
                // ImageKeyPrefix.
                return DeviceConfigurationStatus == EDeviceConfigurationStatus.Unknown
                    ? base.ImageKey 
                    : ImageKeyPrefix + DeviceConfigurationStatus;
            }
        }

        #endregion
    }
}
