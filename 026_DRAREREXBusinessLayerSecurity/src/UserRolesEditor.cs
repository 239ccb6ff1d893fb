/*
 * Property grid editor for a user's roles. It opens a list dialog of the roles known to the role
 * type converter, skipping roles marked as removing. It then applies only the difference between
 * the old and new selection through AddRole and RemoveRole. Both the edit style and EditValue
 * block the case where the edited user is the current user, so users cannot change their own
 * roles. For the user whose Sid equals RootUserId, AdminRoleId is passed to the dialog as a
 * disabled value.
 */
using System;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Security
{
    public class UserRolesEditor : UITypeEditor
    {
        /// <summary>
        /// Fixed identifiers: RootUserId is compared with the edited user's Sid, and AdminRoleId is
        /// the role disabled for that user.
        /// </summary>
        private static readonly Guid RootUserId = new Guid("328e3874-4a33-9dd1-29eb-44c37a44121c");
        private static readonly Guid AdminRoleId = new Guid("9745b902-2a36-4035-bdd6-012e0dae66c0");

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var oldValue = value;

            if (context != null)
            {
                var userTypeDescriptor = context.Instance as IUserTypeDescriptor;

                // When the edited user is the current user, the value is returned untouched before
                // any dialog opens.
                if (userTypeDescriptor?.SecurityManager.CurrentUser != null && userTypeDescriptor.Sid == userTypeDescriptor.SecurityManager.CurrentUser.Sid)
                {
                    return oldValue;
                }
            }

            if (context?.Instance == null || provider == null)
            {
                return oldValue;
            }

            // Each missing prerequisite, whether the editor service, a user descriptor or a
            // RoleTypeConverter, returns the value unchanged without showing anything.
            if (!(provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService edSvc))
            {
                return oldValue;
            }

            if (!(context.Instance is IUserTypeDescriptor typeDescriptor))
            {
                return oldValue;
            }

            if (!(typeDescriptor.RoleTypeConverter is RoleTypeConverter roleTypeConverter))
            {
                return oldValue;
            }

            // The dialog receives pairs of role Sid and name, and roles flagged as being removed
            // are excluded.
            var roles = roleTypeConverter.Roles.Where(r => !r.IsRemoving).Select(role => new Pair<Guid, string>(role.Sid, role.Name)).ToList();

            using (var listValueEditorDialog = ((IWinFormsControlsFactory)ServiceLocator.GetInstance<IUIControlsFactory>()).CreateListValueEditorDialog(roles, typeDescriptor.Roles))
            {
                listValueEditorDialog.Title = StringResources.PermissionConfigurationDialog_RoleGroupNodeValue;

                if (typeDescriptor.Sid == RootUserId)
                {
                    listValueEditorDialog.DisabledValues = new Guid[] { AdminRoleId };
                }

                // Cancelling or closing the dialog without OK keeps the old roles, and nothing is
                // added or removed.
                if (edSvc.ShowDialog(listValueEditorDialog.Control as Form) != DialogResult.OK)
                {
                    return oldValue;
                }

                var newRoles = listValueEditorDialog.SelectedValues;

                var oldRoles = typeDescriptor.Roles;

                // Only the difference is applied: for example, old roles {A, B} and new {B, C} add
                // C, remove A and leave B alone.
                newRoles.Except(oldRoles).ForEach(typeDescriptor.AddRole);
                oldRoles.Except(newRoles).ForEach(typeDescriptor.RemoveRole);

                // Returns the selected identifiers so the grid stores them as the new property
                // value.
                oldValue = newRoles;
            }

            return oldValue;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context?.Instance is IUserTypeDescriptor userTypeDescriptor)
            {
                // None hides the editor button when the edited user is the current user, which
                // matches the early return in EditValue.
                if (userTypeDescriptor.SecurityManager.CurrentUser != null && userTypeDescriptor.Sid == userTypeDescriptor.SecurityManager.CurrentUser.Sid)
                {
                    return UITypeEditorEditStyle.None;
                }
            }

            if (context?.Instance is IUserTypeDescriptor)
            {
                // Any other user gets a modal dialog, and instances that are not user descriptors
                // fall back to the base style.
                return UITypeEditorEditStyle.Modal;
            }

            return base.GetEditStyle(context);
        }
    }
}
