/*
 * Grid descriptor for one plugin's permission. Its rows are entity rows whose `Parent` matches the
 * plugin entity's name, and its text is the current `PluginAccess`.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility;
using DynamicData;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class PluginEntityTypeDescriptor : BaseEntityTypeDescriptor
    {
        private readonly IEntityPermission _entityPermission;

        public PluginEntityTypeDescriptor(IRole role, IEntityPermission entityPermission, bool isReadOnly)
            : base(false, role, isReadOnly)
        {
            _entityPermission = entityPermission;
        }

        public override string ToString()
        {
            // Shows the access value's name, for example `NoAccess` when no permission is set.
            return CurrentAccessValue.ToString();
        }

        public PluginAccess CurrentAccessValue
        {
            get
            {
                // A missing permission shows as NoAccess.
                return (PluginAccess?)_entityPermission?.Access.AccessValue ?? PluginAccess.NoAccess;
            }
        }

        protected override bool Filter(EntityAccessPropertyDescriptor property)
        {
             // Compares against the name of the permission given at construction.
             return property.Parent == _entityPermission.EntityName;
        }
    }
}
