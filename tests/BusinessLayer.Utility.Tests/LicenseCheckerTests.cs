using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;
using Moq;
using Norvivio.Bl.License;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// The domain licence check: one error per host, the licence state first, then the IP devices, then the archives.
    /// </summary>
    public class LicenseCheckerTests
    {
        private static IList<string> check(params IHost[] hosts)
        {
            var provider = new Mock<ITypedServiceProvider<IHost>>();
            provider.Setup(p => p.GetEnumerator()).Returns(() => ((IEnumerable<IHost>)hosts).GetEnumerator());
            var domain = new Mock<IDomain>();
            domain.Setup(d => d.Hosts).Returns(provider.Object);
            var errors = new List<string>();
            LicenseChecker.CheckLicenseStatusForDomain(domain.Object, errors);
            return errors;
        }

        private static Mock<IHost> host(LicenseServiceStatus status, LicenseLimitStatus devices, LicenseLimitStatus archives)
        {
            var host = new Mock<IHost>();
            host.Setup(h => h.Name).Returns("node");
            host.Setup(h => h.LicenseServiceStatus).Returns(status);
            host.Setup(h => h.CheckLicenseForExistingIpDevices()).Returns(devices);
            host.Setup(h => h.CheckLicenseForSizeOfExistingArchives()).Returns(archives);
            return host;
        }

        [Test]
        public void AnInvalidLicenceIsTheOneErrorAndSkipsTheLimits()
        {
            var refused = host(LicenseServiceStatus.LsNoKey, LicenseLimitStatus.LimitExceeded, LicenseLimitStatus.LimitExceeded);

            Assert.That(check(refused.Object), Has.Count.EqualTo(1));
            refused.Verify(h => h.CheckLicenseForExistingIpDevices(), Times.Never);
        }

        [TestCase(LicenseLimitStatus.LimitExceeded, LicenseLimitStatus.LimitNotExceeded, 1)]
        [TestCase(LicenseLimitStatus.CheckError, LicenseLimitStatus.CheckError, 1)]
        [TestCase(LicenseLimitStatus.CheckError, LicenseLimitStatus.LimitNotExceeded, 0)]
        public void TheLimitsOfAValidLicence(LicenseLimitStatus devices, LicenseLimitStatus archives, int errors)
        {
            Assert.That(check(host(LicenseServiceStatus.LsOk, devices, archives).Object), Has.Count.EqualTo(errors));
        }
    }
}
