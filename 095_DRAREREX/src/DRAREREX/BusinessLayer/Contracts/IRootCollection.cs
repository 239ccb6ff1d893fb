using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Root containers, one per domain.
    /// </summary>
    public partial interface IRootCollection : IBaseRootCollection<IRootContainer>
    {
        /// <summary>
        /// Raised with the error text when applying the deferred configuration changes fails.
        /// </summary>
        event DataEventHandler<string> ApplyingDeferredChangesError;

        bool IsMultiDomain { get; }

        IExtendedObservableList<IRootContainer> Roots { get; }

        IRootContainer GetRoot(string domainName);

        /// <summary>
        /// Connects the other domains only when the multi-domain case applies.
        /// </summary>
        void ConnectMultiDomainIfNeeded();
    }
}
