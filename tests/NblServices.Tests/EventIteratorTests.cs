using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Health.V1;
using Grpc.HealthCheck;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// The event subscription against a local notifier that streams batches with cache-maintenance events in them.
    /// </summary>
    public class EventIteratorTests
    {
        private class NotifierServer : DomainNotifier.DomainNotifierBase
        {
            public override async Task PullDetailedEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
            {
                await responseStream.WriteAsync(new Events { Items = { new Event { Body = Any.Pack(new CacheableEvent()) }, new Event { Body = Any.Pack(new Alert()) } } });
                await responseStream.WriteAsync(new Events { Items = { new Event { Body = Any.Pack(new CacheableEvent()) } } });
            }
        }

        private class StartingNotifierServer : DomainNotifier.DomainNotifierBase
        {
            public int Calls;

            public override async Task PullDetailedEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
            {
                // The first call finds the notifier still starting.
                if (++Calls == 1)
                    throw new RpcException(new Status(StatusCode.Unavailable, "starting"));
                await responseStream.WriteAsync(new Events { Items = { new Event { Body = Any.Pack(new Alert()) } } });
            }
        }

        [Test]
        public async Task StreamRead_AfterAnUnavailableStart_RetriesWithANewCall()
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("en-US");
            var certificate = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.crt"));
            var key = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.key"));
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
            var notifier = new StartingNotifierServer();
            var server = new Server { Services = { DomainNotifier.BindService(notifier), Health.BindService(health) } };
            var port = server.Ports.Add("127.0.0.1", 0, new SslServerCredentials(new[] { new KeyCertificatePair(certificate, key) }));
            server.Start();
            try
            {
                var node = new ConnectionNode("127.0.0.1", null, port);
                var connection = await ConnectionManager.CreateServerConnection(node, 5, "localhost", certificate, CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var deadlines = Mock.Of<IDeadlineService>(d => d.Timeout(It.IsAny<object>(), It.IsAny<EServiceOpertions>()) == 30000
                                                                && d.Deadline(It.IsAny<object>(), It.IsAny<EServiceOpertions>()) == System.DateTime.UtcNow.AddSeconds(30));
                    using var call = connection.Invoker.GetStreamingCall<DomainNotifier.DomainNotifierClient, Events>(
                        grpc => grpc.Client.PullDetailedEvents(new PullEventsRequest(), deadline: grpc.Deadline), deadlines, CancellationToken.None, out var channel);

                    Assert.That(await connection.Invoker.MoveNext(channel, call), Is.True);
                    Assert.That(call.ResponseStream.Current.Items.Single().Body.Is(Alert.Descriptor));
                    Assert.That(notifier.Calls, Is.EqualTo(2));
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

        [Test]
        public async Task Run_DropsCacheEventsAndBatchesLeftEmpty()
        {
            var certificate = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.crt"));
            var key = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.key"));
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
            var server = new Server { Services = { DomainNotifier.BindService(new NotifierServer()), Health.BindService(health) } };
            var port = server.Ports.Add("127.0.0.1", 0, new SslServerCredentials(new[] { new KeyCertificatePair(certificate, key) }));
            server.Start();
            try
            {
                var node = new ConnectionNode("127.0.0.1", null, port);
                var connection = await ConnectionManager.CreateServerConnection(node, 5, "localhost", certificate, CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var root = new Mock<IBaseRootContainer>();
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.ConnectionNode).Returns(node);
                    root.Setup(r => r.DomainName).Returns("domain");

                    using var iterator = new EventIterator(root.Object, new EventFilters());
                    var batches = await iterator.Run().ToList();

                    Assert.That(batches.Select(b => b.Select(e => e.Body.Is(Alert.Descriptor)).ToArray()), Is.EqualTo(new[] { new[] { true } }));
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
