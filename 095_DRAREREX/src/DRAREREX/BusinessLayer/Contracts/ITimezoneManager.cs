/*
 * Contract for a domain's timezones. Callers can read the list or a snapshot, or obtain a
 * transaction, and TimezonesChanged delivers a snapshot when they change.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface ITimezoneManager : IDisposable
    {
        IDomain Domain { get; }
        IEnumerable<Timezone> GetZones();

        event DataEventHandler<ISnapshot<Timezone>> TimezonesChanged;
        ISnapshot<Timezone> GetSnapshot();
        ITransaction<Timezone> GetTransaction();
    }
}
