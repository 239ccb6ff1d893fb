using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// One camera's alarm zone over the alert manager: its active alerts are the manager's live alerts of that
    /// camera, and each request goes to the manager with the alert it concerns. "The current user" is the
    /// current user of the zone's domain.
    /// </summary>
    public sealed class SecuredZoneProxy : ISecuredZoneProxy
    {
        private readonly IAlertManager _alertManager;

        public SecuredZoneProxy(string domain, string name, IAlertManager alertManager)
        {
            Domain = domain;
            Name = name;
            _alertManager = alertManager;
            ActiveAlerts = alertManager.Live.Connect(alert => alert.Domain == domain && alert.CameraName == name).AsObservableCache();
        }

        public string Domain { get; }

        public string Name { get; }

        public IAlert ProcessedByCurrentUserAlert
        {
            get
            {
                var user = currentUserName();
                return onReview().FirstOrDefault(alert => alert.Reviewer == user);
            }
        }

        public IAlert ProcessedByAnotherUserAlert
        {
            get
            {
                var user = currentUserName();
                return onReview().FirstOrDefault(alert => alert.Reviewer != user);
            }
        }

        public IObservableCache<IAlert, Guid> ActiveAlerts { get; }

        public DateTime LatestAlertTIme => ActiveAlerts.Items.Select(alert => alert.RaisedAt).DefaultIfEmpty(DateTime.MinValue).Max();

        /// <summary>
        /// The newest active alert that nobody reviews.
        /// </summary>
        public IAlert NextActiveAlertForReview => ActiveAlerts.Items.Where(alert => !alert.OnReview).OrderByDescending(alert => alert.RaisedAt).FirstOrDefault();

        /// <summary>
        /// The alert the current user reviews, else the newest one waiting.
        /// </summary>
        public IAlert NextRecentAlertForReview => ProcessedByCurrentUserAlert ?? NextActiveAlertForReview;

        public bool HasActiveAlert => ActiveAlerts.Count > 0;

        public IObservable<bool> HasActiveAlertChanged => ActiveAlerts.CountChanged.Select(count => count > 0).DistinctUntilChanged();

        public bool HasPendingAlert => ActiveAlerts.Items.Any(alert => alert.Pending);

        public bool AnyAlertOnReview => onReview().Any();

        public Task<IReadOnlyList<IAlert>> QueryAlertsAsync(TimeRange rangeRaised, CancellationToken token)
            => _alertManager.QueryAlertsAsync(Domain, new[] { Name }, rangeRaised, token);

        public Optional<IAlert> Lookup(Guid alertId) => ActiveAlerts.Lookup(alertId);

        public Task RaiseAlertAsync() => _alertManager.RaiseAlertAsync(Domain, Name);

        public Task<bool> ProcessAlertAsync(Guid alertId, CancellationToken token = default)
            => _alertManager.BeginAlertReviewAsync(alertId, token);

        /// <summary>
        /// True when no alert of the current user is under review any more.
        /// </summary>
        public async Task<bool> TryCancelCurrentAlertProcessingAsync(CancellationToken token = default)
        {
            var alert = ProcessedByCurrentUserAlert;
            return alert == null || await _alertManager.CancelAlertReviewAsync(alert.Id, token).ConfigureAwait(false);
        }

        public async Task EscalateAlertAsync(EAlertPriority priority, string userRole)
        {
            var alert = ProcessedByCurrentUserAlert;
            if (alert != null)
                await _alertManager.EscalateAlertAsync(alert.Id, priority, userRole).ConfigureAwait(false);
        }

        public async Task CompleteAlertReviewAsync(AlertState.Types.ESeverity severity, string comment = "")
        {
            var alert = ProcessedByCurrentUserAlert;
            if (alert != null)
                await _alertManager.CompleteAlertReviewAsync(alert.Id, severity, comment).ConfigureAwait(false);
        }

        /// <summary>
        /// The zone's channels show the alert's recording while the current user reviews one of its alerts (the
        /// channel's review state is that alert's, 133 VideoChannel); after the verdict they go back to live.
        /// </summary>
        public bool IsRollbackStateEnabled() => ProcessedByCurrentUserAlert != null;

        public Task CompleteAlertWithoutReviewAsync(IAlert alert, AlertState.Types.ESeverity severity, string comment = "")
            => _alertManager.CompleteAlertReviewAsync(alert.Id, severity, comment);

        public void Dispose()
        {
            ActiveAlerts.Dispose();
        }

        private IEnumerable<IAlert> onReview() => ActiveAlerts.Items.Where(alert => alert.OnReview);

        private string currentUserName()
        {
            var provider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            return provider?.RootCollection.GetRoot(Domain)?.SecurityManager.CurrentUser?.Name;
        }
    }
}
