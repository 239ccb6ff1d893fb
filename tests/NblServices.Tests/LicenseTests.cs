using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Health.V1;
using Grpc.HealthCheck;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Events;
using Norvivio.Bl.License;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// The client's licence against a local licence service whose licence service is unavailable and which names
    /// the restrictions of two nodes.
    /// </summary>
    public class LicenseTests
    {
        private class LicenseServer : LicenseService.LicenseServiceBase
        {
            public override Task<LicenseKeyInfoResponse> LicenseKeyInfo(LicenseKeyInfoRequest request, ServerCallContext context) =>
                Task.FromResult(new LicenseKeyInfoResponse { LsStatus = LicenseServiceStatus.LsUnavailable });

            public override Task<LicenseKeyResponse> LicenseKey(LicenseKeyRequest request, ServerCallContext context) =>
                Task.FromResult(new LicenseKeyResponse());

            public override Task<RestrictionsResponse> Restrictions(RestrictionsRequest request, ServerCallContext context) =>
                Task.FromResult(new RestrictionsResponse());

            public override async Task GetNodeRestrictions(GetNodeRestrictionsRequest request, IServerStreamWriter<GetNodeRestrictionsResponse> responseStream, ServerCallContext context)
            {
                foreach (var node in request.Nodes)
                    await responseStream.WriteAsync(new GetNodeRestrictionsResponse
                    {
                        NodeRef = new Norvivio.Bl.License.NodeRef { Name = node.Name },
                        Restrictions = new NodeRestrictions { Total = new Constraints { Constraints_ = { new Constraint { Feature = "camera", Count = 4 } } } }
                    });
            }
        }

        [Test]
        public async Task License_ReadsTheServiceStateAndTheNodesRestrictions()
        {
            var certificate = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.crt"));
            var key = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.key"));
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
            var server = new Server { Services = { LicenseService.BindService(new LicenseServer()), Health.BindService(health) } };
            var port = server.Ports.Add("127.0.0.1", 0, new SslServerCredentials(new[] { new KeyCertificatePair(certificate, key) }));
            server.Start();
            try
            {
                var node = new ConnectionNode("127.0.0.1", null, port);
                var connection = await ConnectionManager.CreateServerConnection(node, 5, "localhost", certificate, CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var events = new Mock<IEventChannel<LicenseServiceEvent>>();
                    events.Setup(c => c.Connect(null, false)).Returns(Observable.Never<LicenseServiceEvent>());
                    var notifications = new Mock<INotificationServiceProxy>();
                    notifications.Setup(n => n.LicenseServiceEvent).Returns(events.Object);
                    var root = new Mock<IBaseRootContainer>();
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());
                    root.Setup(r => r.NotificationService).Returns(notifications.Object);

                    using var license = new License(root.Object);

                    Assert.That(license.IsUnavailable, Is.True);
                    var restriction = await license.GetNodeRestrictionAsync("node1");
                    Assert.That(restriction.Node, Is.EqualTo("node1"));
                    Assert.That(restriction.Restrictions.Total.Constraints_[0].Count, Is.EqualTo(4));
                }
                finally
                {
                    await connection.DisposeAsync();
                }
            }
            finally
            {
                await server.ShutdownAsync();
            }
        }
    }
}
