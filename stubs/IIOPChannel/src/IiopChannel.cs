// Stand-in for the IIOP.NET runtime: the channels (Ch.Elca.Iiop.IiopChannel, IiopClientChannel), carried by a .NET Remoting TCP channel on the loopback address.
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Ch.Elca.Iiop.MessageHandling;

namespace Ch.Elca.Iiop {

    /// <summary>
    /// Serves the objects of this process on a TCP port of 127.0.0.1 (the "port" option; 0 takes a free one) and
    /// carries calls to objects of other processes. Remote objects travel by reference, other values by value.
    /// </summary>
    public class IiopChannel : IChannelReceiver, IChannelSender {
        private static int s_count;
        private readonly TcpChannel _transport;

        public IiopChannel(int port) : this(new Hashtable { { "port", port } }) {
        }

        /// <summary>Of the options, "port" is used; every process listens, so callbacks need no bidirectional mode.</summary>
        public IiopChannel(IDictionary properties) {
            Hashtable transportProperties = new Hashtable();
            transportProperties["name"] = "iiop" + Interlocked.Increment(ref s_count);
            transportProperties["port"] = properties["port"] ?? 0;
            transportProperties["bindTo"] = "127.0.0.1";
            transportProperties["machineName"] = "127.0.0.1";
            // Remote references and exceptions arrive as arguments too, so the server side reads every type.
            BinaryServerFormatterSinkProvider serverFormatter = new BinaryServerFormatterSinkProvider();
            serverFormatter.TypeFilterLevel = TypeFilterLevel.Full;
            // Failures of a call reach the callers as the CORBA system exceptions they catch.
            IClientChannelSinkProvider clientSinks = new ObjectNotExistSinkProvider {
                Next = new BinaryClientFormatterSinkProvider {
                    Next = new TransportFailureSinkProvider()
                }
            };
            _transport = new TcpChannel(transportProperties, clientSinks, serverFormatter);
        }

        public string ChannelName {
            get { return _transport.ChannelName; }
        }

        public int ChannelPriority {
            get { return _transport.ChannelPriority; }
        }

        public object ChannelData {
            get { return _transport.ChannelData; }
        }

        public string Parse(string url, out string objectURI) {
            return _transport.Parse(url, out objectURI);
        }

        public string[] GetUrlsForUri(string objectURI) {
            return _transport.GetUrlsForUri(objectURI);
        }

        public void StartListening(object data) {
            _transport.StartListening(data);
        }

        public void StopListening(object data) {
            _transport.StopListening(data);
        }

        public System.Runtime.Remoting.Messaging.IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI) {
            return _transport.CreateMessageSink(url, remoteChannelData, out objectURI);
        }
    }

    /// <summary>
    /// The channel of a client process. It also listens, on a free port, so that the objects the client hands
    /// out (event sinks, callbacks) can be called back, as over the connection of a bidirectional IIOP channel.
    /// </summary>
    public class IiopClientChannel : IiopChannel {
        public IiopClientChannel() : base(0) {
        }
    }
}
