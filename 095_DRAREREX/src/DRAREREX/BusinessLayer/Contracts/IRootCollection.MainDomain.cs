namespace DRAREREX.BusinessLayer.Contracts
{
    public partial interface IRootCollection
    {
        /// <summary>
        /// The main domain in the older business layer's model (133 MapObjectDialog lists its hosts' device nodes).
        /// </summary>
        garvito.ngp.BusinessLayer.IDomain MainDomain { get; }
    }
}
