using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Moq;
using Norvivio.Bl.Auth;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.SharedStorage;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.Framework.Utility;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The shared key-value storage that keeps the client's settings on the server (011), against the server stand-in:
    /// records come back whole however many chunks the server splits them into, a commit over a stale revision is
    /// refused, and the system configuration storage moves records of a legacy root to its own.
    /// </summary>
    public class SharedKVStorageTests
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
        public void RecordsComeBackWhole_AndAStaleRevisionIsRefused()
        {
            var storage = new SharedKVStorage(_root, "AppData");
            var big = Encoding.UTF8.GetBytes(new string('x', 2500 * 1024));
            var saved = storage.Commit(new[] { new Record { Key = "Layouts/big", Revision = "", Value = big },
                                               new Record { Key = "Small", Revision = "", Value = new byte[] { 1, 2 } } },
                                       new RecordInfo[0]).ToList();

            var read = storage.Get().ToDictionary(r => r.Key);
            Assert.That(read["Layouts/big"].Value, Is.EqualTo(big));
            Assert.That(read["Small"].Value, Is.EqualTo(new byte[] { 1, 2 }));
            Assert.That(read["Small"].Revision, Is.EqualTo(saved.Single(s => s.Key == "Small").Revision));
            Assert.That(storage.GetNames(true), Is.EquivalentTo(new[] { "Layouts", "Small" }));

            Assert.Throws<XConflict>(() => storage.Commit(new[] { new Record { Key = "Small", Revision = "", Value = new byte[] { 3 } } },
                                                          new RecordInfo[0]));
            Assert.That(storage.Get(new[] { "Small" }).Single().Value, Is.EqualTo(new byte[] { 1, 2 }));
        }

        [Test]
        public void ConfigurationStorageMovesTheLegacyRootToItsOwn()
        {
            var all = new SharedKVStorage(_root, "");
            all.Commit(new[] { new Record { Key = "LANRINIX/Layouts", Revision = "", Value = new byte[] { 7 } },
                               new Record { Key = "LANRINIX/Layouts/LANRINIX", Revision = "", Value = new byte[] { 7 } },
                               new Record { Key = "NgpServicesSettings/x", Revision = "", Value = new byte[] { 8 } } },
                       new RecordInfo[0]);

            var configuration = new SystemConfigurationStorage(_root);

            Assert.That(configuration.RootPath, Is.EqualTo("roles/AppData"));
            // only the leading legacy root is renamed, not a later segment that happens to carry its name
            Assert.That(all.Get().Select(r => r.Key),
                        Is.EquivalentTo(new[] { "AppData/Layouts", "AppData/Layouts/LANRINIX", "NgpServicesSettings/x" }));
            Assert.That(all.Get(new[] { "AppData/Layouts" }).Single().Value, Is.EqualTo(new byte[] { 7 }));
        }
    }
}
