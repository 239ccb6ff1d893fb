/*
 * Shows a role's access level for one ACFA entity permission, and narrows the inherited entity
 * properties to ACFA device properties whose parent is that permission's entity name.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class AcfaEntityTypeDescriptor : BaseEntityTypeDescriptor
    {
        private readonly IEntityPermission _entityPermission;

        public AcfaEntityTypeDescriptor(IRole role, IEntityPermission entityPermission, bool isReadOnly)
            : base(false, role, isReadOnly)
        {
            _entityPermission = entityPermission;
        }

        public override string ToString()
        {
            return CurrentAccessValue.ToString();
        }

        /// <summary>
        /// With no permission this falls back to Unspecified (no matter).
        /// </summary>
        public AcfaAccess CurrentAccessValue => (AcfaAccess?)_entityPermission?.Access.AccessValue ?? Contracts.Security.Permissions.AcfaAccess.Unspecified;

        protected override bool Filter(EntityAccessPropertyDescriptor property)
        {
            // Both checks must pass, so a property of another device type, or an ACFA property
            // under a different entity, is left out of this descriptor.
            return property.DeviceType == DeviceType.Acfa && property.Parent == _entityPermission.EntityName;
        }
    }
}
