using System;
using System.Globalization;
using System.IO;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.BackupTool.Restore;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using Moq;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace BackupTool.Tests
{
    /// <summary>
    /// Backup and restore through the backup tool's business layer against the server stand-in: root logs in, backs the node up to
    /// a file and restores it from that file; operator, without the configuration right, is refused that right.
    /// </summary>
    public class BackupToolTests
    {
        [Test]
        public void RootBacksUpAndRestoresTheNode_OperatorLacksTheConfigurationRight()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var folder = TestContext.CurrentContext.TestDirectory;
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), temp);
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            var hostNames = new HostNamesList();
            ServiceLocator.RegisterInstance<IHostNamesList>(hostNames);
            try
            {
                using (var root = new BackupBusinessLayerProvider(new ConnectionNode("127.0.0.1", null, server.Port)))
                {
                    root.Login("root", "root", null);
                    Assert.That(root.IsConnected);
                    Assert.That(root.MainSecurityManager.CheckAccess(EFeatureAccess.FeatureAccessSettingsSetup));
                    Assert.That(root.HostNames, Is.EqualTo(new[] { "Node1" }));

                    var file = Path.Combine(temp, "Node1.json");
                    Assert.That(root.CreateBackupProcessor(new BackupParameters { File = file, Host = "Node1" }).DoWork(), Is.Empty);
                    Assert.That(File.ReadAllText(file), Does.Contain("Entrance"));
                    Assert.That(root.CreateRestoreProcessor(new RestoreParameters { File = file, Host = "Node1" }).DoWork(), Is.Empty);
                }

                using (var operatorUser = new BackupBusinessLayerProvider(new ConnectionNode("127.0.0.1", null, server.Port)))
                {
                    operatorUser.Login("operator", "operator", null);
                    Assert.That(operatorUser.MainSecurityManager.CheckAccess(EFeatureAccess.FeatureAccessSettingsSetup), Is.False);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                hostNames.Dispose();
                server.StopAsync().Wait();
            }
        }
    }
}
