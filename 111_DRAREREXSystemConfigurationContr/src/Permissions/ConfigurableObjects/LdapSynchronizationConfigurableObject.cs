/*
 * Wraps an LDAP synchronization descriptor as a configurable tree node. Applying changes saves the
 * descriptor first, then applies its child nodes.
 */
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects
{
    public class LdapSynchronizationConfigurableObject : SecurityObjectConfigurableObject<ILdapSynchronizationTypeDescriptor>
    {
        #region Constructors

        public LdapSynchronizationConfigurableObject(ILdapSynchronizationTypeDescriptor synchronization) :
            base(synchronization, DisplayableObjectType.LdapSynchronization)
        {
        }

        #endregion

        #region Implement BaseConfigurableObject

        protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            BusinessObject.Save();

            // This runs after Save, so the parent is persisted before its children. Awaiting it
            // means this task completes only when the children have been applied.
            await ApplyChangesForChildren(progressTracker);
        }

        #endregion
    }
}
