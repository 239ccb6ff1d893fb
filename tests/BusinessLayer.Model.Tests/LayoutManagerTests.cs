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
using DRAREREX.BusinessLayer.Model.Save;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// Layout saving through the layout manager: a new layout saved as the layouts tab saves it (a map-and-layout command
    /// after <see cref="ILayoutManager.AddOrUpdateLayout"/>) is there, with its camera, after logging in again.
    /// </summary>
    public class LayoutManagerTests
    {
        private const string Hall = "hosts/Node1/DeviceIpint.3/SourceEndpoint.video:0:0";

        [Test]
        public async Task SavedLayoutIsThereAfterLoggingInAgain()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            SynchronizationContext.SetSynchronizationContext(null);
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IHostNamesList>(new HostNamesList());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            using var localSettings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(localSettings);
            ServiceLocator.RegisterInstance<ICameraConfigurationRepository>(new DRAREREX.BusinessLayer.Configuration.CameraConfigurationRepository());
            ServiceLocator.RegisterInstance<IObjectNamingService>(new DRAREREX.BusinessLayer.NGP.ObjectNamingService());
            try
            {
                Guid saved;
                string name;
                using (var provider = await logInAsync(server.Port))
                {
                    var layouts = provider.LayoutManager;
                    var hall = await provider.GetCameraAdapterAsync(Hall);
                    // A new layout from the one-camera template, as the layouts tab makes and saves it.
                    var layout = layouts.CreateLayout(layouts.CreateLayout(new[] { hall }));
                    var command = new SaveMapAndLayoutCommand(layouts, provider.MapManager);
                    layouts.AddOrUpdateLayout(layout, true, command);
                    await command.ExecuteAsync();
                    Assert.That(command.ErrorOccurred, Is.False);
                    saved = layout.LayoutGuid;
                    name = layout.DisplayName;
                    // The next new layout gets a name of its own.
                    var next = layouts.CreateLayout(layout);
                    layouts.AddOrUpdateLayout(next, true);
                    Assert.That(next.DisplayName, Is.Not.EqualTo(name));
                    ((IDisposable)provider.RootCollection).Dispose();
                }

                using (var provider = await logInAsync(server.Port))
                {
                    Assert.That(provider.LayoutManager.TryGetLayout(saved, out var layout), Is.True);
                    Assert.That(layout.DisplayName, Is.EqualTo(name));
                    Assert.That(layout.Cells.Select(cell => cell.CameraAdapterNameForResolve), Is.EqualTo(new[] { Hall }));
                    // A new layout goes first in the layouts tab.
                    Assert.That(provider.LayoutManager.Layouts.First().LayoutGuid, Is.EqualTo(saved));
                    ((IDisposable)provider.RootCollection).Dispose();
                }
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

        private static async Task<BusinessLayerProvider> logInAsync(int port)
        {
            var nodes = new EnumerableSourceList<ConnectionNode>();
            nodes.Add(new ConnectionNode("127.0.0.1", null, port));
            var roots = new RootCollection(nodes, false);
            await roots.ConnectAsync("root", "root", 10);
            var provider = new BusinessLayerProvider(roots, false);
            ServiceLocator.RegisterInstance<IBusinessLayerProvider>(provider);
            provider.AfterLoginInitialization();
            var init = provider.LayoutManager.InitLayoutsAsync();
            Assert.That(await Task.WhenAny(init, Task.Delay(30000)), Is.SameAs(init), "The layouts did not load.");
            Assert.That(await init, Is.True);
            return provider;
        }
    }
}
