using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using DynamicData.Kernel;
using Grpc.Core;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Config;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// The configuration tabs load the domain's units and save them through ConfigurationServiceProxy, against the
    /// server stand-in (stubs/NgpServer): a unit changed and committed as the tabs apply it is there when the units
    /// are loaded again.
    /// </summary>
    public class ConfigurationServiceProxyTests
    {
        private const string Device = "hosts/Node1/DeviceIpint.1";

        [Test]
        public async Task UnitChange_SavedThroughTheProxy_IsThereWhenLoadedAgain()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var namingService = new Mock<IObjectNamingService>();
            namingService.Setup(n => n.GetDisplayNameOrDefault(It.IsAny<UnitType>(), It.IsAny<string>())).Returns((UnitType _, string name) => name);
            var naming = namingService.Object;
            ServiceLocator.RegisterInstance(naming);
            var server = NgpServer.Program.Start(0, 0, Path.Combine(TestContext.CurrentContext.TestDirectory, "seed"),
                Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var connection = await ConnectionManager.CreateServerConnection(new ConnectionNode("127.0.0.1", null, server.Port), 5,
                    "ngp-server", File.ReadAllText(server.CertificatePath), CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var login = await connection.Invoker.ExecuteAsync<AuthenticationService.AuthenticationServiceClient, AuthenticateResponseEx>(
                        client => client.AuthenticateExAsync(new AuthenticateRequest { UserName = "root", Password = "root" }));
                    connection.AuthToken = new Metadata.Entry(login.TokenName, login.TokenValue);
                    var notifications = new Mock<INotificationServiceProxy>();
                    notifications.Setup(n => n.ConfigChanged.Connect(null, true)).Returns(Observable.Never<ConfigChangedEvent>());
                    notifications.Setup(n => n.HostStatus.Connect(null, true)).Returns(Observable.Never<HostStatus>());
                    var root = new Mock<IRootContainer>();
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
                    root.Setup(r => r.DomainName).Returns("Domain1");
                    root.Setup(r => r.SponsorHostName).Returns("Node1");
                    root.Setup(r => r.NotificationService).Returns(notifications.Object);
                    IConfigurationServiceProxy rootsProxy = null;
                    root.Setup(r => r.ConfigurationService).Returns(() => rootsProxy);

                    using (var proxy = new ConfigurationServiceProxy(root.Object))
                    {
                        rootsProxy = proxy;
                        var device = await loadDeviceAsync(proxy);
                        Assert.That(device.DisplayName, Is.EqualTo("Entrance"));

                        // As the devices tab shows the unit, has its name edited in the grid and applies the change.
                        await device.AcquirePropertiesAsync();
                        device.AcquireProperties();
                        device.GetProperties().Cast<PropertyDescriptorWrapper>().Single(p => (PropertyName)p.Name == PropertyName.DisplayName)
                            .SetValue(device, "Main gate");
                        using (proxy.BeginChanges())
                        {
                            device.Save();
                            await proxy.CommitChanges();
                        }
                    }

                    using (var proxy = new ConfigurationServiceProxy(root.Object))
                        Assert.That((await loadDeviceAsync(proxy)).DisplayName, Is.EqualTo("Main gate"));
                }
                finally
                {
                    await connection.DisposeAsync();
                }
            }
            finally
            {
                await server.StopAsync();
                ServiceLocator.UnregisterInstance(naming);
            }
        }

        [Test]
        public async Task UnitsAddedUnderSeveralParents_WhenTheParentsFailToLoad_TheAddFails()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var namingService = new Mock<IObjectNamingService>();
            namingService.Setup(n => n.GetDisplayNameOrDefault(It.IsAny<UnitType>(), It.IsAny<string>())).Returns((UnitType _, string name) => name);
            var naming = namingService.Object;
            ServiceLocator.RegisterInstance(naming);
            var server = NgpServer.Program.Start(0, 0, Path.Combine(TestContext.CurrentContext.TestDirectory, "seed"),
                Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var connection = await ConnectionManager.CreateServerConnection(new ConnectionNode("127.0.0.1", null, server.Port), 5,
                    "ngp-server", File.ReadAllText(server.CertificatePath), CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var login = await connection.Invoker.ExecuteAsync<AuthenticationService.AuthenticationServiceClient, AuthenticateResponseEx>(
                        client => client.AuthenticateExAsync(new AuthenticateRequest { UserName = "root", Password = "root" }));
                    connection.AuthToken = new Metadata.Entry(login.TokenName, login.TokenValue);
                    var notifications = new Mock<INotificationServiceProxy>();
                    notifications.Setup(n => n.ConfigChanged.Connect(null, true)).Returns(Observable.Never<ConfigChangedEvent>());
                    notifications.Setup(n => n.HostStatus.Connect(null, true)).Returns(Observable.Never<HostStatus>());
                    var listing = new UnitListing();
                    var root = new Mock<IRootContainer>();
                    root.Setup(r => r.Grpc).Returns(new ProxyGenerator().CreateInterfaceProxyWithTarget(connection.Invoker, listing));
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
                    root.Setup(r => r.DomainName).Returns("Domain1");
                    root.Setup(r => r.SponsorHostName).Returns("Node1");
                    root.Setup(r => r.NotificationService).Returns(notifications.Object);
                    IConfigurationServiceProxy rootsProxy = null;
                    root.Setup(r => r.ConfigurationService).Returns(() => rootsProxy);

                    using (var proxy = new ConfigurationServiceProxy(root.Object))
                    {
                        rootsProxy = proxy;
                        var device = await loadDeviceAsync(proxy);

                        // The server takes the new units, and then fails as the proxy lists their parents again.
                        listing.Fails = true;
                        var adding = proxy.AddUnitsAsync(new Dictionary<IUnitTypeDescriptor, IList<Unit>>
                        {
                            { device.Parent.Value, new List<Unit> { new Unit { Type = "DeviceIpint" } } },
                            { device, new List<Unit> { new Unit { Type = "VideoChannel" } } }
                        });

                        Assert.That(await Task.WhenAny(adding, Task.Delay(TimeSpan.FromSeconds(20))), Is.SameAs(adding), "the add never ends");
                        Assert.That(() => adding, Throws.InstanceOf<RpcException>());
                    }
                }
                finally
                {
                    await connection.DisposeAsync();
                }
            }
            finally
            {
                await server.StopAsync();
                ServiceLocator.UnregisterInstance(naming);
            }
        }

        /// <summary>The server's connection, whose unit listings fail (as when the server goes away) once told to.</summary>
        private class UnitListing : IInterceptor
        {
            public bool Fails;

            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                if (Fails && invocation.Method.Name == nameof(IGrpcInvoker.ExecuteAsync) && invocation.GenericArguments[1] == typeof(ListUnitsResponse))
                    invocation.ReturnValue = Task.FromException<ListUnitsResponse>(new RpcException(new Status(StatusCode.Unavailable, "The server is gone")));
                else
                    invocation.Proceed();
            }
        }

        /// <summary>The camera's device, as the devices tab reaches it: its node's children loaded when it is expanded.</summary>
        private static async Task<IUnitTypeDescriptor> loadDeviceAsync(IConfigurationServiceProxy proxy)
        {
            IUnitTypeDescriptor node = null;
            for (var wait = 0; wait < 100 && (node == null || node.Stripped); wait++)
            {
                await Task.Delay(100);
                node = proxy.All.Lookup("hosts/Node1").ValueOrDefault()?.Origin;
            }
            await node.EnsureChildrenLoaded();
            return node.Units.Single(unit => unit.Uid == Device);
        }
    }
}
