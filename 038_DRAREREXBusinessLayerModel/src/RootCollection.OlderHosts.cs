namespace DRAREREX.BusinessLayer.Model
{
    public partial class RootCollection
    {
        /// <summary>
        /// The main root's sponsor host among its domain's nodes; null while no main root is connected.
        /// </summary>
        public garvito.ngp.BusinessLayer.IHost SponsorHostForMainDomain => MainRoot?.DomainComponentCollections.GetSponsorHost();
    }
}
