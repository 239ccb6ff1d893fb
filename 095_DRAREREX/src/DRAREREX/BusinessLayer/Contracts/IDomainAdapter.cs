/*
 * Exposes the current IDomain, a liveness flag and a domain-change event.
 */
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IDomainAdapter
    {
        event EventHandler SponsorHostDomainChanged;
        IDomain Instance { get; }
        bool IsAlive { get; }
    }
}
