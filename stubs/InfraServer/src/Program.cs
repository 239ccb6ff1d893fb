// Stand-in for the platform's infrastructure server: binds its execution manager and configuration manager in the naming service.
using System;
using System.Runtime.Remoting.Channels;
using System.Threading;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;
using omg.org.CosNaming;

namespace InfraServer {

    internal static class Program {
        private static int Main(string[] args) {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port)) {
                Console.Error.WriteLine("usage: InfraServer.exe port configuration-folder");
                return 2;
            }
            ChannelServices.RegisterChannel(new IiopChannel(0), false);
            NamingContext root = CorbaInit.GetInit().GetNameService("127.0.0.1", port);
            Bind(root, "ExecutionManager", "ExecutionManager", new ExecutionManagerImpl());
            Bind(root, "ConfigManagement", "Manager", new ConfigManagerImpl(new ConfigRepositoryImpl(args[1])));
            Console.WriteLine("ready");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Binds obj as context/name, in a new context that replaces one left by an earlier run.</summary>
        private static void Bind(NamingContext root, string context, string name, MarshalByRefObject obj) {
            NameComponent[] contextName = { new NameComponent(context, "") };
            try {
                root.unbind(contextName);
            }
            catch (omg.org.CosNaming.NamingContext_package.NotFound) {
            }
            root.bind_new_context(contextName).bind(new[] { new NameComponent(name, "") }, obj);
        }
    }
}
