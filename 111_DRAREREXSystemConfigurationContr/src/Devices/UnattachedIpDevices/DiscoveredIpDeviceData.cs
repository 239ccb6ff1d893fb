using DRAREREX.BusinessLayer.Utility;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    /// <summary>
    /// An IP device found on the network, as the older set-up commands take it: the factory method that creates the
    /// device with its creation parameters, the login they hold, the folder and archive its video goes to.
    /// </summary>
    public class DiscoveredIpDeviceData
    {
        public DiscoveredIpDeviceData(IConfigurableFactoryMethod factoryMethod)
        {
            FactoryMethod = factoryMethod;
        }

        public IConfigurableFactoryMethod FactoryMethod { get; }

        public string Login
        {
            get { return FactoryMethod.CreateParameters.GetPropertyValue<string>("Login"); }
        }

        public string Password
        {
            get { return FactoryMethod.CreateParameters.GetPropertyValue<string>("Password"); }
        }

        /// <summary>
        /// Whether the device tells its firmware itself, so that it is not to be chosen.
        /// </summary>
        public bool IsFirmwareReadOnly { get; set; }

        /// <summary>
        /// The folder of the device's first video stream; none leaves it as it is.
        /// </summary>
        public string VirtualPath { get; set; }

        /// <summary>
        /// The archive the device's cameras record to.
        /// </summary>
        public IArchive Archive { get; set; }

        /// <summary>
        /// How the device's cameras record to the archive, and by which timetable.
        /// </summary>
        public ICameraToArchiveBindingModeItem CameraToArchiveBindingModeItem { get; set; }

        /// <summary>
        /// The device's model ("ExternalArchive" for a device whose own storage is replicated to the archive).
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The permissions each role is granted on the device's cameras, telemetry and microphones.
        /// </summary>
        public IEnumerable<CommonPermissions> CommonPermissions { get; set; }
    }
}
