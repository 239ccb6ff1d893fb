/*
 * Gives each top-level security branch a root node with a plain object as its business object. Uid
 * lookups are restricted to that branch.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using System;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects
{
    public class RootSecurityConfigurableObject : BaseConfigurableObject<object>
    {
        public RootSecurityConfigurableObject(string displayId, string displayName, DisplayableObjectType displayableObjectType) :
            base(new object(), displayId, displayName, displayableObjectType)
        {
        }

        public override IConfigurableObject GetItemByUid(string unitUid)
        {
            var allObjects = RootConfigurableObject?.GetItemCollectionByUid(unitUid);
            // Among all items sharing the uid, this picks the one whose ancestor of this root's
            // own Type is this root, so matches in other branches are ignored.
            return allObjects?.FirstOrDefault(item => item.GetParentOfType(Type) == this);
        }
    }
}
