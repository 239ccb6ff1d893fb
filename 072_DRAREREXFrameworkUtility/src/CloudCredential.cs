/*
 * Holds the login data for a cloud account: tokens, certificate, user name, password and whether a
 * second factor is required.
 */
namespace DRAREREX.Framework.Utility
{
    public class CloudCredential
    {
        public string AuthenticationRealm { get; set; }
        public string Certificate { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public bool Is2FARequired { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
