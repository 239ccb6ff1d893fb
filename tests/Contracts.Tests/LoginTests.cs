using System;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using Google.Protobuf;
using Norvivio.Bl.Auth;
using NUnit.Framework;
using EAuthenticateCode = Norvivio.Bl.Auth.AuthenticateResponseEx.Types.EAuthenticateCode;

namespace Contracts.Tests
{
    /// <summary>
    /// The login answer of the server (AuthenticationService, reconstructed in protogen/recon) as the client reads it.
    /// </summary>
    [TestFixture]
    public class LoginTests
    {
        [Test]
        public void LoginAnswerReadsIntoAuthenticationResult()
        {
            var userId = Guid.NewGuid();
            var roleId = Guid.NewGuid();
            var sent = new AuthenticateResponseEx
            {
                ErrorCode = EAuthenticateCode.AuthenticateCodePasswordExpired,
                UserId = userId.ToString(),
                TokenName = "auth_token",
                TokenValue = "t-1",
                ExpiresAt = "20240301T140509",
                IsUnrestricted = true,
                CredentialTraits = new CredentialTraits { UsernameMustBeChanged = true, PasswordMustBeChanged = true },
                AuthSecondFactorInfo = new AuthSecondFactorInfo { SessionId = "s-1", Type = ETFAType.GoogleAuthenticator },
            };
            sent.RolesIds.Add(roleId.ToString());

            var result = new AuthenticationResult(AuthenticateResponseEx.Parser.ParseFrom(sent.ToByteArray()));

            Assert.That(result.UserId, Is.EqualTo(userId));
            Assert.That(result.TokenExpiresAtUtc, Is.EqualTo(new DateTime(2024, 3, 1, 14, 5, 9, DateTimeKind.Utc)));
            Assert.That(result.RoleIds, Is.EqualTo(new[] { roleId }));
            Assert.That((result.Token.Key, result.Token.Value), Is.EqualTo(("auth_token", "t-1")));
            Assert.That(result.SecondFactorSessionId, Is.EqualTo("s-1"));
            Assert.That(result.SecondFactorType, Is.EqualTo(ETFAType.GoogleAuthenticator));
            // Both flags set: the "change default credentials" text, not the password one.
            Assert.That(result.GetForceChangeUserCredentialsDescription(),
                Is.EqualTo(StringResources.ChangePasswordDialog_MustChangeDefaultCredentials));
            // The success code that 026 calls Success is the one 046 and 113 call Ok.
            Assert.That(AuthenticateResponseEx.Parser.ParseFrom(new AuthenticateResponseEx { ErrorCode = EAuthenticateCode.Success }.ToByteArray()).ErrorCode,
                Is.EqualTo(EAuthenticateCode.Ok));
        }

        [Test]
        public void AnswerWithoutExpiryOrSecondFactorNeverExpiresAndNeedsNoSecondFactor()
        {
            var result = new AuthenticationResult(new AuthenticateResponseEx { UserId = Guid.Empty.ToString(), ExpiresAt = "soon" });

            Assert.That(result.TokenExpiresAtUtc, Is.EqualTo(DateTime.MaxValue));
            Assert.That(result.SecondFactorType, Is.EqualTo(ETFAType.NotEnabled));
            Assert.That(result.SecondFactorSessionId, Is.Null);
            Assert.That(result.RoleIds, Is.Empty);
        }
    }
}
