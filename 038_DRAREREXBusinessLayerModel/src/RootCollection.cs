using System.Linq;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// The main client's roots, one for each domain server it connects to. Roots lists those connected now; with
    /// several domains (or a cloud connection) every domain keeps reconnecting on its own.
    /// </summary>
    public partial class RootCollection : BaseRootCollection<IRootContainer>, IRootCollection
    {
        private readonly IObservableList<ConnectionNode> _nodes;
        private readonly EnumerableSourceList<IRootContainer> _aliveRoots = new EnumerableSourceList<IRootContainer>();

        public RootCollection(IObservableList<ConnectionNode> nodes, bool crossSystem)
        {
            _nodes = nodes;
            ConnectionStrategy = crossSystem
                ? new CrossSystemConnectionStrategy(this, nodes, _aliveRoots)
                : new SingleRootConnectionStrategy<IRootContainer>(this, nodes.Items, _aliveRoots);
        }

        public event DataEventHandler<string> ApplyingDeferredChangesError;

        public bool IsMultiDomain => _nodes.Count > 1;

        public IExtendedObservableList<IRootContainer> Roots => _aliveRoots;

        public override IRootContainer CreateRootContainer(ConnectionNode node)
        {
            return new RootContainer(node);
        }

        public IRootContainer GetRoot(string domainName)
        {
            return _aliveRoots.Items.FirstOrDefault(root => root.DomainName == domainName);
        }

        public void ConnectMultiDomainIfNeeded()
        {
            if (IsMultiDomain)
                (ConnectionStrategy as CrossSystemConnectionStrategy)?.ConnectMultiDomain();
        }
    }
}
