using System;
using System.Text;
using CommonNotification;
using garvito.ngp.Application;

namespace Corba.Peer
{
    /// <summary>
    /// Usage: Corba.Peer.exe blob|supplier &lt;naming service port&gt; &lt;container name&gt; [blob text].
    /// Binds a BlobIteratorImpl ("Blob.main") or a DynamicSupplier ("EventSupplier") in a new advertised
    /// container, prints "ready", then sends each line read from stdin as an event until stdin closes.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            IContainer root = CorbaUtils.InitCorba("localhost", int.Parse(args[1]));
            IContainerNamed app = root.CreateContainer(args[2], true);
            DynamicSupplier supplier = null;
            if (args[0] == "blob")
            {
                app.Add("Blob.main", new BlobIteratorImpl(root.CreateContainer(), Encoding.UTF8.GetBytes(args[3]), "text/plain", "utf-8"));
            }
            else
            {
                supplier = new DynamicSupplier();
                app.Add("EventSupplier", supplier);
            }
            Console.WriteLine("ready");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                supplier.SendEvents(line);
            }
            CorbaUtils.DeinitCorba();
            return 0;
        }
    }
}
