namespace DRAREREX.BusinessLayer.Contracts
{
    public partial interface IRootCollection
    {
        /// <summary>
        /// The host the main domain's connection goes through; null while none is connected (111's
        /// UnattachedHostGroupController).
        /// </summary>
        garvito.ngp.BusinessLayer.IHost SponsorHostForMainDomain { get; }
    }
}
