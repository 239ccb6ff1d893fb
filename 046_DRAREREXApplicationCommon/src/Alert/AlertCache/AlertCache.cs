/*
 * Keeps an in-memory list of alarm alerts that pass the active-state filter, and turns them into
 * alert info objects for display. Reinitialize rebuilds the list from every camera adapter's zone.
 * ProcessAlertChanged keeps it current one alert at a time and raises add and remove notifications
 * through the base class. The readers sort the shared list in place before use, so entry order
 * comes from AlertData's own comparison, not from insertion order.
 */
namespace DRAREREX.Application.Common.Alert.AlertCache
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controls.AlertCache;
    using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.Controllers.AlertPanel;
    using garvito.ngp.BusinessLayer;

    public class AlertCache : BaseAlertCache, IAlertCache
    {
        /// <summary>
        /// Holds one entry per alert id, because ProcessAlertChanged removes an existing entry
        /// before adding its replacement.
        /// </summary>
        private List<AlertData> _alertCollection;

        private const AlertState FILTER = AlertState.Active;

        public AlertCache(IBusinessLayerProvider businessProvider, IVideoMonitorModelProxy model)
            : base(businessProvider, model)
        {
            _alertCollection = new List<AlertData>();
        }

        public override IAlertInfo CreateAlertInfo(Guid alertId)
        {
            var alertData = this.getInfoBy(alertId);

            if (alertData != null)
            {
                return this.CreateAlertInfo(alertData.Alert, alertData.CameraAdapter);
            }

            return null;
        }

        protected override void Reinitialize()
        {
            // Replaces the whole list instead of merging, so entries added by earlier change
            // events are dropped before the reinitialize request is raised.
            _alertCollection = this.getAlerts();

            this.OnReinitializeRequested();
        }

        public IEnumerable<IAlertInfo> GetAlertInfoCollection(int count)
        {
            // The sort changes the shared list itself, so every later pass over it also sees the
            // sorted order.
            _alertCollection.Sort();

            IList<IAlertInfo> result = new List<IAlertInfo>();

            foreach (var alert in _alertCollection)
            {
                result.Add(this.CreateAlertInfo(alert.Alert, alert.CameraAdapter));

                // The count is compared only after an add, so a count of zero or below never
                // matches and every alert is returned; a count of 3 with five cached alerts
                // returns the first three after sorting.
                if (result.Count == count)
                {
                    break;
                }
            }

            return result;
        }

        public void ProcessAlertInfoCollection(int count)
        {
            _alertCollection.Sort();

            foreach (AlertData alert in _alertCollection)
            {
                // Alerts whose adapter or zone is missing are skipped and do not use up the count.
                if (alert.CameraAdapter?.Zone != null && count >= 0)
                {
                    alert.CameraAdapter.Zone.ProcessAlertStateChange(alert.Alert);
                    count--;
                }
            }
        }

        public IAlertInfo GetLatestNotDisplayedAlert(IList<IAlertInfo> displayedAlerts)
        {
            IList<AlertData> undisplayedAlerts = new List<AlertData>();
            foreach (AlertData alertData in _alertCollection)
            {
                // An alert qualifies only if no displayed info carries its id and its archive name
                // is not empty; the id check scans displayedAlerts once for each cached alert.
                if (!displayedAlerts.Any(info => info.AlertId == alertData.AlertId) && alertData.Alert.WritingArchiveName != string.Empty)
                {
                    undisplayedAlerts.Add(alertData);
                }
            }

            if (undisplayedAlerts.Count > 0)
            {
                // Reached only when at least one candidate exists; Max picks the greatest entry by
                // AlertData's comparison.
                var result = undisplayedAlerts.Max();
                return this.CreateAlertInfo(result.Alert, result.CameraAdapter);    
            }
            
            return null;
        }

        public override void Dispose()
        {
            _alertCollection.Clear();
            
            base.Dispose();
        }

        protected override void ProcessConnectionBrokenChanged(ICameraAdapter cameraAdapter)
        {
            // The interface operands are compared by reference, so only entries holding this exact
            // adapter instance are reported, together with its current broken flag.
            IList<Guid> alertIds = _alertCollection.Where(a => a.CameraAdapter == cameraAdapter).Select(a => a.AlertId).ToList();

            this.OnConnectionBroken(alertIds, cameraAdapter.IsConnectionBroken);
        }

        protected override void ProcessAlertChanged(ISecuredZoneProxy zoneProxy, IAlert alert)
        {
            var alertId                = alert.Id;
            var isNewAlert             = !this.alertCollectionContains(alertId);
            var isMatchedToAlertFilter = this.isMatchedToAlertFilter(alert);
            
            // There are four outcomes. A new alert that matches is added; a new alert that does
            // not match is only logged; a known alert that no longer matches is removed. A known
            // alert that still matches is removed and re-added with the fresh alert object,
            // raising a remove notification and then an add for the same id.
            if (isNewAlert)
            {
                if (isMatchedToAlertFilter)
                {
                    var alertData = new AlertData(zoneProxy.CameraAdapter, alert);

                    _alertCollection.Add(alertData);

                    this.OnAddAlert(alertId);
                }
                else
                {
                    Log.Info("[AlertCache] alert is new and alert state is not matched alert filter.");
                }
            }
            else if (!isMatchedToAlertFilter)
            {
                this.removeAlert(alertId);
            }
            else
            {
                this.removeAlert(alertId);

                var alertDataNew = new AlertData(zoneProxy.CameraAdapter, alert);

                _alertCollection.Add(alertDataNew);

                this.OnAddAlert(alertId);
            }

            Log.Debug("[AlertCache]: Zone alert changed event handler finish.");
        }

        #region collection work

        private AlertData getInfoBy(Guid guid)
        {
            return _alertCollection.FirstOrDefault(data => data.AlertId == guid);
        }

        private bool alertCollectionContains(Guid guid)
        {
            return _alertCollection.Any(data => data.AlertId == guid);    
        }

        private void removeAlert(Guid guid)
        {
            var alertData = this.getInfoBy(guid);
            
            if (alertData != null)
            {
                _alertCollection.Remove(alertData);
            }

            // The remove notification is raised even when no entry with that id was found.
            OnRemoveAlert(guid);
        }

        private List<AlertData> getAlerts()
        {
            // Pairs each active alert with the adapter whose zone reported it, so the cached entry
            // knows its camera. Alerts that fail the filter are dropped here, just as on the event
            // path.
            return
                this.CameraAdapterCollection.SelectMany(
                    cameraAdapter => cameraAdapter.Zone.ActiveAlerts,
                    (cameraAdapter, activeAlert) => new KeyValuePair<IAlert, ICameraAdapter>(activeAlert, cameraAdapter))
                    .Where(pair => this.isMatchedToAlertFilter(pair.Key))
                    .Select(pair => new AlertData(pair.Value, pair.Key))
                    .ToList();
        }

        private bool isMatchedToAlertFilter(IAlert alert)
        {
            var alertState    = alert.State;
            var isAlarmState  = alert.Severity == AlertSeverity.Alarm;
            // True when every bit of the state is also set in FILTER; a state equal to Active
            // passes. A state whose numeric value is zero also passes, because zero masked with
            // anything is zero. Both conditions are required, so a severity other than Alarm fails
            // whatever the state.
            var isFilterState = (int)alertState == ((int)FILTER & (int)alertState);

            return isAlarmState && isFilterState;         
        }

        #endregion
    }
}
