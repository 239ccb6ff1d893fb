// Stand-in for the platform's host agent and domain (garvito.ru.InfraServer.HostAgent, Domain) of a single host:
// the agent names its node, tells the platform it runs on and gives the domain; the domain has this host only,
// always running; its trader is the host's LookupImpl. Joining hosts (tickets) and transactions are not served.
using System;
using Ch.Elca.Iiop.Idl;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.Domain_package;
using omg.org.CORBA;

namespace InfraServer {

    public class HostAgentImpl : MarshalByRefObject, HostAgent {
        private readonly string _node;
        private readonly DomainImpl _domain;
        private readonly omg.org.CosTrading.Lookup _trader;
        private string _friendlyName;

        public HostAgentImpl(string node, DomainImpl domain, omg.org.CosTrading.Lookup trader) {
            _node = node;
            _domain = domain;
            _trader = trader;
            _friendlyName = node;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        public string NodeName { get { return _node; } }
        public string HostName { get { return _node; } }

        public Domain GetDomain() {
            return _domain;
        }

        public bool GetDomainActivationStatus() {
            return true;
        }

        /// <summary>This machine: its system ("linux" or "win32"), release, version and architecture, and the agent's version.</summary>
        public PlatformInfo GetPlatformInfo() {
            OperatingSystem os = Environment.OSVersion;
            string sysName = os.Platform == PlatformID.Unix || os.Platform == PlatformID.MacOSX ? "linux" : "win32";
            string machine = Environment.Is64BitOperatingSystem ? "x86_64" : "x86";
            string version = typeof(HostAgentImpl).Assembly.GetName().Version.ToString();
            return new PlatformInfo(sysName, os.Version.ToString(), os.VersionString, machine, Environment.MachineName, version, new NameValuePair[0]);
        }

        /// <summary>True for this host (by its node name, or an empty name).</summary>
        public bool IsActive(string sRemoteHostName) {
            return string.IsNullOrEmpty(sRemoteHostName) || sRemoteHostName == _node;
        }

        public int TimeZone { get { return (int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes; } }

        public int GetTimeZoneOffset(long time) {
            return (int)TimeZoneInfo.Local.GetUtcOffset(DateTimeOffset.FromUnixTimeSeconds(time).UtcDateTime).TotalMinutes;
        }

        public string GetFriendlyName() {
            return _friendlyName;
        }

        public void SetFriendlyName(string friendlyName) {
            _friendlyName = friendlyName;
        }

        public HostStatus GetSelfState() {
            return _domain.StatusOf(_node);
        }

        public HostStatus GetSelfInfo() {
            return _domain.StatusOf(_node);
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public Domain Proclaim(string newDomainName) { throw NotServed(); }
        public PlatformStat GetPlatformStat() { throw NotServed(); }
        public omg.org.CosTrading.Lookup GetTraderLookup() { return _trader; }
        public void Ping(string uniqueClientSession) { }
        public void GetTransportInfo(out string serverAddr, out string clientAddr, out int serverPortBase) { throw NotServed(); }
        public BlobIterator GetInstallPackage(InstallPackageInfo req) { throw NotServed(); }
        public SystemIntegrityStatus GetSystemIntegrityStatus() { throw NotServed(); }
        public GroupOperation GetOperation(string name) { throw NotServed(); }
    }

    public class DomainImpl : MarshalByRefObject, Domain {
        private readonly string _name;
        private readonly string _node;
        private readonly DateTime _started = DateTime.UtcNow;
        private string _friendlyName;

        public DomainImpl(string name, string node) {
            _name = name;
            _node = node;
            _friendlyName = name;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        public string GetName() {
            return _name;
        }

        public string GetFriendlyName() {
            return _friendlyName;
        }

        public void SetFriendlyName(string name) {
            _friendlyName = name;
        }

        /// <summary>The status of this host: running since the stand-in started.</summary>
        internal HostStatus StatusOf(string node) {
            return new HostStatus("", node, _name, EHostState.HOST_STARTED, EHostState.HOST_STOPPED, _started.ToPosixString(), "", "", "", "", ESystemIntegrityState.SI_UNKNOWN);
        }

        public HostStatus[] EnumerateHostStatuses(bool onlyOwned, bool compact) {
            return new[] { StatusOf(_node) };
        }

        public bool ContainsNode(string name) {
            return name == _node;
        }

        public bool IsActivated() {
            return true;
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public Transaction BeginTransaction(string serviceName, string operation, int secTimeout) { throw NotServed(); }
        public void Execute(string serviceName, string operation, string lockedAt, object dataIn, out SHostData[] dataOut) { throw NotServed(); }
        public void DistributeTickets(Ticket[] newTickets) { throw NotServed(); }
        public Ticket[] GetTickets() { throw NotServed(); }
        public Ticket[] GetNewTickets(Ticket[] clientTickets) { throw NotServed(); }
        public void PropagateDomainInfo() { throw NotServed(); }
        public void OnNodeActivated(string node, string endpoints) { throw NotServed(); }
        public void OnChanged(Ticket[] newTickets) { throw NotServed(); }
        public void HintNodeEndpoints(string node, string endpoints) { throw NotServed(); }
    }
}
