using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Security;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace BusinessLayer.Security.Tests
{
    /// <summary>
    /// Job 1.2 (change password): the enforced policy's name and password rules.
    /// </summary>
    public class UserAccountPolicyTests
    {
        private sealed class Settings : IPasswordPolicySettings
        {
            public bool IsDefault => false;
            public bool IsPasswordRestrictionEnabled => true;
            public bool IsUserNameRestrictionEnabled => true;
            public int MaximumPasswordAgeDays { get; set; }
            public int MinimumPasswordLength { get; set; } = 8;
            public int PasswordHistoryCount { get; set; }
            public PasswordComplexityRequirements PasswordMustMeetComplexityRequirements { get; set; } = PasswordComplexityRequirements.Password;
            public int MaximumFailedLogonAttempts { get; set; }
            public int ResetFailedLogonAttempsCountAfterMinutes { get; set; }
            public int AccountLockoutDurationMinutes { get; set; }
            public DateTime CalcPasswordExpirationTime(DateTime current) => current;
            public PasswordPolicy ToPasswordPolicy() => null;
            public bool Equals(IPasswordPolicySettings other) => ReferenceEquals(this, other);
        }

        [Test]
        public void ShortPasswordsNeedThreeRulesLongerOnesTwo()
        {
            var policy = new EnforcedUserAccountPolicy(null, new Settings());

            Assert.That(policy.ValidatePassword("Abcd1234", out _), Is.True, "8 chars: upper, lower, digits");
            Assert.That(policy.ValidatePassword("abcde1234", out var error), Is.False, "9 chars: lower, digits only");
            Assert.That(error, Is.Not.Empty);
            Assert.That(policy.ValidatePassword("abcdef1234", out _), Is.True, "10 chars: lower, digits");
            Assert.That(policy.ValidatePassword("Ab1", out _), Is.False, "below the minimum length");
        }

        [Test]
        public void UserNamesNeedDigitsAndAreNotReserved()
        {
            var policy = new EnforcedUserAccountPolicy(null, new Settings());

            Assert.That(policy.ValidateUserName("user12", out _), Is.True);
            Assert.That(policy.ValidateUserName("user1", out _), Is.False, "one digit");
            Assert.That(policy.ValidateUserName("Administrator1", out _), Is.False, "reserved, whatever the case");
        }
    }
}
