using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Health.V1;
using Grpc.HealthCheck;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;

namespace NblServices.Tests
{
    /// <summary>
    /// The paged camera list against a local domain service that streams two pages, the first with a page token.
    /// </summary>
    public class ListIteratorTests
    {
        private class DomainServer : DomainService.DomainServiceBase
        {
            public readonly List<string> PageTokens = new List<string>();

            public override async Task ListCameras(ListCamerasRequest request, IServerStreamWriter<ListCamerasResponse> responseStream, ServerCallContext context)
            {
                PageTokens.Add(request.PageToken);
                if (request.PageToken == "")
                {
                    await responseStream.WriteAsync(new ListCamerasResponse { Items = { new Camera { AccessPoint = "a" } } });
                    await responseStream.WriteAsync(new ListCamerasResponse { Items = { new Camera { AccessPoint = "b" } }, NextPageToken = "p2" });
                }
                else
                    await responseStream.WriteAsync(new ListCamerasResponse { Items = { new Camera { AccessPoint = "c" } } });
            }
        }

        [Test]
        public async Task ListCameras_ReadsEveryStreamAndFollowsThePageToken()
        {
            var certificate = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.crt"));
            var key = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.key"));
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
            var domain = new DomainServer();
            var server = new Server { Services = { DomainService.BindService(domain), Health.BindService(health) } };
            var port = server.Ports.Add("127.0.0.1", 0, new SslServerCredentials(new[] { new KeyCertificatePair(certificate, key) }));
            server.Start();
            try
            {
                var node = new ConnectionNode("127.0.0.1", null, port);
                var connection = await ConnectionManager.CreateServerConnection(node, 5, "localhost", certificate, CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var root = new Mock<IRootContainer>();
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());

                    await using var iterator = new DRAREREX.BusinessLayer.NblServices.Iterators.ListCameraIterator(root.Object, new ListCamerasRequest(), CancellationToken.None);
                    var cameras = await iterator.Traverse().ToListAsync();

                    Assert.That(cameras.Select(c => c.AccessPoint), Is.EqualTo(new[] { "a", "b", "c" }));
                    Assert.That(domain.PageTokens, Is.EqualTo(new[] { "", "p2" }));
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
