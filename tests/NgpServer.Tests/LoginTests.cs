using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Domain;
using NUnit.Framework;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;
using EAuthenticateCode = Norvivio.Bl.Auth.AuthenticateResponseEx.Types.EAuthenticateCode;

namespace NgpServer.Tests
{
    /// <summary>
    /// The client's login to the server stand-in (stubs/NgpServer) over the client's own server connection: TLS with
    /// the stand-in's certificate as root and its common name as realm, as the connection factory makes it.
    /// </summary>
    public class LoginTests
    {
        [Test]
        public async Task Login_RefusesAWrongPassword_AndOpensASessionThatLaterCallsCarry()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var certificate = File.ReadAllText(server.CertificatePath);
                var connection = await ConnectionManager.CreateServerConnection(new ConnectionNode("127.0.0.1", null, server.Port), 5,
                    "ngp-server", certificate, CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    Task<AuthenticateResponseEx> login(string password) =>
                        connection.Invoker.ExecuteAsync<AuthenticationService.AuthenticationServiceClient, AuthenticateResponseEx>(
                            client => client.AuthenticateExAsync(new AuthenticateRequest { UserName = "root", Password = password }));
                    Task<GetSelfInfoResponse> selfInfo() =>
                        connection.Invoker.ExecuteAsync<NgpNodeService.NgpNodeServiceClient, GetSelfInfoResponse>(
                            client => client.GetSelfInfoAsync(new GetSelfInfoRequest()));

                    var refused = await login("wrong");
                    Assert.That(refused.ErrorCode, Is.EqualTo(EAuthenticateCode.WrongCredentials));
                    Assert.That(refused.TokenValue, Is.Empty);
                    var outside = Assert.ThrowsAsync<RpcException>(async () => await selfInfo());
                    Assert.That(outside.StatusCode, Is.EqualTo(StatusCode.Unauthenticated));

                    var accepted = await login("root");
                    Assert.That(accepted.ErrorCode, Is.EqualTo(EAuthenticateCode.Success));
                    connection.AuthToken = new Metadata.Entry(accepted.TokenName, accepted.TokenValue);
                    var node = await selfInfo();
                    Assert.That(node.Status.NodeName, Is.EqualTo("Node1"));
                    Assert.That(node.Status.Domain, Is.EqualTo("Domain1"));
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
