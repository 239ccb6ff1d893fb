/*
 * Caches resolved alerts for archive display and fills them in two ways. On Reinitialize, a
 * LoadArchiveAlertCommand run on a background AsyncCommandProcessor loads them for all camera
 * adapters. ProcessAlertChanged adds each newly resolved alert as it arrives. _locker guards the
 * shared collection between the processor's completion callback and the alert handlers. Only the
 * most recently enqueued command may publish its results, and those of superseded commands are
 * thrown away.
 */
namespace DRAREREX.Application.Common.Alert.AlertCache
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Video.Contracts.Controls.AlertCache;
    using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.Controllers.AlertPanel;
    using garvito.ngp.BusinessLayer;

    public class ArchiveAlertCache : BaseAlertCache, IArchiveAlertCache
    {
        private AlertCollection _alertCollection;

        private AsyncCommandProcessor _processor;

        private ISynchronizeInvoke _syncInvoke;

        /// <summary>
        /// The command whose results are still wanted; it is replaced or nulled so that a
        /// completion from an older command can be recognised and ignored.
        /// </summary>
        private LoadArchiveAlertCommand _command;

        private object _locker;

        public ArchiveAlertCache(IBusinessLayerProvider businessProvider, IVideoMonitorModelProxy model)
            : base(businessProvider, model)
        {
            _locker = new object();
            _alertCollection = new AlertCollection();
            _syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            _processor = new AsyncCommandProcessor("ArchiveAlertCache");
        }

        protected override void ProcessAlertChanged(ISecuredZoneProxy zoneProxy, IAlert alert)
        {
            // Any state other than Resolved is ignored, so active alerts never enter this cache.
            if (alert.State != AlertState.Resolved)
            {
                return;
            }

            lock (_locker)
            {
                // Ids already present are skipped, so an alert reported twice, or already loaded
                // by the command, is stored once and raises no second add notification.
                if (_alertCollection.GetAlertDataBy(alert.Id) != null)
                {
                    return;
                }

                _alertCollection.AddAlert(alert, zoneProxy.CameraAdapter);
            }

            this.OnAddAlert(alert.Id);
        }

        protected override void ProcessConnectionBrokenChanged(ICameraAdapter cameraAdapter)
        {
            var alertCollection = _alertCollection.GetAlertDataFor(cameraAdapter);

            this.OnConnectionBroken(alertCollection.Select(data => data.AlertId), cameraAdapter.IsConnectionBroken);
        }

        public override IAlertInfo CreateAlertInfo(Guid alertId)
        {
            var alertData = _alertCollection.GetAlertDataBy(alertId);

            if (alertData == null)
            {
                return null;
            }
            
            return this.CreateAlertInfo(alertData.Alert, alertData.CameraAdapter);
        }

        public IEnumerable<IAlertInfo> GetAlertInfoCollection(AlertPanelEventFilter filter, int maxCount)
        {
            var alerts = new List<AlertData>();

            if (filter.IsSet(AlertPanelEventFilter.FalseAlarm))
            {
                alerts.AddRange(_alertCollection.FalseAlerts);
            }

            if (filter.IsSet(AlertPanelEventFilter.Warning))
            {
                alerts.AddRange(_alertCollection.WarningAlerts);
            }

            if (filter.IsSet(AlertPanelEventFilter.Alarm))
            {
               alerts.AddRange(_alertCollection.AlarmAlerts);
            }

            if (filter.IsSet(AlertPanelEventFilter.Undetermined))
            {
                alerts.AddRange(_alertCollection.UndeterminedAlerts);
            }

            // Trims the list to at most maxCount entries by repeatedly removing an entry with the
            // earliest LocalTimeRiseAt; a negative maxCount counts as zero and empties the list.
            // With five alerts and a maxCount of 3, the two earliest are removed.
            while (alerts.Count > Math.Max(maxCount, 0))
            {
                var alertDelete = alerts.FirstOrDefault(aInfo => aInfo.LocalTimeRiseAt == alerts.Min(ai => ai.LocalTimeRiseAt));

                alerts.Remove(alertDelete);
            }

            // The sort runs after trimming, so the returned order follows AlertData's comparison
            // and not the category order the entries were gathered in.
            alerts.Sort();

            return alerts.Select(alertData => this.CreateAlertInfo(alertData.Alert, alertData.CameraAdapter)).ToList();
        }

        public override void Dispose()
        {
            _alertCollection.Clear();
            
           base.Dispose();
        }

        protected override void Reinitialize()
        {
            // Detaches any pending command and empties the cache first; with no camera adapters
            // nothing is loaded, no reinitialize notification is raised, and the cache stays
            // empty.
            this.removeCommand();

            if (this.CameraAdapterCollection.Any())
            {
                var command = new LoadArchiveAlertCommand(this.CameraAdapterCollection);

                command.Completed += this.command_Completed;

                _command = command;

                _processor.Enqueue(_command);
            }
        }

        private void removeCommand()
        {
            if (_command != null)
            {
                // Unsubscribing here means a superseded command no longer reaches
                // command_Completed through this subscription. The clear runs under the lock
                // because alert events may be adding at the same time.
                _command.Completed -= this.command_Completed;
                _command = null;
            }

            lock (_locker)
            {
                _alertCollection.Clear();
            }
        }

        private void command_Completed(object sender, EventArgs e)
        {
            var command = sender as LoadArchiveAlertCommand;

            if (command == null)
            {
                return;
            }

            // Each completion removes its own handler, so a command is handled at most once.
            command.Completed -= this.command_Completed;

            // A completion from a command that is no longer current drops its loaded alerts
            // instead of merging them.
            if (command != _command)
            {
                command.AlertCollection.Clear();

                return;
            }

            lock (_locker)
            {
                // Merges into the collection, which may already hold resolved alerts that events
                // added while the load was running.
                _alertCollection.AddRange(command.AlertCollection);
            }

            _command = null;

            // The reinitialize notification goes through ISynchronizeInvoke's UI-thread
            // marshalling helper and is not raised directly on the completing thread.
            _syncInvoke.AsyncMarshalToUIThreadIfRequired(new Action(this.OnReinitializeRequested));
        }
    }
}
