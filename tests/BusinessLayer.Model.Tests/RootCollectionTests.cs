using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using DynamicData;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The client's login path through the root collection against the server stand-in: a wrong password is
    /// refused, the right one connects the main root, which then knows its domain and opens its settings storage; the
    /// stand-in's refusing licence allows no licensed feature.
    /// </summary>
    public class RootCollectionTests
    {
        [Test]
        public async Task MainRootConnectsToTheServer_AfterAWrongPasswordIsRefused()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IHostNamesList>(new HostNamesList());
            try
            {
                var nodes = new EnumerableSourceList<ConnectionNode>();
                nodes.Add(new ConnectionNode("127.0.0.1", null, server.Port));
                using var roots = new RootCollection(nodes, false);

                Assert.ThrowsAsync<AccessDeniedException>(() => roots.ConnectAsync("root", "wrong", 10));
                await roots.ConnectAsync("root", "root", 10);

                Assert.That(roots.MainRoot.DomainName, Is.EqualTo("Domain1"));
                Assert.That(roots.MainRoot.DomainDisplayName, Is.EqualTo("Main domain"));
                Assert.That(roots.GetRoot("Domain1"), Is.SameAs(roots.MainRoot));
                Assert.That(roots.MainRoot.SystemConfigurationStorage.RootPath, Is.EqualTo("roles/AppData"));
                Assert.That(roots.IsMultiDomain, Is.False);

                // The stand-in's licence service always refuses: no licensed feature is allowed.
                using var licence = new LicenseTypeService(roots);
                await licence.InitializeAsync();
                Assert.That(licence.IsMacrosAvailable || licence.IsMultiServerConnection || licence.IsTimeCompressorAvailable, Is.False);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                await server.StopAsync();
            }
        }

        // The REST API's Shutdown and the log off unload the root collection: its connected root is disposed with it, so
        // its gRPC channels and event stream close (the process could not end while they were open).
        [Test]
        public async Task ConnectedRootIsDisposedWithTheCollection()
        {
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IHostNamesList>(new HostNamesList());
            try
            {
                var nodes = new EnumerableSourceList<ConnectionNode>();
                nodes.Add(new ConnectionNode("127.0.0.1", null, server.Port));
                var roots = new RootCollection(nodes, false);
                await roots.ConnectAsync("root", "root", 10);
                var root = roots.MainRoot;

                roots.Dispose();

                Assert.That(root.IsDisposed, Is.True);
                Assert.That(root.Connection, Is.Null);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                await server.StopAsync();
            }
        }

        // A password changed through the root collection is the one the server stand-in takes at the next login.
        [Test]
        public async Task ChangedPasswordIsTheOneTheServerTakesNext()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IHostNamesList>(new HostNamesList());
            try
            {
                var nodes = new EnumerableSourceList<ConnectionNode>();
                nodes.Add(new ConnectionNode("127.0.0.1", null, server.Port));
                using (var roots = new RootCollection(nodes, false))
                {
                    await roots.ConnectAsync("root", "root", 10);
                    await roots.ChangePasswordAsync("Newpass1!");
                }

                using var again = new RootCollection(nodes, false);
                Assert.ThrowsAsync<AccessDeniedException>(() => again.ConnectAsync("root", "root", 10));
                await again.ConnectAsync("root", "Newpass1!", 10);
                Assert.That(again.MainRoot.DomainName, Is.EqualTo("Domain1"));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                await server.StopAsync();
            }
        }
    }
}
