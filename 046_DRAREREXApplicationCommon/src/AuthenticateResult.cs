/*
 * Carries an authentication outcome flag and error text as public fields.
 */
namespace DRAREREX.Application.Common
{
    public class AuthenticateResult
    {
        public bool IsAuthenticated;
        public string AuthenticateError;
    }
}
