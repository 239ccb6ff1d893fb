/*
 * Ties a licence lease to an in-process service: DoStop, the stop hook of LicenseCheckerBase,
 * calls _Stop on the service control it was built with.
 */
using garvito.ngp.Application;
using garvito.ru.InfraServer;
using garvito.ru.Lifecycle;

namespace NetHost {
    public class InDomainLicenseChecker : LicenseCheckerBase {
        private ServiceControl m_sc;

        public InDomainLicenseChecker(string appName, int count, LicenseService licSvc, ServiceControl sc)
            : base(appName, count, licSvc) {
            m_sc = sc;
        }

        public override void DoStop() {
            m_sc._Stop();
        }
    }
}
