/*
 * Checks user names and passwords against the security manager: names must pass the account policy
 * and be unused by other users, and password changes compare the new password with its
 * confirmation and, when authenticated, the current one.
 */
using Norvivio.Bl.Auth;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.Security
{
    public class UserPasswordChangeValidator
    {
        private readonly ISecurityManager _securityManager;

        public UserPasswordChangeValidator(ISecurityManager securityManager)
        {
            _securityManager = securityManager;
        }

        public bool ValidateUserName(Guid userSid, string userName, out string error)
        {
            // Uniqueness is checked only if the policy accepts the name, so error comes from
            // whichever check fails first.
            return _securityManager.UserAccountPolicy.ValidateUserName(userName, out error)
                && checkUserNameUnique(userSid, userName, out error);
        }

        public bool ValidatePassword(Guid userSid, string password, out string error)
        {
            return _securityManager.UserAccountPolicy.ValidatePassword(userSid, password, out error);
        }

        private bool checkUserNameUnique(Guid userSid, string userName, out string error)
        {
            // Names are compared with case-sensitive ==. The user's own record is excluded, so
            // keeping an unchanged name passes.
            error = getOtherUsers(userSid).Any(user => user.Name == userName) ?
                StringResources.UserNamePropertyDescriptor_IncorrectUserName : null;

            return error == null;
        }

        private IEnumerable<IUser> getOtherUsers(Guid currentUserSid)
        {
            return _securityManager.Users.Where(u => u.Sid != currentUserSid);
        }

        public bool ValidatePassword(string currentPassword, string newPassword, string confirmation, bool isAuthenticated, out string error)
        {
            // The current password is verified even when isAuthenticated is false, though the
            // result is then ignored.
            var checkResult = _securityManager.VerifyCurrentUserPassword(currentPassword);

            // Read as mismatch || (isAuthenticated && check != Ok). Example: new and confirmation
            // both "a", authenticated, wrong current password gives the mismatch message.
            error = newPassword != confirmation || isAuthenticated && checkResult != AuthenticateResponseEx.Types.EAuthenticateCode.Ok
                ? StringResources.Global_PasswordAndItsConfirmationDoNotMatch : null;

            return string.IsNullOrEmpty(error);
        }
    }
}
