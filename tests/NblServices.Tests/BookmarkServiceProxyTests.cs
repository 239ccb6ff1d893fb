using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Health.V1;
using Grpc.HealthCheck;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.Utility;

namespace NblServices.Tests
{
    /// <summary>
    /// Bookmark listing against a local gRPC bookmark service that answers in pages.
    /// </summary>
    public class BookmarkServiceProxyTests
    {
        private class BookmarkServer : BookmarkService.BookmarkServiceBase
        {
            public readonly List<string> PageTokens = new List<string>();

            public override Task<ListBookmarksResponse> ListBookmarks(ListBookmarksRequest request, ServerCallContext context)
            {
                PageTokens.Add(request.PageToken);
                return Task.FromResult(request.PageToken == string.Empty
                    ? new ListBookmarksResponse { Items = { new Bookmark { Id = "b1" }, new Bookmark { Id = "b2" } }, NextPageToken = "page-2" }
                    : new ListBookmarksResponse { Items = { new Bookmark { Id = "b3" } } });
            }
        }

        [Test]
        public async Task ListBookmarks_CollectsEveryPage()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var certificate = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.crt"));
            var key = File.ReadAllText(Path.Combine(TestContext.CurrentContext.TestDirectory, "server.key"));
            var bookmarks = new BookmarkServer();
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
            var server = new Server { Services = { BookmarkService.BindService(bookmarks), Health.BindService(health) } };
            var port = server.Ports.Add("127.0.0.1", 0, new SslServerCredentials(new[] { new KeyCertificatePair(certificate, key) }));
            server.Start();
            try
            {
                var connection = await ConnectionManager.CreateServerConnection(new ConnectionNode("127.0.0.1", null, port), 5, "localhost", certificate, CancellationToken.None);
                try
                {
                    await connection.Invoker.StartAsync();
                    var root = new Mock<IRootContainer>();
                    root.Setup(r => r.Grpc).Returns(connection.Invoker);
                    root.Setup(r => r.DeadlineService).Returns(new DeadlineService());

                    var result = await new BookmarkServiceProxy(root.Object).ListBookmarksAsync(new Filter(),
                        new TimeRange(new System.DateTime(2024, 1, 1), new System.DateTime(2024, 1, 2)), CancellationToken.None);

                    Assert.That(result.Select(b => b.Id), Is.EqualTo(new[] { "b1", "b2", "b3" }));
                    Assert.That(bookmarks.PageTokens, Is.EqualTo(new[] { string.Empty, "page-2" }));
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
