// Stand-in for the video-management server that the desktop client logs in to (a host these machines lack): serves the
// gRPC services of the client's calls over TLS on 127.0.0.1, with a certificate it makes at start, and answers the
// cluster discovery (HTTP GET /cluster/nodes) with its one node, which it also announces over multicast DNS (service
// _ngp._tcp, TXT node=, domain=, bl-endpoints=, endpoints=, as 007's HostNamesList reads them);
// HTTP GET /alerts/raise?camera=<access point>[&initiator=<login>] raises an alert on that camera, as an operator's
// elsewhere would (it answers the alert's id, 404 for an unknown camera).
// mono NgpServer.exe [port [http-port [seed folder [certificate folder]]]]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Grpc.Health.V1;
using Grpc.HealthCheck;
using Makaretu.Dns;
using Newtonsoft.Json;

namespace NgpServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            int port = args.Length > 0 ? int.Parse(args[0]) : 20109;
            int httpPort = args.Length > 1 ? int.Parse(args[1]) : 20110;
            var server = Start(port, httpPort, args.Length > 2 ? args[2] : Path.Combine(folder, "seed"), args.Length > 3 ? args[3] : folder);
            Console.WriteLine($"Serving gRPC on 127.0.0.1:{server.Port}, cluster discovery on http://127.0.0.1:{httpPort}/cluster/nodes");
            Console.WriteLine("Root certificate: " + server.CertificatePath);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts the servers (gRPC port 0: any free one); the certificate and key go into certificateFolder.</summary>
        public static Running Start(int port, int httpPort, string seedFolder, string certificateFolder)
        {
            var state = new State(seedFolder);
            var (certificate, key) = Certificate.Make(certificateFolder, state.Node.Status.NodeName);
            var health = new HealthServiceImpl();
            health.SetStatus(string.Empty, HealthCheckResponse.Types.ServingStatus.Serving);
            var sessions = new SessionInterceptor(state);
            var events = new EventStore(state);
            var archive = new ArchiveServiceImpl(state, events, certificateFolder);
            // The media engine's stand-in (stubs/MMClient) gives no live picture of the streams of a camera marked off.
            File.WriteAllLines(Path.Combine(certificateFolder, "cameras-off.txt"),
                state.Cameras.Items.Where(camera => !camera.IsActivated).SelectMany(camera => camera.VideoStreams).Select(stream => stream.StreamAcessPoint));
            var logic = new LogicServiceImpl(state, events);
            var server = new Server
            {
                Services =
                {
                    Health.BindService(health),
                    Norvivio.Bl.Auth.AuthenticationService.BindService(new AuthenticationServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Security.SecurityService.BindService(new SecurityServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Domain.DomainService.BindService(new DomainServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Domain.NgpNodeService.BindService(new NgpNodeServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Domain.DomainManager.BindService(new DomainManagerImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Config.ConfigurationService.BindService(new ConfigurationServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Layout.LayoutManager.BindService(new LayoutManagerImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Events.DomainNotifier.BindService(new DomainNotifierImpl(events)).Intercept(sessions),
                    Norvivio.Bl.Logic.LogicService.BindService(logic).Intercept(sessions),
                    Norvivio.Bl.License.LicenseService.BindService(new LicenseServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Config.SharedKVStorageService.BindService(new SharedKVStorageImpl()).Intercept(sessions),
                    Norvivio.Bl.Settings.DomainSettingsService.BindService(new DomainSettingsServiceImpl()).Intercept(sessions),
                    Norvivio.Bl.Maintenance.ConfigurationManager.BindService(new ConfigurationManagerImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Archive.ArchiveService.BindService(archive).Intercept(sessions),
                    Norvivio.Bl.Mmexport.ExportService.BindService(new ExportServiceImpl(state, archive)).Intercept(sessions),
                    Norvivio.Bl.Events.EventHistoryService.BindService(new EventHistoryServiceImpl(events)).Intercept(sessions),
                    Norvivio.Bl.Vmda.VMDAService.BindService(new VmdaServiceImpl(state)).Intercept(sessions),
                    Norvivio.Bl.Bookmarks.BookmarkService.BindService(new BookmarkServiceImpl(state, events)).Intercept(sessions),
                    Norvivio.Bl.Ptz.TelemetryService.BindService(new TelemetryServiceImpl(state, events)).Intercept(sessions),
                    Norvivio.Bl.Maps.MapService.BindService(new MapServiceImpl(state, events, seedFolder)).Intercept(sessions),
                    Norvivio.Bl.Notifications.EMailNotifier.BindService(new EMailNotifierImpl()).Intercept(sessions),
                    Norvivio.Bl.Statistics.StatisticService.BindService(new StatisticServiceImpl()).Intercept(sessions),
                    Norvivio.Bl.Audit.AuditEventInjector.BindService(new AuditEventInjectorImpl(state, events)).Intercept(sessions),
                    Norvivio.Bl.Tz.TimeZoneManager.BindService(new TimeZoneManagerImpl()).Intercept(sessions),
                    Norvivio.Bl.Groups.GroupManager.BindService(new GroupManagerImpl(state, events)).Intercept(sessions)
                }
            };
            int bound = server.Ports.Add("127.0.0.1", port, new SslServerCredentials(new[] { new KeyCertificatePair(certificate, key) }));
            server.Start();
            return new Running(server, bound, Path.Combine(certificateFolder, "server.crt"), discovery(state, httpPort, bound, logic), announce(state, server.Ports.Single()));
        }

        /// <summary>Announces the node over multicast DNS: an instance of _ngp._tcp named after it, with its name, domain and
        /// gRPC endpoint (the address it listens on) in TXT strings; it serves no CORBA endpoints.</summary>
        private static ServiceDiscovery announce(State state, ServerPort port)
        {
            var node = state.Node.Status;
            var profile = new ServiceProfile(node.NodeName, "_ngp._tcp", (ushort)port.BoundPort);
            profile.AddProperty("node", node.NodeName);
            profile.AddProperty("domain", node.Domain);
            profile.AddProperty("bl-endpoints", port.Host + ":" + port.BoundPort);
            profile.AddProperty("endpoints", "");
            var announcing = new ServiceDiscovery();
            announcing.Advertise(profile);
            return announcing;
        }

        /// <summary>Answers GET /cluster/nodes with the node and its gRPC endpoint (port 0: none), and GET /alerts/raise.</summary>
        private static HttpListener discovery(State state, int httpPort, int grpcPort, LogicServiceImpl logic)
        {
            if (httpPort == 0)
                return null;
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{httpPort}/cluster/");
            listener.Prefixes.Add($"http://127.0.0.1:{httpPort}/alerts/");
            listener.Start();
            var nodes = JsonConvert.SerializeObject(new[] { new { name = state.Node.Status.NodeName, nbl = new[] { "127.0.0.1:" + grpcPort } } });
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    var path = context.Request.Url.AbsolutePath.TrimEnd('/');
                    var alert = path == "/alerts/raise" ? logic.Raise(context.Request.QueryString["camera"] ?? "", context.Request.QueryString["initiator"] ?? "") : null;
                    var found = path == "/cluster/nodes" || alert != null;
                    var body = Encoding.UTF8.GetBytes(alert != null ? JsonConvert.SerializeObject(alert) : found ? nodes : "");
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        public class Running
        {
            private readonly Server _server;
            private readonly HttpListener _discovery;
            private readonly ServiceDiscovery _announcing;

            public Running(Server server, int port, string certificatePath, HttpListener discovery, ServiceDiscovery announcing)
            {
                _server = server;
                Port = port;
                CertificatePath = certificatePath;
                _discovery = discovery;
                _announcing = announcing;
            }

            public int Port { get; }
            public string CertificatePath { get; }

            public Task StopAsync()
            {
                _discovery?.Close();
                _announcing.Dispose();
                return _server.ShutdownAsync();
            }
        }
    }
}
