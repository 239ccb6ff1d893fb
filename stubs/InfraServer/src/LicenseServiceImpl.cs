// Stand-in for the platform's licence service (garvito.ru.InfraServer.LicenseService): there is no licence here,
// so its status is LS_NoKey and it refuses everything else.
using System;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.LicenseService_package;
using omg.org.CORBA;

namespace InfraServer {

    public class LicenseServiceImpl : MarshalByRefObject, LicenseService {
        public override object InitializeLifetimeService() {
            return null;
        }

        public LS_Status GetStatus() {
            return LS_Status.LS_NoKey;
        }

        private static Exception Refused() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public string GetLicenseID() { throw Refused(); }
        public string GetProductType() { throw Refused(); }
        public void Probe(string objectType, int count) { throw Refused(); }
        public Restriction[] GetAvailableRestrictions() { throw Refused(); }
        public Restriction[] GetLicenseRestrictions() { throw Refused(); }
        public LeaseInfo GetLease(string nodeName, string leaseId, string objectType, int count, ref string auth) { throw Refused(); }
        public LeaseInfo UpdateLease(LeaseInfo lease, ref string auth) { throw Refused(); }
        public void Release(LeaseInfo lease, ref string auth) { throw Refused(); }
        public void ReleaseLeases(string[] leaseIds) { throw Refused(); }
        public HostInfo GetHostInfo() { throw Refused(); }
        public HostInfo[] GetClusterInfo() { throw Refused(); }
        public BlobIterator GetLicenseDocument(string[] nodes, HostInfo[] hostInfos, AttributePair[] attributes, bool isXml) { throw Refused(); }
        public EDT_Retcode DistributeLicenseKey(DistributeArgs args) { throw Refused(); }
        public byte[] GetKeyBitstream() { throw Refused(); }
        public bool IsSupervisorMode() { throw Refused(); }
        public bool IsLicenseExpiring() { throw Refused(); }
        public bool IsGlobalMode() { throw Refused(); }
        public ValidPeriod GetValidPeriod() { throw Refused(); }
        public LicenseKeyInfo GetLicenseKeyInfo() { throw Refused(); }
        public GroupOperation GetOperation(string name) { throw Refused(); }
    }
}
