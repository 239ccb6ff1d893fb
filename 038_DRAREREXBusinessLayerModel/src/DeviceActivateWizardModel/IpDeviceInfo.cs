/*
 * Holds only a device's name, which the builder fills in for devices that need manual adjustment.
 */
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.BusinessLayer.Model.DeviceActivateWizardModel
{
    public class IpDeviceInfo : IIpDeviceInfo
    {
        /// <summary>
        /// .ctor
        /// </summary>
        public IpDeviceInfo(string name)
        {
            // The name is checked before it is stored, and the private setter keeps it unchanged
            // after construction.
            Name = name.ArgumentNotNullOrEmpty("name");
        }

        /// <summary>
        /// Имя ip устройства.
        /// </summary>
        /// <remarks>
        /// Отображается в UI.
        /// </remarks>
        public string Name
        {
            get; 
            private set;
        }

        /// <summary>
        /// Returns Name, so any display that calls ToString shows the same text as Name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
