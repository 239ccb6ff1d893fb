using System;
using CommonNotification;
using garvito.ngp.Application;
using garvito.ru.Notification;

namespace EventTools.Peer
{
    /// <summary>
    /// Usage: EventTools.Peer.exe channel|storage &lt;naming service port&gt; &lt;container name&gt;. Binds, in a new
    /// advertised container, an event channel ("EventConsumer" in, "EventSupplier" out) or the media storage stand-in
    /// ("Storage"), prints "ready" and serves until stdin closes.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            IContainer root = CorbaUtils.InitCorba("localhost", int.Parse(args[1]));
            IContainerNamed app = root.CreateContainer(args[2], true);
            if (args[0] == "channel")
            {
                DynamicSupplier supplier = new DynamicSupplier();
                app.Add("EventSupplier", supplier);
                app.Add("EventConsumer", new ChannelInput(supplier));
            }
            else
            {
                app.Add("Storage", MediaStorage.CreateSample());
            }
            Console.WriteLine("ready");
            while (Console.ReadLine() != null)
            {
            }
            CorbaUtils.DeinitCorba();
            return 0;
        }

        /// <summary>Stand-in for the consumer side of a server event channel: what is put into a sink goes out of the supplier.</summary>
        private sealed class ChannelInput : BaseCorbaService, EventConsumer, EventSink
        {
            private readonly DynamicSupplier _supplier;

            public ChannelInput(DynamicSupplier supplier)
            {
                _supplier = supplier;
            }

            public EventSink CreateSink()
            {
                return this;
            }

            public void PutEvents(_Event[] theEvents)
            {
                _supplier.SendEvents(Array.ConvertAll(theEvents, e => (object)e));
            }
        }
    }
}
