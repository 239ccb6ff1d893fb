/*
 * Adds offline-analytics and replication members to an archive binding that ArchiveBindingImpl
 * builds from a parent archive, a binding and the root container. The state members report fixed
 * values, so callers always see an idle binding with no replication running. The source archive
 * name is read from the underlying binding's sources.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Impl;
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.BusinessLayer.Impl.ArchiveImpl;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{
    internal class OfflineAnalyticsBinding : ArchiveBindingImpl, IOfflineAnaliticsSupported
    {
        public OfflineAnalyticsBinding(IArchive parent, ArchiveBinding binding, IRootContainer root)
            : base(parent, binding, root)
        { }

        public IEnumerable<IVmdaSource> OfflineAnaliticsVmdaSources
        {
            get { throw new NotImplementedException(); }
        }

        public ReplicationState OfflineAnalyticsState
        {
            // Fixed at Idle whatever the binding holds, which agrees with IsReplicationInProgress
            // returning false.
            get { return ReplicationState.Idle; }
        }

        public string SourceArchiveName
        {
            get 
            {
                // Takes the origin storage of the first source only, and any further sources are
                // ignored. First() throws InvalidOperationException when Binding.Sources is empty,
                // so a binding with no sources cannot report a name.
                return Binding.Sources.First().OriginStorage;
            }
        }

        public bool IsReplicationInProgress
        {
            // Always false, matching the Idle state above.
            get { return false; }
        }

        public event EventHandler<ReplicationStateEventArgs> AnalyticsStateChanged;

        public event EventHandler<OfflineAnalyticsStateChangeEventArgs> OfflineAnalyticsStateChange;

        public IReplicationProgressTracker CreateOfflineAnalyticsProgressTracker()
        {
            throw new NotImplementedException();
        }

        public IReplicationProgressTracker CreateReplicationTracker()
        {
            throw new NotImplementedException();
        }

        public void StartReplication(DateTime beginTime, DateTime endTime)
        {
            throw new NotImplementedException();
        }

        public void StartReplicationAndOfflineAnalytics()
        {
            throw new NotImplementedException();
        }

        public void StartReplicationAndOfflineAnalytics(DateTime beginTime, DateTime endTime)
        {
            throw new NotImplementedException();
        }

        public void StopReplicationAndOfflineAnalytics(bool isPlanned = true)
        {
            throw new NotImplementedException();
        }
    }
}
