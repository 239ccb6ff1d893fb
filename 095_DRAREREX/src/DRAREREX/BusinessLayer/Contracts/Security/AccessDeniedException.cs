/*
 * An exception that carries an authentication result code along with its message, and optionally
 * second-factor session details.
 */
using System;
using Norvivio.Bl.Auth;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public class AccessDeniedException : Exception
    {
        public AuthenticateResponseEx.Types.EAuthenticateCode Code { get; private set; }
        public string SecondFactorSessionId { get; private set; }
        public ETFAType SecondFactorType { get; private set; }

        /// <summary>
        /// This constructor leaves SecondFactorSessionId null and SecondFactorType at the enum's
        /// default value.
        /// </summary>
        public AccessDeniedException(AuthenticateResponseEx.Types.EAuthenticateCode code, string message) : base(message)
        {
            Code = code;
        }

        /// <summary>
        /// Setters are private, so these constructors are the only place the three values are set.
        /// </summary>
        public AccessDeniedException(AuthenticateResponseEx.Types.EAuthenticateCode code, string message, string secondFactorSessionId, ETFAType secondFactorType) : base(message)
        {
            Code = code;
            SecondFactorSessionId = secondFactorSessionId;
            SecondFactorType = secondFactorType;
        }
    }
}
