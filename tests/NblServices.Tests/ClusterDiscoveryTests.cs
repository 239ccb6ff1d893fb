using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NUnit.Framework;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;

namespace NblServices.Tests
{
    /// <summary>
    /// Cluster discovery against a local HTTP listener that answers as a cluster does.
    /// </summary>
    public class ClusterDiscoveryTests
    {
        private static HttpListener listen(out string address, int status, string body)
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            address = "127.0.0.1:" + port;
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://{address}/cluster/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        [Test]
        public void Discover_ReturnsTheNodesOfTheCluster_AndResolvesANodeByName()
        {
            using (var listener = listen(out var address, 200,
                       "[{\"name\":\"Node1\",\"nbl\":[\"10.0.0.1:20109\",\"10.0.1.1:20109\"],\"corba\":[\"iiop:1.2@10.0.0.1:20111\"]},{\"name\":\"Node2\",\"nbl\":[\"10.0.0.2:20109\"]}]"))
            {
                var nodes = ClusterNgpNodeDiscovery.Discover(address, ClusterNgpNodeDiscovery.ResolveClusterNodeUrl);

                Assert.That(nodes.Select(n => n.QualifiedNodeName), Is.EqualTo(new[] { address + "/Node1", address + "/Node2" }));
                Assert.That(nodes[0].Endpoints, Is.EqualTo("10.0.0.1:20109,10.0.1.1:20109"));
                Assert.That(nodes[0].CorbaEndpoints, Is.EqualTo("iiop:1.2@10.0.0.1:20111"));
                Assert.That(ClusterNgpNodeDiscovery.ResolveClusterNodeUrl("node2", address), Is.EqualTo("10.0.0.2:20109"));
                Assert.That(ClusterNgpNodeDiscovery.ResolveClusterNodeUrl("Node3", address), Is.Null);
            }
        }

        [Test]
        public void Discover_WrapsTheHttpErrorOfTheCluster()
        {
            using (var listener = listen(out var address, 503, string.Empty))
            {
                var error = Assert.Throws<DiscoveryFailedException>(() => ClusterNgpNodeDiscovery.Discover(address));

                Assert.That(((HttpWebResponse)((WebException)error.InnerException).Response).StatusCode, Is.EqualTo(HttpStatusCode.ServiceUnavailable));
            }
        }
    }
}
