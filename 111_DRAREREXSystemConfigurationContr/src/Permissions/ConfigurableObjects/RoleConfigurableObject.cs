/*
 * Wraps a role descriptor as a configurable tree node. Entity permissions are loaded only when the
 * tree asks for children. Uid lookups are limited to direct children of this role, and applying
 * changes saves only the role descriptor.
 */
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using System.Linq;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects
{
    public class RoleConfigurableObject : SecurityObjectConfigurableObject<IRoleTypeDescriptor>
    {
        #region Constructors

        public RoleConfigurableObject(IRoleTypeDescriptor role) :
            base(role, DisplayableObjectType.Role)
        {
        }

        #endregion

        #region Implement BaseConfigurableObject

        public override bool ShouldLoadChildren
        {
            get => base.ShouldLoadChildren;
            set
            {
                // The flag is copied onto the role descriptor, so its entity permissions are
                // required exactly when children should be loaded.
                BusinessObject.LoadEntityPermissionsRequired = value;
                base.ShouldLoadChildren = value;
            }
        }

        public override IConfigurableObject GetItemByUid(string unitUid)
        {
            var allObjects = RootConfigurableObject?.GetItemCollectionByUid(unitUid);
            // One unit uid can match several tree items. Only the one whose direct parent is this
            // role is returned. The result is null if none match or there is no root.
            return allObjects?.FirstOrDefault(item => item.Parent == this);
        }

        protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            BusinessObject.Save();
        }

        #endregion
    }
}
