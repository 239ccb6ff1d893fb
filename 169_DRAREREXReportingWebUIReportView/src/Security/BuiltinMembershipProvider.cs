using System;
using System.Collections.Specialized;
using System.Web.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Security
{
    /// <summary>
    /// The site's own user: the report system's built-in administrator "rs", whose password is the provider's
    /// "password" attribute in web.config (set there by the administrator, not from the site). The role provider
    /// puts this user into the administrators' role group.
    /// </summary>
    public class BuiltinMembershipProvider : MembershipProvider
    {
        public const string BUILTIN_USER_NAME = "rs";

        private static string _providerName;
        private string _password;

        public static MembershipUser BUILTIN_USER
        {
            get
            {
                return new MembershipUser(_providerName, BUILTIN_USER_NAME, BUILTIN_USER_NAME, null, null, null,
                    true, false, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
            }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            _password = config["password"] ?? string.Empty;
            config.Remove("password");
            base.Initialize(name, config);
            _providerName = Name;
        }

        public override string ApplicationName { get; set; }

        public override bool ValidateUser(string username, string password)
        {
            return isBuiltinUser(username) && password == _password;
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            return isBuiltinUser(username) ? BUILTIN_USER : null;
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            var users = new MembershipUserCollection();
            users.Add(BUILTIN_USER);
            totalRecords = users.Count;
            return users;
        }

        public override string GetUserNameByEmail(string email)
        {
            return null;
        }

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            var users = new MembershipUserCollection();
            if (isBuiltinUser(usernameToMatch))
                users.Add(BUILTIN_USER);
            totalRecords = users.Count;
            return users;
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new MembershipUserCollection();
        }

        public override int GetNumberOfUsersOnline()
        {
            return 0;
        }

        /// <summary>
        /// The built-in user's password lives in web.config; the site does not change it.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            throw new NotSupportedException("The password of the built-in user is set in web.config.");
        }

        public override bool EnablePasswordReset { get { return false; } }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return int.MaxValue; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override int MinRequiredPasswordLength { get { return 0; } }
        public override int PasswordAttemptWindow { get { return 0; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Clear; } }
        public override string PasswordStrengthRegularExpression { get { return string.Empty; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            throw new NotSupportedException();
        }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            throw new NotSupportedException();
        }

        public override string GetPassword(string username, string answer)
        {
            throw new NotSupportedException();
        }

        public override string ResetPassword(string username, string answer)
        {
            throw new NotSupportedException();
        }

        public override void UpdateUser(MembershipUser user)
        {
            throw new NotSupportedException();
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            throw new NotSupportedException();
        }

        public override bool UnlockUser(string userName)
        {
            throw new NotSupportedException();
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            return GetUser(providerUserKey as string, userIsOnline);
        }

        private static bool isBuiltinUser(string username)
        {
            return string.Equals(username, BUILTIN_USER_NAME, StringComparison.OrdinalIgnoreCase);
        }
    }
}
