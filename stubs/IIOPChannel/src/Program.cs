// Stand-in for the naming service host (the TAO Naming_Service process): serves the root naming context on the given port.
using System;
using System.Threading;
using Ch.Elca.Iiop.Services;

namespace Ch.Elca.Iiop {

    internal static class Program {
        private static int Main(string[] args) {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port)) {
                Console.Error.WriteLine("usage: IIOPChannel.exe port");
                return 2;
            }
            NameServiceHost.Start(port);
            Console.WriteLine("NameService at corbaloc:iiop:1.2@127.0.0.1:" + port + "/" + NameServiceHost.ObjectUri);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
