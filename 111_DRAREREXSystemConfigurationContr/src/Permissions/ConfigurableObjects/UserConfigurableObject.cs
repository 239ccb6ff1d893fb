/*
 * Wraps a user descriptor as a configurable node whose apply step saves only the user. It also
 * watches property edits: when the password changes while the user is not yet forced to change it,
 * it unlocks the read-only must-change-password property so that option can be set.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects
{
    public class UserConfigurableObject : SecurityObjectConfigurableObject<IUserTypeDescriptor>
    {
        #region Constructors

        public UserConfigurableObject(IUserTypeDescriptor user) :
            base(user, DisplayableObjectType.User)
        {
        }

        #endregion

        #region Override SecurityObjectConfigurableObject

        protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            BusinessObject.Save();
        }

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // This reacts only when the password is Changed or Invalid and MustChangePassword is
            // currently false.
            if (!BusinessObject.MustChangePassword &&
                e.PropertyDescriptor.Name == PropertyName.Password &&
                e.PropertyDescriptor.EditingStatus.In(EditingStatus.Changed, EditingStatus.Invalid))
            {
                var property = BusinessObject[PropertyName.MustChangePassword];
                // The property is unlocked only if it exists, wraps a
                // MustChangePasswordPropertyDescriptor and is read-only. Otherwise nothing
                // changes.
                if (property.HasValue &&
                    property.Value.WrappedProperty is MustChangePasswordPropertyDescriptor mustChangePassword &&
                    property.Value.IsReadOnly)
                {
                    mustChangePassword.SetReadOnly(false);
                }
            }

            // Base handling runs after any unlock, on every path.
            base.OnObjectPropertyChanged(descriptor, e);
        }

        #endregion
    }
}
