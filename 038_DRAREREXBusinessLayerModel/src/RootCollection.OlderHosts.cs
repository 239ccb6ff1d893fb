using System.Linq;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class RootCollection
    {
        /// <summary>
        /// The main root's sponsor host among its domain's nodes; null while no main root is connected.
        /// </summary>
        public garvito.ngp.BusinessLayer.IHost SponsorHostForMainDomain => MainRoot?.DomainComponentCollections.GetSponsorHost();

        /// <summary>
        /// The first connected domain's node of that name.
        /// </summary>
        public garvito.ngp.BusinessLayer.IHost GetHostBy(string name)
        {
            return _aliveRoots.Items
                .Select(root => root.DomainComponentCollections.Nodes.Lookup(name))
                .Where(host => host.HasValue)
                .Select(host => host.Value)
                .FirstOrDefault();
        }

        /// <summary>
        /// The roots here are the gRPC ones, which have no domain of the older business layer's model.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<garvito.ngp.BusinessLayer.IDomain> Domains
        {
            get { throw new global::System.NotSupportedException("The older business layer's domains are not available in this build."); }
        }
    }
}
