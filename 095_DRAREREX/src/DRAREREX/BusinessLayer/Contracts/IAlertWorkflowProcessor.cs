/*
 * Declares the contract for moving a secured zone's alert through its workflow: raising, selecting
 * for review, beginning review, escalating, completing or cancelling it. It also covers events for
 * changes to the processed alert, zone state and armed state, and switching alarm-layout updates
 * on or off.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IAlertWorkflowProcessor
    {
        /// <summary>
        /// The IDisposable it returns follows the usual observer pattern, so disposing it should
        /// end that observation.
        /// </summary>
        IDisposable SetProcessedZoneActiveObserver(IObserver<ISecuredZoneProxy> observer);

        IAlert ProcessedAlert { get; }
        
        event DataEventHandler<ISecuredZoneProxy> ProcessedAlertChanged;
        event DataEventHandler<ISecuredZoneProxy> ZoneStateChanged;
        event DataEventHandler<ISecuredZoneProxy> ZoneArmedStateChanged;

        Task RaiseAlertAsync(ISecuredZoneProxy zone);
        Task SelectAlertForReviewAsync(ISecuredZoneProxy zone);
        Task CancelCurrentAlertProcessingAsync();
        Task EscalateAlertAsync(
            ISecuredZoneProxy zone, Norvivio.Bl.Events.EAlertPriority priority, string userRole);
        Task CompleteAlertReviewAsync(
            ISecuredZoneProxy zone, Norvivio.Bl.Events.AlertState.Types.ESeverity severity, string comment = "");

        /// <summary>
        /// Unlike the zone-based methods, this identifies the alert by id, can be cancelled and
        /// reports success as a bool.
        /// </summary>
        Task<bool> BeginAlertReviewAsync(Guid alertId, CancellationToken token);

        void SetAlarmLayoutUpdatingEnabled(bool isEnabled);
        void UpdateAlarmLayout();
    }
}
