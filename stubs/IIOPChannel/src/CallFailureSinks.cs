// Stand-in for the IIOP.NET runtime: turns the failures of a remoting call into the CORBA system exceptions the callers catch (Ch.Elca.Iiop.MessageHandling).
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using omg.org.CORBA;

namespace Ch.Elca.Iiop.MessageHandling {

    /// <summary>Makes the first sink of a call, before the formatter.</summary>
    internal sealed class ObjectNotExistSinkProvider : IClientChannelSinkProvider {
        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData) {
            return new ObjectNotExistSink((IMessageSink)Next.CreateSink(channel, url, remoteChannelData));
        }
    }

    /// <summary>Makes the sink between the formatter and the transport.</summary>
    internal sealed class TransportFailureSinkProvider : IClientChannelSinkProvider {
        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData) {
            return new TransportFailureSink(Next.CreateSink(channel, url, remoteChannelData));
        }
    }

    /// <summary>The answer of a process that no longer serves the object becomes OBJECT_NOT_EXIST.</summary>
    internal sealed class ObjectNotExistSink : IMessageSink, IClientChannelSink {
        // What the remoting server answers for an object it does not serve (any more).
        private const string NoReceiver = "No receiver for uri";

        private readonly IMessageSink _next;

        internal ObjectNotExistSink(IMessageSink next) {
            _next = next;
        }

        public IMessageSink NextSink {
            get { return _next; }
        }

        public IMessage SyncProcessMessage(IMessage msg) {
            IMessage reply = _next.SyncProcessMessage(msg);
            IMethodReturnMessage methodReturn = reply as IMethodReturnMessage;
            if (methodReturn != null && methodReturn.Exception is RemotingException && methodReturn.Exception.Message.Contains(NoReceiver)) {
                return new ReturnMessage(new OBJECT_NOT_EXIST(0, CompletionStatus.Completed_No, methodReturn.Exception), (IMethodCallMessage)msg);
            }
            return reply;
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink) {
            return _next.AsyncProcessMessage(msg, replySink);
        }

        public IClientChannelSink NextChannelSink {
            get { return null; }
        }

        public IDictionary Properties {
            get { return null; }
        }

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
                                   out ITransportHeaders responseHeaders, out Stream responseStream) {
            throw new NotSupportedException();
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream) {
            throw new NotSupportedException();
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream) {
            throw new NotSupportedException();
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers) {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// What the transport throws means the peer process was not reached or did not answer: TIMEOUT when the
    /// socket timed out, TRANSIENT otherwise.
    /// </summary>
    internal sealed class TransportFailureSink : IClientChannelSink {
        private readonly IClientChannelSink _next;

        internal TransportFailureSink(IClientChannelSink next) {
            _next = next;
        }

        public IClientChannelSink NextChannelSink {
            get { return _next; }
        }

        public IDictionary Properties {
            get { return null; }
        }

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
                                   out ITransportHeaders responseHeaders, out Stream responseStream) {
            try {
                _next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
            }
            catch (Exception e) {
                SocketException socketError = e as SocketException ?? e.InnerException as SocketException;
                if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut) {
                    throw new TIMEOUT(0, CompletionStatus.Completed_MayBe, e);
                }
                throw new TRANSIENT(0, CompletionStatus.Completed_MayBe, e);
            }
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream) {
            _next.AsyncProcessRequest(sinkStack, msg, headers, stream);
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream) {
            throw new NotSupportedException();
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers) {
            return _next.GetRequestStream(msg, headers);
        }
    }
}
