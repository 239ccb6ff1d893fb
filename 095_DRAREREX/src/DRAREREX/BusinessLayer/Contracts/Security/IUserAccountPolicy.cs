/*
 * User account rules: proposes a new account name, validates user names and passwords (returning
 * false plus an error text), and lists all requirements as text.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IUserAccountPolicy
    {
        string GetNewUserAccountName();
        bool ValidateUserName(string userName, out string error);
        bool ValidatePassword(Guid userSid, string password, out string error);
        bool ValidatePassword(string password, out string error);
        string GetAllRequirements(bool usernameMustBeChanged = false, bool passwordMustBeChanged = false);
    }
}
