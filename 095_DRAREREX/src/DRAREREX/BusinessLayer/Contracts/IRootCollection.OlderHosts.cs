namespace DRAREREX.BusinessLayer.Contracts
{
    public partial interface IRootCollection
    {
        /// <summary>
        /// The host the main domain's connection goes through; null while none is connected (111's
        /// UnattachedHostGroupController).
        /// </summary>
        garvito.ngp.BusinessLayer.IHost SponsorHostForMainDomain { get; }

        /// <summary>
        /// The domains in the older business layer's model (111 SameCameraController lists their hosts).
        /// </summary>
        System.Collections.Generic.IEnumerable<garvito.ngp.BusinessLayer.IDomain> Domains { get; }

        /// <summary>
        /// The host of that name among the connected domains' nodes; null when none has it (111 HostConfigurableObject).
        /// </summary>
        garvito.ngp.BusinessLayer.IHost GetHostBy(string name);
    }
}
