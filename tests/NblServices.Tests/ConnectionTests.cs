using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Health.V1;
using Grpc.HealthCheck;
using Norvivio.Bl.Domain;
using NUnit.Framework;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// The client's connection to a server: a local gRPC server over TLS, made from the generated
    /// domain service base and the gRPC health service.
    /// </summary>
    public class ConnectionTests
    {
        private class DomainServer : DomainService.DomainServiceBase
        {
            public string ReceivedToken;

            public override Task<GetVersionResponse> GetVersion(GetVersionRequest request, ServerCallContext context)
            {
                ReceivedToken = context.RequestHeaders.FirstOrDefault(entry => entry.Key == GrpcConnection.ENTRY_KEY_AUTH.ToLowerInvariant())?.Value;
                return Task.FromResult(new GetVersionResponse { Version = "4.2" });
            }
        }

        [Test]
        public async Task ServerConnection_RunsCallsWithTheSessionToken()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var certificate = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.crt"));
            var key = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.key"));
            var domain = new DomainServer();
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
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
                    connection.AuthToken = new Metadata.Entry(GrpcConnection.ENTRY_KEY_AUTH, "session-1");

                    var response = await connection.Invoker.ExecuteAsync<DomainService.DomainServiceClient, GetVersionResponse>(
                        client => client.GetVersionAsync(new GetVersionRequest()));

                    Assert.That(response.Version, Is.EqualTo("4.2"));
                    Assert.That(domain.ReceivedToken, Is.EqualTo("session-1"));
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
