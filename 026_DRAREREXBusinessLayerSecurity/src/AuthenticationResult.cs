/*
 * Declares an internal class with no state and only an empty constructor.
 */
namespace DRAREREX.BusinessLayer.Security
{
    class AuthenticationResult
    {
        public AuthenticationResult()
        {
        }
    }
}
