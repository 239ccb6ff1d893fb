using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Iterator;
using garvito.ngp.Common;

namespace NblServices.Tests
{
    /// <summary>
    /// The server's camera and node records, read from the server stand-in (stubs/NgpServer), as the client's legacy
    /// components: a camera through LegacyComponentsFactory (what the domain's camera collections and the main
    /// window's channels hold), and its node through HostImpl.
    /// </summary>
    public class LegacyComponentsTests
    {
        [Test]
        public async Task CameraAndHost_FromTheStandInsRecords()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var namingService = new Mock<IObjectNamingService>();
            namingService.Setup(n => n.GetDisplayNameOrDefault(It.IsAny<ComponentType>(), It.IsAny<string>())).Returns((ComponentType _, string name) => name);
            ServiceLocator.RegisterInstance(namingService.Object);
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
                    var activated = new Mock<IObjectActivatedServiceProxy>();
                    activated.Setup(a => a.Watch(It.IsAny<string>(), It.IsAny<bool?>())).Returns((string _, bool? initial) => Observable.Return(initial ?? false));
                    var collections = new Mock<IDomainComponentCollections>();
                    collections.Setup(c => c.Domain).Returns("Domain1");
                    var root = new Mock<IRootContainer>();
                    root.Setup(r => r.DomainComponentCollections).Returns(collections.Object);
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
                    root.Setup(r => r.DomainName).Returns("Domain1");
                    root.Setup(r => r.ObjectActivatedService).Returns(activated.Object);
                    root.Setup(r => r.Qualify(It.IsAny<string>())).Returns((string accessPoint) => ObjectName.Parse(accessPoint));

                    await using var iterator = new DRAREREX.BusinessLayer.NblServices.Iterators.ListCameraIterator(root.Object, new ListCamerasRequest(), CancellationToken.None);
                    var record = (await iterator.Traverse().ToListAsync()).First(c => c.DisplayName == "Entrance");
                    var camera = LegacyComponentsFactory.CreateCamera(record, root.Object);

                    Assert.That(camera, Is.InstanceOf<INblCamera>());
                    Assert.That(camera.Name, Is.EqualTo("hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0"));
                    Assert.That(camera.DisplayIdWithName, Does.Contain("Entrance"));
                    Assert.That(camera.IsActivated && camera.Enabled, Is.True);
                    Assert.That(camera.PanomorphSettings.IsPanomorphOn, Is.False, "a camera without a panomorph lens: its settings are off");
                    Assert.That(camera.DefaultVideoChannel.ChannelAccessPoint, Is.EqualTo(record.VideoStreams[0].StreamAcessPoint));
                    var detector = camera.Detectors.Single();
                    Assert.That(detector.DisplayName, Is.EqualTo("Motion"), "the camera's detector, from its record");
                    Assert.That(camera.VmdaSources.Single().ParentDetector, Is.SameAs(detector), "its scene description, a VMDA source under it");
                    Assert.That(camera.HasVmdaSourcesOfTypes(VmdaSourceType.Vmda), Is.True);

                    var node = await connection.Invoker.ExecuteAsync<DomainService.DomainServiceClient, ListNodesResponse>(
                        client => client.ListNodesAsync(new ListNodesRequest()));
                    using var host = new HostImpl(node.Nodes.Single(), root.Object);
                    Assert.That(host.DisplayName, Is.EqualTo("Node 1"));
                    Assert.That(host.IsComponentOwner(camera.Name), Is.True);
                    Assert.That(host.TimeZone, Is.EqualTo(TimeSpan.FromMinutes((int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes)));
                }
                finally
                {
                    await connection.DisposeAsync();
                }
            }
            finally
            {
                await server.StopAsync();
            }
        }
    }
}
