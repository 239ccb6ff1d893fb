/*
 * Describes a role's access to camera-type entities by reading one entity permission. The current
 * access is shown as a CameraAccess value and falls back to NoAccess when there is no permission.
 * Only camera, microphone and telemetry properties whose parent matches the permission's entity
 * name pass the filter.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>Дескриптор разрешений устройств.</summary>
    public sealed class CameraEntityTypeDescriptor : BaseEntityTypeDescriptor
    {
        /// <summary>
        /// A null permission makes CurrentAccessValue report NoAccess.
        /// </summary>
        private readonly IEntityPermission _entityPermission;

        /// <summary />
        public CameraEntityTypeDescriptor(IRole role, IEntityPermission entityPermission, bool isReadOnly) :
            base(false, role, isReadOnly)
        {
            // Stored as given; both CurrentAccessValue and Filter read it later.
            _entityPermission = entityPermission;
        }

        /// <summary />
        public override string ToString() => CurrentAccessValue.ToString();

        /// <summary />
        public CameraAccess CurrentAccessValue => (CameraAccess?)_entityPermission?.Access.AccessValue ?? CameraAccess.NoAccess;

        /// <summary />
        protected override bool Filter(EntityAccessPropertyDescriptor property) =>
                property.DeviceType.In(DeviceType.Camera, DeviceType.Microphone, DeviceType.Telemetry) &&
                property.Parent == _entityPermission.EntityName;
    }
}
