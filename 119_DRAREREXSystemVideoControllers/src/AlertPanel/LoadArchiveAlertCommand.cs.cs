/*
 * Loads archive alerts for a set of camera adapters into an AlertCollection, walking back from the
 * moment Execute starts in consecutive six-hour windows. Each window queries every adapter's zone
 * in turn and blocks until the result arrives. The next window, ending where this one began, is
 * then loaded recursively until the look-back limit is passed or all four severity lists are full.
 * Completed is raised on the calling thread once loading ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.AlertPanel
{
    public class LoadArchiveAlertCommand : ICommand
    {
        #region Fields

        private readonly IEnumerable<ICameraAdapter> _cameras;
        private DateTime _startSearchTime;
        private readonly TimeSpan SpanForAlertLoaded = TimeSpan.FromHours(6);

        #endregion

        #region Events

        public event EventHandler Completed;

        #endregion

        #region Ctor.

        public LoadArchiveAlertCommand(IEnumerable<ICameraAdapter> cameras)
        {
            _cameras = Guard.ArgumentNotNull(cameras, "cameras");
            // The collection is created once, so a second Execute adds to the alerts already held.
            AlertCollection = new AlertCollection();
        }

        #endregion

        #region Properties

        public AlertCollection AlertCollection
        {
            get; 
            private set;
        }

        #endregion

        #region Methods

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            // This must be set before the first range is built, because getRangeForAlertsLoading
            // measures the look-back from this value.
            _startSearchTime = DateTime.Now;
            var newRenge = getRangeForAlertsLoading(_startSearchTime);
            loadAlerts(newRenge);

            onCompleted();
        }

        #endregion

        #region Private methods

        private void loadAlerts(TimeRange range)
        {
            foreach (var camAdapter in _cameras.ToList())
            {
                var camera = camAdapter.Camera;//производим загрузку тревог только для камер
                // Adapters without a camera or without a zone are skipped.
                if (camera == null || camAdapter.Zone == null)
                {
                    continue;
                }

                var alerts = camAdapter.Zone.QueryAlertsAsync(range, CancellationToken.None).GetAwaiter().GetResult();
                if (alerts == null)
                {
                    continue;
                }

                foreach (var alert in alerts)
                {
                    AlertCollection.AddAlert(alert, camAdapter);
                }
            }

            var nextRange = getRangeForAlertsLoading(range.Begin);
            if (!loadingIsCompleted(nextRange))
            {
                loadAlerts(nextRange);
            }
        }

        private bool loadingIsCompleted(TimeRange nextRange)
        {
            if (nextRange == TimeRange.Empty)
            {
                return true;
            }

            // Loading stops early only when every severity list is full. A single add never pushes
            // a list past the cap, so equality means full.
            return AlertCollection.AlarmAlerts.Count() == AlertCollection.MAX_ALERT_COUNT
                   && AlertCollection.WarningAlerts.Count() == AlertCollection.MAX_ALERT_COUNT
                   && AlertCollection.FalseAlerts.Count() == AlertCollection.MAX_ALERT_COUNT
                   && AlertCollection.UndeterminedAlerts.Count() == AlertCollection.MAX_ALERT_COUNT;
        }

        private TimeRange getRangeForAlertsLoading(DateTime startTime)
        {
            // The comparison is strict. Starting at T, windows end at T, T-6h, T-12h, T-18h and
            // T-24h, five in all, reaching back to T-30h. At T-30h the gap exceeds 24 hours, and
            // Empty ends the loading.
            if (_startSearchTime - startTime > TimeSpan.FromHours(24))
            {
                return TimeRange.Empty;
            }
            return new TimeRange(startTime - SpanForAlertLoaded, startTime);
        }

        private void onCompleted()
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null handler.
            var handle = Completed;
            if (handle != null)
            {
                handle(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
