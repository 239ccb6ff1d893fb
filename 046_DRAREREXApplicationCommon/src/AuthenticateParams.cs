/*
 * Settable container for a server address, port, cluster node name and the login and password used
 * to authenticate.
 */
namespace DRAREREX.Application.Common
{
    public class AuthenticateParams
    {
        public string Server { get; set; }
        public int Port { get; set; }
        public string ClusterNodeName { get; set; }
        public string Login{ get; set; }
        public string Password{ get; set; }
    }
}
