using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// The detectors tab's automatic rules are read and saved through the root's DomainServiceProxy, against the server
    /// stand-in (stubs/NgpServer): a rule added for a detector's event is found again for that detector by a new proxy.
    /// </summary>
    public class DomainServiceProxyTests
    {
        private const string Detector = "hosts/Node1/AVDetector.1/EventSupplier";

        [Test]
        public async Task AutomaticRule_SavedThroughTheProxy_IsFoundAgainForItsDetector()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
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
                    var root = new Mock<IRootContainer>();
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
                    root.Setup(r => r.DomainName).Returns("Domain1");

                    // As the detectors tab makes a detector's first automatic rule (RulesContainerOwner.CreateDefaultMacro).
                    var rule = new MacroConfig
                    {
                        Guid = Guid.NewGuid().ToString(),
                        Name = "Entrance: motion",
                        Mode = new MacroMode { Enabled = true, Autorule = new MacroModeAutorule { ZoneAp = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0" } }
                    };
                    rule.Conditions[0] = new MacroCondition { Detector = new DetectorMacroCondition { EventType = "motion", SourceAp = Detector, State = DetectorEvent.Types.AlertState.Began } };
                    using (var proxy = new DomainServiceProxy(root.Object))
                    {
                        Assert.That((await proxy.QueryAutomaticRulesAsync(Detector, new[] { "motion" })).HasValue, Is.False);
                        await proxy.ChangeMacrosAsync(new MacroConfig[0], new[] { rule });
                    }

                    using (var proxy = new DomainServiceProxy(root.Object))
                    {
                        var found = await proxy.QueryAutomaticRulesAsync(Detector, new[] { "motion" });
                        Assert.That(found.HasValue ? found.Value.Name : null, Is.EqualTo("Entrance: motion"));
                        Assert.That((await proxy.QueryAutomaticRulesAsync(Detector, new[] { "tamper" })).HasValue, Is.False);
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
            }
        }
    }
}
