using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The client's business layer after login (the main window's cameras): the provider made over the
    /// connected root collection finds the server stand-in's cameras through the main root's component collections.
    /// </summary>
    public class BusinessLayerProviderTests
    {
        [Test]
        public async Task ProviderOverTheConnectedRoots_FindsTheServersCameras()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            // The client's UI thread, here a plain context on the thread pool.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            SynchronizationContext.SetSynchronizationContext(null);
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IHostNamesList>(new HostNamesList());
            // The client's local settings (the export settings read them), in a folder of the test's own.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            using var localSettings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(localSettings);
            // Registered by the client at login, as the camera adapters read it.
            ServiceLocator.RegisterInstance<ICameraConfigurationRepository>(new DRAREREX.BusinessLayer.Configuration.CameraConfigurationRepository());
            // Registered by the client's start (098 Program), as the cameras' equipment names read it.
            ServiceLocator.RegisterInstance<IObjectNamingService>(new DRAREREX.BusinessLayer.NGP.ObjectNamingService());
            try
            {
                var nodes = new EnumerableSourceList<ConnectionNode>();
                nodes.Add(new ConnectionNode("127.0.0.1", null, server.Port));
                using var roots = new RootCollection(nodes, false);
                await roots.ConnectAsync("root", "root", 10);

                using var provider = new BusinessLayerProvider(roots, false);
                ServiceLocator.RegisterInstance<IBusinessLayerProvider>(provider);
                provider.AfterLoginInitialization();

                var cameras = await provider.GetAvailableCameraAdaptersAsync();
                Assert.That(cameras.Select(camera => camera.DisplayName), Is.EquivalentTo(new[] { "Entrance", "Parking", "Hall" }));

                var hall = await provider.GetCameraAdapterAsync("hosts/Node1/DeviceIpint.3/SourceEndpoint.video:0:0");
                Assert.That(hall.DisplayIdWithName, Does.Contain("Hall"));
                Assert.That(hall.Root, Is.SameAs(roots.MainRoot));
                Assert.That(await provider.GetCameraAdapterAsync("hosts/Node1/DeviceIpint.9/SourceEndpoint.video:0:0"), Is.Null);

                // The domain's root folder is one of the provider's folders (the folder selectors and object trees list
                // them), once the domain's groups are listed.
                for (var i = 0; i < 100 && provider.Folders.Count == 0; i++)
                    await Task.Delay(100);
                Assert.That(provider.Folders.Items.Select(f => f.Domain), Is.EqualTo(new[] { roots.MainRoot.DomainName }));

                // The devices tab's alternative-view choices are every available camera but the one being set up (the
                // cache answers empty until its rebuild is done).
                var choices = provider.AlternativeViewCameraAdaptersCache.GetAlternativeCamerasExcept(hall).ToList();
                for (var i = 0; i < 100 && choices.Count == 0; i++)
                {
                    await Task.Delay(100);
                    choices = provider.AlternativeViewCameraAdaptersCache.GetAlternativeCamerasExcept(hall).ToList();
                }
                Assert.That(choices.Select(choice => choice.Value).ToList(), Has.Count.EqualTo(2).And.None.Contains("Hall").And.Some.Contains("Entrance"));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                ServiceLocator.UnregisterInstance<IConfigurationStorage>();
                ServiceLocator.UnregisterInstance<ICameraConfigurationRepository>();
                ServiceLocator.UnregisterInstance<IObjectNamingService>();
                await server.StopAsync();
            }
        }
    }
}
