// Stand-in for the platform's infrastructure server of one host: binds its host agent, domain, execution manager
// (with its event supplier and dictionary), configuration manager, trader, shared database manager, licence service and
// file browser (over the configuration folder) in the naming service, at the root and under hosts/<node>, and the video
// objects seeded from the folder (VideoObjectsImpl.cs).
using System;
using System.Runtime.Remoting.Channels;
using System.Threading;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;
using CommonNotification;
using omg.org.CosNaming;

namespace InfraServer {

    internal static class Program {
        private static int Main(string[] args) {
            int port;
            if (args.Length < 2 || args.Length > 4 || !int.TryParse(args[0], out port)) {
                Console.Error.WriteLine("usage: InfraServer.exe port configuration-folder [node [domain]]");
                return 2;
            }
            string node = args.Length > 2 ? args[2] : "LOCALHOST";
            string domainName = args.Length > 3 ? args[3] : "DOMAIN";
            ChannelServices.RegisterChannel(new IiopChannel(0), false);
            NamingContext root = CorbaInit.GetInit().GetNameService("127.0.0.1", port);

            ConfigRepositoryImpl repository = new ConfigRepositoryImpl(args[1], new NameComponent("hosts", ""), new NameComponent(node, ""));
            ConfigManagerImpl configManager = new ConfigManagerImpl(repository);
            DynamicSupplier events = new DynamicSupplier();
            ExecutionManagerImpl executionManager = new ExecutionManagerImpl(repository, node, events);
            DictionaryImpl dictionary = new DictionaryImpl(args[1]);
            HostAgentImpl hostAgent = new HostAgentImpl(node, new DomainImpl(domainName, node), new LookupImpl(repository, node));
            SharedDatabaseManagerImpl sharedDatabaseManager = new SharedDatabaseManagerImpl(new GuiManagerImpl(executionManager));
            LicenseServiceImpl licenseService = new LicenseServiceImpl();

            foreach (string prefix in new[] { "", "hosts/" + node + "/" }) {
                Bind(root, prefix + "ExecutionManager/ExecutionManager", executionManager);
                Bind(root, prefix + "ExecutionManager/EventSupplier", events);
                Bind(root, prefix + "ExecutionManager/Dictionary", dictionary);
                Bind(root, prefix + "ConfigManagement/Manager", configManager);
                Bind(root, prefix + "HostAgent/HostAgent", hostAgent);
                Bind(root, prefix + "LicenseService/Server", licenseService);
            }
            Bind(root, "SharedDatabaseManagement/Manager", sharedDatabaseManager);
            Bind(root, "hosts/" + node + "/FileBrowser/Root", new FolderImpl(args[1], args[1]));
            VideoObjects.Start(args[1], node, (path, obj) => Bind(root, path, obj));
            Console.WriteLine("ready");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Binds obj under the path "a/b/name": the contexts on the way are taken as they are or made, and an
        /// object left under the name by an earlier run is replaced.
        /// </summary>
        private static void Bind(NamingContext root, string path, MarshalByRefObject obj) {
            string[] parts = path.Split('/');
            NamingContext context = root;
            for (int i = 0; i < parts.Length - 1; i++) {
                NameComponent[] contextName = { new NameComponent(parts[i], "") };
                try {
                    context = (NamingContext)context.resolve(contextName);
                }
                catch (omg.org.CosNaming.NamingContext_package.NotFound) {
                    context = context.bind_new_context(contextName);
                }
            }
            NameComponent[] name = { new NameComponent(parts[parts.Length - 1], "") };
            try {
                context.unbind(name);
            }
            catch (omg.org.CosNaming.NamingContext_package.NotFound) {
            }
            context.bind(name, obj);
        }
    }
}
