using System.Globalization;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Moq;
using Norvivio.Bl.Auth;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The client settings through 028's ConfigurationManager: the journal and alert settings it
    /// saves to the server stand-in are there when a new manager reads them over a new connection, and the UI options
    /// it saves to the local settings file are there at the next start.
    /// </summary>
    public class ConfigurationManagerTests
    {
        private NgpServer.Program.Running _server;
        private GrpcConnection _connection;

        [SetUp]
        public void Start()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var folder = TestContext.CurrentContext.TestDirectory;
            _server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        }

        [TearDown]
        public async Task Stop()
        {
            if (_connection != null)
                await _connection.DisposeAsync();
            await _server.StopAsync();
        }

        private async Task<ConfigurationManager> connect()
        {
            if (_connection != null)
                await _connection.DisposeAsync();
            _connection = await ConnectionManager.CreateServerConnection(new ConnectionNode("127.0.0.1", null, _server.Port), 5,
                "ngp-server", File.ReadAllText(_server.CertificatePath), CancellationToken.None);
            await _connection.Invoker.StartAsync();
            var login = await _connection.Invoker.ExecuteAsync<AuthenticationService.AuthenticationServiceClient, AuthenticateResponseEx>(
                client => client.AuthenticateExAsync(new AuthenticateRequest { UserName = "root", Password = "root" }));
            _connection.AuthToken = new Metadata.Entry(login.TokenName, login.TokenValue);

            var notifications = new Mock<INotificationServiceProxy>();
            notifications.Setup(n => n.ExportSettingsChanged.Connect(null, false)).Returns(Observable.Never<Norvivio.Bl.Settings.ExportSettingsChanged>());
            notifications.Setup(n => n.BookmarkSettingsChanged.Connect(null, false)).Returns(Observable.Never<Norvivio.Bl.Settings.BookmarkSettingsChanged>());
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.Grpc).Returns(_connection.Invoker);
            root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
            root.Setup(r => r.NotificationService).Returns(notifications.Object);
            var security = new Mock<ISecurityManager>();
            security.Setup(s => s.CurrentUser).Returns(new Mock<IUser>().Object);
            return new ConfigurationManager(security.Object, new SystemConfigurationStorage(root.Object), root.Object);
        }

        [Test]
        public async Task SavedJournalAndAlertSettingsAreReadBackAfterReconnecting()
        {
            using (var manager = await connect())
            {
                var journal = manager.JournalSettings;
                journal.SystemJournalRetentionPeriodDays = 9;
                journal.CleanupPeriod = 5;
                manager.SaveJournalSettings(journal);

                var alerts = manager.AlertTimeoutSettings;
                Assert.That(alerts.IsCommentRequiredForWarningAlert, Is.False, "the server's configuration, not the client's default");
                alerts.AlertPendingMaxTimeInSeconds = 90;
                alerts.IsCommentRequiredForFalseAlert = true;
                manager.SaveAlertTimeoutSettings(alerts);
            }

            using (var manager = await connect())
            {
                Assert.That(manager.JournalSettings.SystemJournalRetentionPeriodDays, Is.EqualTo(9));
                Assert.That(manager.JournalSettings.CleanupPeriod, Is.EqualTo(5));
                Assert.That(manager.JournalSettings.Etag, Is.Not.Empty);
                Assert.That(manager.AlertTimeoutSettings.AlertPendingMaxTimeInSeconds, Is.EqualTo(90));
                Assert.That(manager.AlertTimeoutSettings.IsCommentRequiredForFalseAlert, Is.True);
            }
        }

        [Test]
        public void SavedUIOptionsAreReadBackByTheNextStart()
        {
            var home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var previousDataHome = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            try
            {
                using (var storage = new ConfigurationStorage(false))
                using (var manager = new ConfigurationManager())
                {
                    ServiceLocator.RegisterInstance<IConfigurationStorage>(storage);
                    var options = manager.UIOptions;
                    options.PagingTime = 7;
                    options.ShowHints = false;
                    manager.SaveUIOptions(options);
                }

                using (var storage = new ConfigurationStorage(false))
                using (var manager = new ConfigurationManager())
                {
                    ServiceLocator.RegisterInstance<IConfigurationStorage>(storage);
                    Assert.That(manager.UIOptions.PagingTime, Is.EqualTo(7));
                    Assert.That(manager.UIOptions.ShowHints, Is.False);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IConfigurationStorage>();
                System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
                Directory.Delete(home, true);
            }
        }
    }
}
