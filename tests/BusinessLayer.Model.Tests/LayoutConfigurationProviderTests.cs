using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Moq;
using Norvivio.Bl.Auth;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;
using Layout = DRAREREX.BusinessLayer.LogicalObjects.Layout;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The main window's layouts, against the server stand-in: a layout the layout manager's store saves is
    /// there, with its cells and camera, when the layouts are loaded again, and a change to it is kept under a new Etag.
    /// </summary>
    public class LayoutConfigurationProviderTests
    {
        private NgpServer.Program.Running _server;
        private GrpcConnection _connection;
        private IRootContainer _root;

        [SetUp]
        public async Task Connect()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var folder = TestContext.CurrentContext.TestDirectory;
            _server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            _connection = await ConnectionManager.CreateServerConnection(new ConnectionNode("127.0.0.1", null, _server.Port), 5,
                "ngp-server", File.ReadAllText(_server.CertificatePath), CancellationToken.None);
            await _connection.Invoker.StartAsync();
            var login = await _connection.Invoker.ExecuteAsync<AuthenticationService.AuthenticationServiceClient, AuthenticateResponseEx>(
                client => client.AuthenticateExAsync(new AuthenticateRequest { UserName = "root", Password = "root" }));
            _connection.AuthToken = new Metadata.Entry(login.TokenName, login.TokenValue);

            var root = new Mock<IRootContainer>();
            root.Setup(r => r.Grpc).Returns(_connection.Invoker);
            root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
            _root = root.Object;
        }

        [TearDown]
        public async Task Disconnect()
        {
            if (_connection != null)
                await _connection.DisposeAsync();
            await _server.StopAsync();
        }

        [Test]
        public async Task SavedLayoutIsThereAfterReloading()
        {
            var provider = new LayoutConfigurationProvider(null, _root);
            var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Layout.new", "Entrance");
            layout.IsUserDefined = true;
            layout.AddCell(0, -1, -1, -1, -1, new SizeF(1, 1), 0, 0).CameraAdapterNameForResolve = "hosts/Node1/DeviceIpint.2/SourceEndpoint.video:0:0";
            var create = new Norvivio.Bl.Layout.UpdateRequest();
            create.Created.Add(new Norvivio.Bl.Layout.Layout(layout));
            await provider.SaveLayoutsAsync(create);

            var snapshot = await provider.LoadLayoutsSnapshotAsync();
            var saved = snapshot.UserLayouts.Single(l => l.LayoutGuid == layout.LayoutGuid);
            Assert.That(saved.DisplayName, Is.EqualTo("Entrance"));
            Assert.That(saved.GetUsedCameraNames(), Is.EqualTo(new[] { "hosts/Node1/DeviceIpint.2/SourceEndpoint.video:0:0" }));
            Assert.That(snapshot.LayoutsOrder, Does.Contain(layout.LayoutGuid));
            Assert.That(snapshot.LayoutDescriptions.Single(d => d.LayoutGuid == layout.LayoutGuid).IsOwnedByCurrentUser, Is.True);

            saved.DisplayName = "Main entrance";
            var modify = new Norvivio.Bl.Layout.UpdateRequest();
            modify.Modified.Add(new Norvivio.Bl.Layout.TaggedLayout { Body = new Norvivio.Bl.Layout.Layout(saved), Etag = saved.Etag });
            await provider.SaveLayoutsAsync(modify);

            Assert.That(provider.TryLoadLayout(layout.LayoutGuid, out var reloaded), Is.True);
            Assert.That(reloaded.DisplayName, Is.EqualTo("Main entrance"));
            Assert.That(reloaded.Etag, Is.Not.EqualTo(saved.Etag));
        }
    }
}
