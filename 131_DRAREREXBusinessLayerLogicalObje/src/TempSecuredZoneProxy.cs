/*
 * Implements ISecuredZoneProxy with no alert behaviour: every query returns null, false or an
 * empty list, and every asynchronous operation hands back an already completed task. The only
 * state it keeps is the camera adapter given to the constructor. No method depends on another, so
 * calls can come in any order.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class TempSecuredZoneProxy : ISecuredZoneProxy
    {
        /// <summary>
        /// The empty add and remove accessors drop every handler, so subscribing does nothing and
        /// no handler is ever called.
        /// </summary>
        public event EventHandler Initialized { add { } remove { } }
        public event EventHandler ArmedStateChanged { add { } remove { } }
        public event DataEventHandler<IAlert> AlertChanged { add { } remove { } }
        public event DataEventHandler<IAlert> AlertRaised { add { } remove { } }
        public event DataEventHandler<Guid> AlertMissed { add { } remove { } }

        /// <summary>
        /// These private setters are never called in this class, so the properties stay false or
        /// null for the object's lifetime.
        /// </summary>
        public bool IsInitialized { get; private set; }
        public bool Armed { get; private set; }
        public string ArmedUser { get { return string.Empty; } }
        public IAlert ProcessedByCurrentUserAlert { get; private set; }
        public IAlert ProcessedByAnotherUserAlert { get; private set; }
        /// <summary>
        /// Each read builds a new empty list, so a caller may change it without affecting later
        /// reads.
        /// </summary>
        public IEnumerable<IAlert> ActiveAlerts { get { return new List<IAlert>(); } }
        public IAlert NextActiveAlertForReview { get; private set; }
        public IAlert NextRecentAlertForReview
        {
            get
            {
                return null;
            }
        }
        public IAlert OldestActiveAlertForReview { get; private set; }
        public ICameraAdapter CameraAdapter { get; private set; }
        public bool HasActiveAlert { get; private set; }
        public bool HasPendingAlert { get; private set; }

        /// <summary>
        /// The adapter is stored as given, with no null check.
        /// </summary>
        public TempSecuredZoneProxy(ICameraAdapter adapter)
        {
            CameraAdapter = adapter;
        }

        public void Dispose()
        {
        }

        public void ProcessAlertStateChange(IAlert alert)
        {
            
        }

        public IAlert GetLastProcessedAlert()
        {
            return null;
        }

        public IAlert GetAlertById(Guid alertId) { return null; }

        /// <summary>
        /// Follows the Try pattern: for any id the out value is null and the result is false.
        /// </summary>
        public bool TryGetAlert(Guid alertId, out IAlert alert)
        {
            alert = null;
            return false;
        }

        public void RaiseAlertAsync() { }

        public Task<bool> ProcessAlertAsync(Guid alertId)
        {
            return Task.FromResult(false);
        }

        public Task CancelAlertProcessingIfInProgressAsync()
        {
            // Task.FromResult<object>(null) gives a finished Task, so awaiting it returns at once.
            return Task.FromResult<object>(null);
        }

        public Task CompleteAlertReviewAsync(AlertSeverity severity, UserComment userComment)
        {
            return Task.FromResult<object>(null);
        }

        public Task CompleteAlertWithoutReviewAsync(IAlert alert, AlertSeverity severity, UserComment userComment)
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Both arguments are ignored; each call returns a new empty list.
        /// </summary>
        public IEnumerable<IAlert> QueryAlerts(TimeRange rangeRaised, int alertStateMask) { return new List<IAlert>(); }
        public bool IsRollbackStateEnabled() { return false; }
        public void SetArmedStateAsync(EZoneState value) { }
    }
}
