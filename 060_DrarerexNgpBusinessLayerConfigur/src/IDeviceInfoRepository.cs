using System;
using System.Collections.Generic;
using System.IO;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser
{
    /// <summary>
    /// Provides access to device info repository.
    /// </summary>
    public interface IDeviceInfoRepository
    {
        /// <summary>
        /// Registers device info from xml.
        /// </summary>
        /// <param name="xmlStream">xml stream.</param>
        void RegisterDeviceInfo(Stream xmlStream);

        /// <summary>
        /// Gets device type.
        /// </summary>
        /// <param name="driverName">Driver name.</param>
        /// <param name="version">Driver version.</param>
        /// <param name="model">Model.</param>
        /// <returns><see cref="DeviceInfo.DeviceType"/>instance.</returns>
        DeviceType GetDeviceType(string driverName, Version version, string model);

        /// <summary>
        /// Gets detector type.
        /// </summary>
        /// <param name="driverName">Driver name.</param>
        /// <param name="version">Driver version.</param>
        /// <param name="name">Detector name.</param>
        /// <returns><see cref="DetectorType"/>instance.</returns>
        DetectorType GetDetectorType(string driverName, Version version, string name);

        /// <summary>
        /// Gets all detector types.
        /// </summary>
        IEnumerable<DetectorType> DetectorTypes { get; }

        /// <summary>
        /// Gets all device types.
        /// </summary>
        IEnumerable<DeviceType> DeviceTypes { get; }
    }
}
