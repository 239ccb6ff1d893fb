/*
 * Shared helpers for entity permission providers. They resolve the access point string for a unit
 * or a node, and map a unit type to the device type used in permission checks. CurrentUser is a
 * plain settable property with no logic here. ApplyInitialPermissions is an empty hook that
 * subclasses may override.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.Utility;

using Logger = DRAREREX.Framework.BaseUtils.Logging.Log;
using ILogger = DRAREREX.Framework.BaseUtils.Logging.ILogger;

namespace DRAREREX.BusinessLayer.Security
{
    public abstract class BaseEntityPermissionsProvider
    {
        /// <summary>
        /// Builds a logger tagged with this instance on every access instead of keeping one.
        /// </summary>
        protected ILogger Log => Logger.WithContext(this);

        public IUser CurrentUser { get; set; }

        public virtual void ApplyInitialPermissions(
            IRole role,
            IReadOnlyCollection<IEntityPermission> permissions)
        {
        }

        public string GetAccessPoint(IUnitTypeDescriptor unit)
        {
            var ipDeviceUnit = unit as IIpDeviceUnitTypeDescriptor;
            // An IP device flagged as a simple camera uses its simple-camera access point. Every
            // other unit uses AccessPoint, including IP devices that are not simple cameras and
            // units that do not implement the IP device interface.
            return ipDeviceUnit == null || !ipDeviceUnit.IsSimpleCamera ? unit.AccessPoint : ipDeviceUnit.SimpleCameraAccessPoint;
        }

        /// <summary>
        /// For example, node name Server1 gives hosts/Server1, and a null name gives only the
        /// prefix.
        /// </summary>
        public string GetNodeAccessPoint(string nodeName) => "hosts/" + nodeName;

        /// <summary>
        /// A device and a video channel both map to Camera. Any unit type not listed throws
        /// ArgumentException.
        /// </summary>
        public DeviceType GetDeviceType(UnitType unitType)
        {
            if (unitType == UnitType.Node)
            {
                return DeviceType.Host;
            }

            if (unitType == UnitType.DeviceIpint || unitType == UnitType.VideoChannel)
            {
                return DeviceType.Camera;
            }

            if (unitType == UnitType.Microphone)
            {
                return DeviceType.Microphone;
            }

            if (unitType == UnitType.Archive)
            {
                return DeviceType.Archive;
            }

            if (unitType == UnitType.Telemetry)
            {
                return DeviceType.Telemetry;
            }

            if (unitType == UnitType.Domain)
            {
                return DeviceType.Domain;
            }

            // Both the ACFA unit and every member of UnitType.AcfaDevices map to the single ACFA
            // device type.
            if (unitType == UnitType.Acfa || UnitType.AcfaDevices.Contains(unitType))
            {
                return DeviceType.Acfa;
            }

            if (unitType == UnitType.Plugin)
            {
                return DeviceType.Plugin;
            }

            throw new System.ArgumentException($"Value {unitType} is not supported.");
        }
    }
}
