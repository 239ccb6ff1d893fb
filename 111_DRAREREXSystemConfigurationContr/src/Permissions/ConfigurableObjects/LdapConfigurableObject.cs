/*
 * Wraps an LDAP descriptor as a configurable node in the permissions tree, and applying changes
 * persists only that descriptor.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Security;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects
{
    public class LdapConfigurableObject : SecurityObjectConfigurableObject<ILdapTypeDescriptor>
    {
        #region Constructors

        public LdapConfigurableObject(ILdapTypeDescriptor ldap) :
            base(ldap, DisplayableObjectType.Ldap)
        {
        }

        #endregion

        #region Implement BaseConfigurableObject

        protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // Only this descriptor is saved. ApplyChangesForChildren is not called here, so nested
            // nodes are not applied from this node.
            BusinessObject.Save();
        }

        #endregion
    }
}
