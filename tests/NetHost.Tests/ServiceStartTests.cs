using garvito.ngp.Application;
using garvito.ru.Lifecycle;
using garvito.ru.Lifecycle.ServiceControl_package;
using NUnit.Framework;

namespace NetHost.Tests
{
    [NgpApplication(ApplicationName = "LicensedProbe", IsLicensed = true)]
    public class LicensedProbeFactory : ServiceFactoryBase<string, string>
    {
        protected override string CreateInstance(IContainerNamed theAppContainer, string objectId, string configuration)
        {
            return configuration;
        }
    }

    [NgpApplication(ApplicationName = "Probe")]
    public class ProbeFactory : ServiceFactoryBase<string, string>
    {
        protected override string CreateInstance(IContainerNamed theAppContainer, string objectId, string configuration)
        {
            return configuration;
        }
    }

    /// <summary>Starting a service in a NetHost host process: the lease of a licensed service, and its configuration.</summary>
    [TestFixture]
    public class ServiceStartTests
    {
        private HostProcessImpl _host;

        private static string Module
        {
            get { return typeof(ServiceStartTests).Assembly.Location; }
        }

        [SetUp]
        public void CreateHost()
        {
            _host = new HostProcessImpl(Platform.Root, "NET_HOST", TestContext.CurrentContext.Test.Name, new ModuleInstanceParams[0], false);
        }

        [TearDown]
        public void DisposeHost()
        {
            _host.Dispose();
        }

        /// <summary>There is no licence service, so no lease: not at the first start, not at a later one, not for another instance.</summary>
        [Test]
        public void LicensedServiceIsRefusedAtEveryStartWithoutALease()
        {
            Platform.WriteConfig("LicensedProbe.1", "one");
            Platform.WriteConfig("LicensedProbe.2", "two");
            ServiceControl first = _host.ActivateService(Module, "LicensedProbe", "1", "");
            Assert.Throws<NotStarted>(first.Start);
            Assert.Throws<NotStarted>(first.Start);
            Assert.IsTrue(first.IsLicensed());
            Assert.AreEqual(EStatus.ESStopped, first.GetStatus());
            Assert.Throws<NotStarted>(_host.ActivateService(Module, "LicensedProbe", "2", "").Start);
        }

        [Test]
        public void ServiceWithoutConfigurationIsNotStartedAndStaysRegisteredAsStopped()
        {
            Assert.Throws<NotStarted>(_host.ActivateService(Module, "Probe", "unconfigured", "").Start);
            ServiceControl control = (ServiceControl)Platform.Root.FindExternalObject("Probe.unconfigured/ServiceControl");
            Assert.AreEqual(EStatus.ESStopped, control.GetStatus());
        }
    }
}
