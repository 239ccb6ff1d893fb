/*
 * Stores LDAP connection settings once and builds services from them. The regular service sends
 * its requests through the business layer root. The legacy service connects with the same settings
 * except the search mode.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapServiceFactory
    {
        private readonly string _host;
        private readonly int _port;
        private readonly string _login;
        private readonly string _password;
        private readonly string _baseDn;
        private readonly bool _useSsl;
        private readonly Norvivio.Bl.Security.LDAPServer.Types.SearchMode _searchMode;

        public LdapServiceFactory(string host, int port, string login, string password, string baseDn, bool useSsl, Norvivio.Bl.Security.LDAPServer.Types.SearchMode searchMode)
        {
            _host = host;
            _port = port;
            _login = login;
            _password = password;
            _baseDn = baseDn;
            _useSsl = useSsl;
            _searchMode = searchMode;
        }

        public ILdapService CreateLdapService()
        {
            // The main root is resolved from the service locator at call time, so the business
            // layer provider must already be registered.
            var ldapService = new NblLdapService(ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.MainRoot);
            ldapService.Initialize(_host, _port, _login, _password, _baseDn, _useSsl, _searchMode);
            return ldapService;
        }

        public ILdapService CreateLegacyLdapService()
        {
            // Under Unix the legacy service is refused with NotSupportedException, which leaves
            // CreateLdapService as the only option there.
            if (PortabilityUtils.IsRunUnderUnix)
            {
                throw new System.NotSupportedException();
            }

            return new LegacyLdapService(_host, _port, _login, _password, _baseDn, _useSsl);
        }
    }
}
