/*
 * Lets client processes on one machine send small XML-serialized messages to each other over named
 * pipes and hands them to registered forms on their UI threads. A single instance, created when
 * the type is first used, keeps one listening pipe under a unique name. Each accepted connection
 * first opens a fresh listener, then reads one Message, closes that pipe and forgets its name. A
 * received message goes to every registered form handler through Form.Invoke. Broadcasting lists
 * the pipe names of every instance, leaves out this process's own, and writes the message to each
 * in turn.
 */
#pragma warning disable CC0021

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Portability;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Xml.Serialization;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class PipeFormNotifier
    {
        static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<PipeFormNotifier>();
        [Serializable]
        public class Message
        {
            /// <summary>
            /// ClientLogLevelSync broadcasts send -1 here.
            /// </summary>
            public int nMonitorIndex;
            public int SenderPid;
            // ClientLogLevel name understood by CorbaLogLevelMapper;
            // empty on messages that do not carry a level.
            public string ClientLogLevel;
            Message() {} // for deserialization
            public Message(int nMonitorIndex)
            {
                this.nMonitorIndex = nMonitorIndex;
                SenderPid = System.Diagnostics.Process.GetCurrentProcess().Id;
            }
            public Message(int nMonitorIndex, string clientLogLevel) : this(nMonitorIndex)
            {
                ClientLogLevel = clientLogLevel;
            }
        }
        public delegate void DelegateMessageReceived(Message msg);

        /// <summary>
        /// The pipes this process is listening on, keyed by name and used to exclude them from
        /// broadcasts. Guarded by its own lock because the connection callback runs on a
        /// thread-pool thread.
        /// </summary>
        private readonly Dictionary<string, NamedPipeServerStream> _myPipes = new Dictionary<string, NamedPipeServerStream>();
        /// <summary>
        /// Form and handler pairs; the same form may be added more than once, and each pair is
        /// invoked.
        /// </summary>
        private readonly List<MessageReceivedHandler> _messageReceivedHandlers = new List<MessageReceivedHandler>();

        private class MessageReceivedHandler
        {
            public System.Windows.Forms.Form Form { get; private set; }
            public DelegateMessageReceived Handler { get; private set; }
            public MessageReceivedHandler(System.Windows.Forms.Form form, DelegateMessageReceived handler)
            {
                Form = form;
                Handler = handler;
            }
        }

        private PipeFormNotifier()
        {
            NewListener();
        }
        public static PipeFormNotifier Instance { get; private set; }

        static PipeFormNotifier()
        {
            #pragma warning disable S3879
            #pragma warning disable CC0022
            // Constructing the instance starts listening at once, so the process becomes reachable
            // as soon as the type is first touched.
            Instance = new PipeFormNotifier();
        }

        public void AddMessageReceivedHandler(System.Windows.Forms.Form form, DelegateMessageReceived handler)
        {
            lock(_messageReceivedHandlers)
                _messageReceivedHandlers.Add(new MessageReceivedHandler(form, handler));
        }
        public void RemoveMessageReceivedHandler(System.Windows.Forms.Form form)
        {
            lock (_messageReceivedHandlers)
                _messageReceivedHandlers.RemoveAll(mh => mh.Form == form);
        }

        public void SendBroadcastMessage(Message msg)
        {
            string[] pipeNames;
            lock (_myPipes)
                pipeNames = PortabilityUtils.Pipes.ListAnyInstancePipes().Where(name => !_myPipes.Keys.Contains(name)).ToArray();
            foreach (var pipeName in pipeNames)
            {
                try
                {
                    SendMessage(pipeName, msg);
                }
                catch (Exception ex) // most likely the other process recently exited and we have unable to make connection
                {
                    // A failure on one pipe is only logged at Debug level, so one unreachable
                    // process does not stop delivery to the rest.
                    Log.Debug(ex, "Unable to send pipe message to '" + pipeName + "'");
                }
            }
        }

        void WaitForConnectionCallBack(IAsyncResult iar)
        {
            try
            {
                // The new listener is opened before the message is read, so another sender can
                // connect while this one is processed.
                NewListener(); // listen again
                Message msg = StopConnectedPipeAndGetMessage(iar);
                MessageReceivedHandler[] handlers;
                lock(_messageReceivedHandlers)
                    handlers = _messageReceivedHandlers.ToArray();
                foreach (var handler in handlers)
                {
                    try
                    {
                        // Invoke runs the handler on the form's UI thread and blocks this callback
                        // until it returns; a failure for one form is logged and the rest still
                        // run.
                        handler.Form.Invoke(handler.Handler, msg);
                    }
                    catch(Exception ex)
                    {
                        Log.Error(ex, string.Format("Pipe WaitForConnectionCallBack error while process form {0}", handler.Form));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Pipe WaitForConnectionCallBack error");
            }
        }
        private class PipeStateObject
        {
            public NamedPipeServerStream PipeServer { get; private set; }
            public string PipeName { get; private set; }
            public PipeStateObject(string pipeName, NamedPipeServerStream pipeServer)
            {
                PipeName = pipeName;
                PipeServer = pipeServer;
            }
        }
        private void NewListener()
        {
            var pipeName = PortabilityUtils.Pipes.GetUniquePipeName();
            lock (_myPipes)
            {
                // An inbound-only, byte-mode, asynchronous server; -1 sets no fixed cap on
                // instances with this name.
                var server = new NamedPipeServerStream(pipeName, PipeDirection.In, maxNumberOfServerInstances: -1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                _myPipes.Add(pipeName, server);
                server.BeginWaitForConnection(WaitForConnectionCallBack, new PipeStateObject(pipeName, server));
            }
        }
        Message StopConnectedPipeAndGetMessage(IAsyncResult iar)
        {
            var state = (PipeStateObject)iar.AsyncState;
            var server = state.PipeServer;
            var pipeName = state.PipeName;
            server.EndWaitForConnection(iar);
            Message ret;
            using (var sr = new StreamReader(server))
                ret = (Message) GetSerializer().Deserialize(sr);
            server.Close();
            lock (_myPipes)
                _myPipes.Remove(pipeName);
            return ret;
        }
        private void SendMessage(string pipeName, Message msg)
        {
            // "." targets the local machine. Connect waits a bounded time for the server and
            // throws TimeoutException if it does not appear.
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
            {
                client.Connect(1000);
                var serializer = GetSerializer();
                using (var sr = new StreamWriter(client))
                {
                    serializer.Serialize(sr, msg);
                    // Pushes the buffered XML into the pipe before the writer and client are
                    // disposed.
                    sr.Flush();
                }
            }
        }
        private XmlSerializer GetSerializer()
        {
            // A new serializer is built on each call; sender and receiver both serialize the
            // Message type, so the XML matches.
            return new XmlSerializer(typeof(Message));
        }
    }
}
