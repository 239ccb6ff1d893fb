using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.License;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// The host licence states the login demo dialog and the domain licence check act on.
    /// </summary>
    public class LicenseServiceStatusTests
    {
        [TestCase(LicenseServiceStatus.LsOk, true, false)]
        [TestCase(LicenseServiceStatus.LsDemoActive, true, true)]
        [TestCase(LicenseServiceStatus.LsUnavailable, true, false)]
        [TestCase(LicenseServiceStatus.LsDemoExpired, false, true)]
        [TestCase(LicenseServiceStatus.LsExpired, false, false)]
        public void ValidAndDemoStates(LicenseServiceStatus status, bool valid, bool demo)
        {
            Assert.That(status.IsValid(), Is.EqualTo(valid));
            Assert.That(status.IsDemo(), Is.EqualTo(demo));
        }
    }
}
