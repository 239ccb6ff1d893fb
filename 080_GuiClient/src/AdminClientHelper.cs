/*
 * Gives the GUI client one object through which it reaches the configuration and execution
 * services of its host node. The constructor asks the host agent for the node and host names. It
 * then builds a lazily resolved repository that finds the node's ConfigManager and wraps its
 * repository in a LocalRepositoryProxy tied to the shared transaction and batch loader. The
 * execution manager helper, the trading object and the offers manager are built over the same
 * container, host agent and repository, so reads, commits and service start or stop requests can
 * all be taken by the one transaction.
 */
using System;
using System.Collections.Generic;
using ConfiguratorInterface;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ngp.Common.Logging;
using garvito.ngp.Component;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;
using omg.org.CosNaming;
using System.Runtime.Remoting;

namespace GuiClient
{
    public partial class AdminClientHelper : IAdminClientHelper
    {
        private readonly IContainer _rootContainer;
        private string _node;
        private readonly object _configManagersGuard = new object();
        private readonly IContainerTrans _configContainer;
        private ExecutionManagerHelper _executionManager;
        private Robust<HostAgent> _hostAgent;
        private Robust<ConfigRepository> _configRepository;
        private Trading _trading;
        private IConfiguartionTransaction _transaction;
        private OffersManager _offersManager;
        private readonly IBatchLoader _batchLoader;
        public AdminClientHelper(IContainer rootContainer, IConfiguartionTransaction configuartionTransaction, IBatchLoader batchLoader, Robust<HostAgent> hostAgent)
        {
            _rootContainer = rootContainer;
            // initialize must run first: it sets _hostAgent, which the next call uses.
            initialize(configuartionTransaction, hostAgent);
            // Node and host name are read once here; the error handler rethrows a failure as an
            // ApplicationException, so the helper cannot be built without them.
            _hostAgent.ExecuteMethod(agent =>
            {
                _node = agent.NodeName;
                HostName = agent.HostName;
            }, 
                ex =>
            {
                throw new ApplicationException("Can't get node name and host name.", ex);
            });
            _configContainer = rootContainer.CreateContainer();
            _batchLoader = batchLoader;
            // The factory reads _node when it runs, so for node "n1" it resolves
            // "hosts/n1/ConfigManagement/Manager"; if the call on the manager fails, the error is
            // logged and the factory returns null.
            _configRepository = new Robust<ConfigRepository>(
                delegate
                {
                    ConfigRepository result = null;
                    var cmRobust = new Robust<ConfigManager>(() => ResolveObject($"hosts/{_node}/ConfigManagement/Manager") as ConfigManager);
                    if (cmRobust != null)
                    {
                        cmRobust.ExecuteMethod(
                            manager =>
                            {
                                // Through the proxy, reads consult pending transaction changes and
                                // the per-node batch cache, and the transaction can take commits.
                                result = new LocalRepositoryProxy(manager.ConfigRepository(), _node, _transaction, _batchLoader);
                            },
                            e => Log.Error(e));
                    }
                    return result;
                });

            // The dictionary is resolved by a fixed path in the root container, not the node path;
            // it and the repository both reach the offers manager as Robust wrappers.
            var dictionary = new Robust<Dictionary>(() => _rootContainer.FindExternalObject("ExecutionManager/Dictionary") as Dictionary);
            _offersManager = new OffersManager(_configRepository, dictionary);
        }

        public Trading Trading { get { return _trading; } }

        private void initialize(IConfiguartionTransaction configuartionTransaction, Robust<HostAgent> hostAgent)
        {
            _executionManager = new ExecutionManagerHelper(_rootContainer, configuartionTransaction);
            _hostAgent = hostAgent;
            _transaction = configuartionTransaction;
            _trading = new Trading(_hostAgent);
        }

        public IContainer RootContainer { get { return _rootContainer; } }

        public MarshalByRefObject ResolveObject(string uid)
        {
            return _rootContainer.FindExternalObject(uid);
        }
        public string Node
        {
            get
            {
                return _node;
            }
        }

        public string HostName { get; private set; }

        public IOffersManager OffersManager
        {
            get { 
                return _offersManager; 
            }
        }

        public IContainerTrans ConfigContainer
        {
            get { return _configContainer; }
        }

        public void DeleteObject(string serviceName)
        {
            DeleteObject(CorbaHelpers.StringToCosName(serviceName));
        }

        public void DeleteObject(NameComponent[] serviceName)
        {
            var objectName = ObjectName.Parse(serviceName);

            try
            {
                // Goes through the Robust repository, so the version below is read via
                // LocalRepositoryProxy and may come from the batch cache.
                ConfigRepository.ExecuteMethod(repo =>
                {
                    SConfigPacket packet = ConfigPacket.Empty();
                    packet.ServiceName = serviceName;
                    // 0x0f is MABIT_MAIN|MABIT_META|MABIT_OFFERS|MABIT_META_OFFERS, that is
                    // 1+2+4+8.
                    packet.Mask = 0x0f;
                    // Mask 1 asks only for the main part; the stored packet's current Version is
                    // copied into the removal packet.
                    packet.Version = repo.GetConfigPart(serviceName, 1).Version;

                    // The change set holds this packet alone, after two empty arrays.
                    repo.Commit(new SChangeSet(new SConfigPacket[] {}, new SConfigPacket[] {}, new[] {packet}), $"Remove service {serviceName.ToString()}");
                },
                e => Log.Error(e, "Can't delete object: {0}",serviceName));
            }
            catch (Failure fail)
            {
                // A Failure escaping ExecuteMethod is logged, not rethrown.
                Log.Error(fail, "Possible {0} was deleted by other client.", objectName.ToString());
            }
        }

        public IExecutionManager ExecutionManager { get { return _executionManager; } }
        public Robust<ConfigRepository> ConfigRepository { get { return _configRepository; } }
        public IConfiguartionTransaction Transaction { get { return _transaction; } }
        public IBatchLoader BatchLoader {get {return _batchLoader;}}
    }
}
