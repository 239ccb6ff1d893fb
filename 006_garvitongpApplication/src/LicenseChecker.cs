/*
 * Concrete lease checker for Program: when renewal fails, DoStop sets LeaseStatus to false and
 * sets the given event. Program passes its exit event here, so a lost lease shuts the service
 * down.
 */
using System;
using System.Threading;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.LicenseService_package;

namespace garvito.ngp.Application
{
    public class LicenseCheckError : ApplicationException
    {
        public LicenseCheckError(string message)
            : base(message)
        { }
    }

    public class LicenseChecker : LicenseCheckerBase
    {
        private AutoResetEvent m_ev;
        private bool m_leaseStatus = true;

        public LicenseChecker(string appName, int count, LicenseService licSvc, AutoResetEvent ev)
            : base(appName, count, licSvc)
        {
            m_ev = ev;
        }

        public override void DoStop()
        {
            m_leaseStatus = false;
            m_ev.Set();
        }

        public bool LeaseStatus
        {
            get { return m_leaseStatus; }
        }
    }
}
