using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.Web;
using DRAREREX.Application.Common;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace ClientStart.Tests
{
    // 046's HttpApi and HttApiV2 hosted as 098's Program.startHttpApiService hosts them (root and root/v2 on
    // --rest_api_port), answering for the external-setup control (IManagementApi; its ManagementApi still waits).
    public class RestApiTests
    {
        [Test]
        public void PingAnswersTheStateAndAuthenticateSignsInOnlyWhenUnlogged()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var root = $"http://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            var management = new Mock<IManagementApi>();
            management.SetupProperty(m => m.State, ApplicationState.Logged);
            management.Setup(m => m.Authenticate(It.Is<AuthenticateParams>(p => p.Login == "root" && p.Password == "bad")))
                .Returns(new AuthenticateResult { IsAuthenticated = false, AuthenticateError = "refused" });
            ServiceLocator.RegisterInstance(management.Object);

            using (var v1 = open(typeof(IHttpApi), typeof(HttpApi), root))
            using (var v2 = open(typeof(IHttApiV2), typeof(HttApiV2), root + "/v2"))
            using (var web = new WebClient())
            {
                Assert.That(web.DownloadString(root + "/Ping"), Is.EqualTo("{\"Status\":3}"));
                Assert.That(web.DownloadString(root + "/v2/Ping"), Is.EqualTo("{\"Status\":3}"));

                const string credentials = "{\"Server\":\"127.0.0.1\",\"Port\":20109,\"Login\":\"root\",\"Password\":\"bad\"}";
                web.Headers[HttpRequestHeader.ContentType] = "text/plain";
                Assert.That(web.UploadString(root + "/v2/Authenticate", credentials), Does.Contain("ALREADY REPORTED"));
                management.Verify(m => m.Authenticate(It.IsAny<AuthenticateParams>()), Times.Never);

                // as a REST client sends it: the body reaches the operation raw all the same
                management.Object.State = ApplicationState.Unlogged;
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                Assert.That(web.UploadString(root + "/Authenticate", credentials),
                    Is.EqualTo("{\"Status\":\"ERROR\",\"Description\":\"refused\"}"));
            }
        }

        private static WebServiceHost open(Type contract, Type service, string url)
        {
            var host = new WebServiceHost(service, new Uri(url));
            host.AddServiceEndpoint(contract, new System.ServiceModel.WebHttpBinding { ContentTypeMapper = new DRAREREX.Application.LanriNix.Program.RawContentTypeMapper() }, "");
            host.Open();
            return host;
        }
    }
}
