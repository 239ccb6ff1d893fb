using Norvivio.Bl.Events;
using DynamicData;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Alarm zone view exposing its alerts; dispose to release subscriptions.
    /// </summary>
    public interface ISecuredZoneProxy : IDisposable
    {
        #region == NewProperties
        string Domain { get; }
        string Name { get; }

        /// <summary>
        /// Alert the current user is handling, or null.
        /// </summary>
        IAlert ProcessedByCurrentUserAlert { get; }
        /// <summary>
        /// Alert handled by someone else, which blocks processing it here.
        /// </summary>
        IAlert ProcessedByAnotherUserAlert { get; }

        /// <summary>
        /// Returns active alerts which have status raised or on partial review. 
        /// Use this property instead of HasPendingAlert if you need active alerts. 
        /// </summary>
        IObservableCache<IAlert, Guid> ActiveAlerts { get; }

        /// <summary>
        /// Raise time of the newest alert in the zone.
        /// </summary>
        DateTime LatestAlertTIme { get; }

        /// <summary>
        /// Returns active alert which has the latest raise time.
        /// </summary>
        IAlert NextActiveAlertForReview { get; }

        /// <summary>
        /// Most recent alert to review, as opposed to the next active one.
        /// </summary>
        IAlert NextRecentAlertForReview { get; }

        /// <summary>
        /// Returns true if active alert presents or finds one.
        /// </summary>
        bool HasActiveAlert { get; }


        /// <summary>
        /// Emits whenever HasActiveAlert flips.
        /// </summary>
        IObservable<bool> HasActiveAlertChanged { get; }
        #endregion

        /// <summary>
        /// Older flag; ActiveAlerts is the preferred source for active alerts.
        /// </summary>
        bool HasPendingAlert { get; }
        bool AnyAlertOnReview { get; }

        Task<IReadOnlyList<IAlert>> QueryAlertsAsync(TimeRange rangeRaised, CancellationToken token);
        /// <summary>
        /// Returns an empty Optional when the id is not in the cache.
        /// </summary>
        DynamicData.Kernel.Optional<IAlert> Lookup(Guid alertId);
        Task RaiseAlertAsync();
        /// <summary>
        /// False when the alert could not be taken for processing.
        /// </summary>
        Task<bool> ProcessAlertAsync(Guid alertId, CancellationToken token = default);
        Task<bool> TryCancelCurrentAlertProcessingAsync(CancellationToken token = default);
        Task EscalateAlertAsync(EAlertPriority priority, string userRole);
        /// <summary>
        /// Ends review of the alert being processed, with a severity and optional comment.
        /// </summary>
        Task CompleteAlertReviewAsync(AlertState.Types.ESeverity severity, string comment = "");
        bool IsRollbackStateEnabled();
        /// <summary>
        /// Closes the given alert without it ever being processed.
        /// </summary>
        Task CompleteAlertWithoutReviewAsync(IAlert alert, AlertState.Types.ESeverity severity, string comment = "");
    }
}
