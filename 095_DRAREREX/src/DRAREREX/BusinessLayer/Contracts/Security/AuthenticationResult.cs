/*
 * Turns an authentication outcome into one object, either from a bare result code or from a full
 * server response. Token, user, roles, expiry and second-factor details are filled in only when a
 * response is given. GetForceChangeUserCredentialsDescription then reads the code and the
 * credential traits to pick the text that explains why credentials must change.
 */
using System;
using System.Linq;
using Norvivio.Bl.Auth;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Entry = Grpc.Core.Metadata.Entry;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public class AuthenticationResult
    {
        /// <summary>
        /// Error-only results still get an empty CredentialTraits, so callers can read traits
        /// without a null check.
        /// </summary>
        public AuthenticationResult(AuthenticateResponseEx.Types.EAuthenticateCode errorCode)
        {
            AuthenticateCode = errorCode;
            CredentialTraits = new CredentialTraits();
        }

        public AuthenticationResult(AuthenticateResponseEx.Types.EAuthenticateCode errorCode, string supervisorVerificationCode)
        {
            AuthenticateCode = errorCode;
            CredentialTraits = new CredentialTraits();
            SupervisorVerificationCode = supervisorVerificationCode;
        }

        public AuthenticationResult(AuthenticateResponseEx response)
        {
            UserId = response.UserId.ToGuid();
            AuthenticateCode = response.ErrorCode;
            // If the timestamp fails to parse, the expiry becomes DateTime.MaxValue, so the token
            // is treated as never expiring.
            TokenExpiresAtUtc = response.ExpiresAt.TryParseTimestamp(out var expiresAt) ? expiresAt : DateTime.MaxValue;
            // The token is kept as a gRPC metadata entry built from the response's name and value.
            Token = new Entry(response.TokenName, response.TokenValue);
            IsUnrestricted = response.IsUnrestricted;
            RoleIds = response.RolesIds.Select(s => s.ToGuid()).ToArray();
            // A missing traits object falls back to an empty one, as in the other constructors.
            CredentialTraits = response.CredentialTraits ?? new CredentialTraits();
            SecondFactorSessionId = response.AuthSecondFactorInfo?.SessionId;
            // With no second-factor info, the session id is null and the type is NotEnabled.
            SecondFactorType = response.AuthSecondFactorInfo?.Type ?? ETFAType.NotEnabled;
        }

        public Entry Token { get; }
        public string SecondFactorSessionId { get; }
        public ETFAType SecondFactorType { get; }
        public string SupervisorVerificationCode { get; }
        public Guid UserId { get; }
        public Guid[] RoleIds { get; }
        public bool IsUnrestricted { get; }
        /// <summary>
        /// This is the only property with a public setter, so the code can be changed after
        /// construction.
        /// </summary>
        public AuthenticateResponseEx.Types.EAuthenticateCode AuthenticateCode { get; set; }
        public DateTime TokenExpiresAtUtc { get; }
        public CredentialTraits CredentialTraits { get; }

        public string GetForceChangeUserCredentialsDescription()
        {
            var description = StringResources.ChangePasswordDialog_PasswordExpired;

            // Any code other than the two handled below keeps the default password-expired text.
            switch (AuthenticateCode)
            {
                case AuthenticateResponseEx.Types.EAuthenticateCode.AuthenticateCodePasswordExpired:
                    // Example: UsernameMustBeChanged true and PasswordMustBeChanged false gives
                    // the invalid-username text; both true gives the default-credentials text;
                    // neither gives the expired text.
                    if (CredentialTraits.UsernameMustBeChanged && !CredentialTraits.PasswordMustBeChanged)
                    {
                        description = StringResources.ChangePasswordDialog_MustChangeInvalidUsername;
                    }
                    else if (CredentialTraits.UsernameMustBeChanged && CredentialTraits.PasswordMustBeChanged)
                    {
                        description = StringResources.ChangePasswordDialog_MustChangeDefaultCredentials;
                    }
                    else if (CredentialTraits.PasswordMustBeChanged)
                    {
                        description = StringResources.ChangePasswordDialog_MustChangeInvalidPassword;
                    }
                    else
                    {
                        description = StringResources.ChangePasswordDialog_PasswordExpired;
                    }
                    break;

                case AuthenticateResponseEx.Types.EAuthenticateCode.AuthenticateCodePasswordInvalid:
                    description = StringResources.ChangePasswordDialog_MustChangeInvalidPassword;
                    break;
            }

            return description;
        }
    }
}
