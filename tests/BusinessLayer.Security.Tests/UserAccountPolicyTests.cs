using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Security;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace BusinessLayer.Security.Tests
{
    /// <summary>
    /// Change password: the enforced policy's name and password rules.
    /// </summary>
    public class UserAccountPolicyTests
    {
        private static SecurityPolicySettings Settings() => new SecurityPolicySettings
        {
            MinimumPasswordLength = 8,
            PasswordMustMeetComplexityRequirements = PasswordComplexityRequirements.UserNameAndPassword
        };

        [Test]
        public void ShortPasswordsNeedThreeRulesLongerOnesTwo()
        {
            var policy = new EnforcedUserAccountPolicy(null, Settings());

            Assert.That(policy.ValidatePassword("Abcd1234", out _), Is.True, "8 chars: upper, lower, digits");
            Assert.That(policy.ValidatePassword("abcde1234", out var error), Is.False, "9 chars: lower, digits only");
            Assert.That(error, Is.Not.Empty);
            Assert.That(policy.ValidatePassword("abcdef1234", out _), Is.True, "10 chars: lower, digits");
            Assert.That(policy.ValidatePassword("Ab1", out _), Is.False, "below the minimum length");
        }

        [Test]
        public void UserNamesNeedDigitsAndAreNotReserved()
        {
            var policy = new EnforcedUserAccountPolicy(null, Settings());

            Assert.That(policy.ValidateUserName("user12", out _), Is.True);
            Assert.That(policy.ValidateUserName("user1", out _), Is.False, "one digit");
            Assert.That(policy.ValidateUserName("Administrator1", out _), Is.False, "reserved, whatever the case");
        }
    
        [Test]
        public void PasswordPolicyComesBackFromTheServerMessage()
        {
            var settings = new SecurityPolicySettings
            {
                PolicyId = "p1", PolicyName = "strict", MinimumPasswordLength = 10, MaximumPasswordAgeDays = 30,
                PasswordHistoryCount = 5, MaximumFailedLogonAttempts = 3, AccountLockoutDurationMinutes = 15,
                PasswordMustMeetComplexityRequirements = PasswordComplexityRequirements.Password, AllowRememberMeFeature = true
            };

            var restored = new SecurityPolicySettings(settings.ToPasswordPolicy());

            Assert.That(restored, Is.EqualTo(settings));
            Assert.That(restored.PasswordMustMeetComplexityRequirements, Is.EqualTo(PasswordComplexityRequirements.Password));
            Assert.That(restored.PolicyName, Is.EqualTo("strict"));
            Assert.That(restored.AllowRememberMeFeature, Is.True);
        }

        [Test]
        public void OlderServersSendComplexityAsAFlag()
        {
            var settings = new SecurityPolicySettings(new PasswordPolicy { PasswordMustMeetComplexityRequirements = true });

            Assert.That(settings.PasswordMustMeetComplexityRequirements, Is.EqualTo(PasswordComplexityRequirements.UserNameAndPassword));
            Assert.That(settings.IsUserNameRestrictionEnabled, Is.True);
        }
    }
}
