/*
 * Shows a role's access to folder entities whose parent is the given root group.
 */
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class GroupEntitiesTypeDescriptor : BaseEntityTypeDescriptor
    {
        private readonly string _rootGroup;

        public GroupEntitiesTypeDescriptor(IRole role, bool fullAccess, string rootGroup)
            : base(false, role, fullAccess)
        {
            _rootGroup = rootGroup;
        }

        public override void ResetProperties()
        {
            // Returns without resetting until the property collection has been built, and does the
            // same once the descriptor is disposed.
            if (!IsPropertyCollectionInitialized || IsDisposed)
            {
                return;
            }

            base.ResetProperties();
        }

        protected override bool Filter(EntityAccessPropertyDescriptor property)
        {
            return property.DeviceType == DeviceType.Folder && property.Parent == _rootGroup;
        }
    }
}
