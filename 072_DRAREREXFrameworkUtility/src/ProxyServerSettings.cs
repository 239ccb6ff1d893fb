using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The proxy through which the client connects. Two settings are equal when all their values are.
    /// </summary>
    public sealed class ProxyServerSettings
    {
        public enum EProxyMode
        {
            /// <summary>The system's proxy settings.</summary>
            Default,
            NoProxy,
            Http,
            /// <summary>An HTTP proxy that needs a user name and password.</summary>
            HttpAuth,
            /// <summary>The cluster's supervisor node relays the connection.</summary>
            SupervisorProxy
        }

        public EProxyMode ProxyMode { get; set; }

        public string Address { get; set; } = string.Empty;

        public int Port { get; set; }

        public string Username { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public static ProxyServerSettings Empty()
        {
            return new ProxyServerSettings();
        }

        public override bool Equals(object obj)
        {
            return obj is ProxyServerSettings other && ProxyMode == other.ProxyMode && Address == other.Address
                   && Port == other.Port && Username == other.Username && Password == other.Password;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(ProxyMode, Address, Port, Username, Password);
        }
    }
}
