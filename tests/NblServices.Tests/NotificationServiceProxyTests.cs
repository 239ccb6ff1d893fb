using System;
using System.Collections.Generic;
using System.IO;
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
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// The notification proxy against a local notifier that sends one alert to each subscription.
    /// </summary>
    public class NotificationServiceProxyTests
    {
        private class NotifierServer : DomainNotifier.DomainNotifierBase
        {
            public override async Task PullDetailedEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
            {
                await responseStream.WriteAsync(new Events { Items = { new Event { EventType = EEventType.EtAlert, Body = Any.Pack(new Alert { Guid = "1" }) } } });
                await Task.Delay(Timeout.Infinite, context.CancellationToken).ContinueWith(_ => { });
            }
        }

        /// <summary>
        /// The all-events channel gets each event once, though the event-type enum gives an alert several names.
        /// </summary>
        [Test]
        public async Task EventsChannel_DeliversAnEventOnce()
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

                    var received = new List<Event>();
                    using (var proxy = new NotificationServiceProxy(root.Object))
                    using (proxy.Events.Connect().Subscribe(e => { lock (received) received.Add(e); }))
                        await Task.Delay(2500);

                    Assert.That(received.Count, Is.EqualTo(1));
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
