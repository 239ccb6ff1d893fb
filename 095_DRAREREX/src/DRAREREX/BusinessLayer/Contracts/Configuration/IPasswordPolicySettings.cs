/*
 * Password and lockout policy settings, comparable for equality, with a complexity level picked
 * from the enum below.
 */
using System;
using Norvivio.Bl.Security;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Levels assigned through PasswordMustMeetComplexityRequirements.
    /// </summary>
    public enum PasswordComplexityRequirements
    {
        None,
        UserNameAndPassword,
        Password
    }

    public interface IPasswordPolicySettings: IEquatable<IPasswordPolicySettings>
    {
        bool IsDefault { get; }

        bool IsPasswordRestrictionEnabled { get; }

        bool IsUserNameRestrictionEnabled { get; }

        int MaximumPasswordAgeDays { get; set; }

        int MinimumPasswordLength { get; set; }

        int PasswordHistoryCount { get; set; }

        PasswordComplexityRequirements PasswordMustMeetComplexityRequirements { get; set; }

        int MaximumFailedLogonAttempts { get; set; }

        int ResetFailedLogonAttempsCountAfterMinutes { get; set; }

        int AccountLockoutDurationMinutes { get; set; }

        /// <summary>
        /// Takes the current time as an argument, so the caller chooses the clock that the expiry
        /// is computed from.
        /// </summary>
        DateTime CalcPasswordExpirationTime(DateTime current);

        /// <summary>
        /// Converts these settings into the PasswordPolicy type of Norvivio.Bl.Security.
        /// </summary>
        PasswordPolicy ToPasswordPolicy();

        bool AllowRememberMeFeature { get; }
    }
}
