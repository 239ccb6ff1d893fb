/*
 * Base for property-grid descriptors that edit a role's macro permissions. It holds the role, a
 * read-only flag and a settable cache of entity permissions keyed by secured entity.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public abstract class BaseMacroTypeDescriptor : BaseObjectDescriptor
    {
        protected BaseMacroTypeDescriptor(bool isCreating, IRole role, bool isReadOnly)
            : base(isCreating, role)
        {
            IsReadOnly = isReadOnly;
            Role = role;
        }

        public DynamicData.ISourceCache<DRAREREX.BusinessLayer.Contracts.Security.Permissions.IEntityPermission, DRAREREX.BusinessLayer.Contracts.Security.ISecuredEntity> EntityPermissions { get; set; }

        protected bool IsReadOnly { get; private set; }

        protected IRole Role { get; private set; }

        public override void Update(object wrappedObject)
        {
            WrappedObject = wrappedObject;
            // Casts the wrapped object to IRole, so any non-null object that is not a role throws
            // InvalidCastException.
            Role = (IRole)wrappedObject;
        }
        /// <summary>
        /// Intentionally empty: descriptors built on this base add no properties through this
        /// override.
        /// </summary>
        protected override void Update(IList<System.ComponentModel.PropertyDescriptor> objectProperties)
        {
        }
    }
}
