/*
 * Tracks several import jobs, each tied to a camera adapter and a progress value, and shows them
 * one at a time in a single panel. StartTracking subscribes to a tracker's Progress and Error
 * events, records its start time, opens the panel and makes that tracker current. Event updates
 * are marshaled to the UI thread, stored in the progress value and pushed to the panel through
 * setPanelInfo. The panel's buttons page between trackers, cancel the current job or close
 * finished messages; these remove trackers from both dictionaries and hide the panel once nothing
 * is left.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.System.Video.Controllers
{
    public class ImportPanelController : IImportPanelController, IDisposable
	{
        private const int OPEN_SPRING_VALUE = -3;
        private const int ANIMATION_DURATION = 70;

        private IImportPanel _importPanel;

        /// <summary>
        /// Maps each tracker to its camera adapter and a progress value, where 100 means finished,
        /// -1 means failed and any other value means running. The key order is what paging and the
        /// displayed position use.
        /// </summary>
        private IDictionary<IReplicationProgressTracker, Pair<ICameraAdapter, int>> _trackers;
        /// <summary>
        /// Start time per tracker for the remaining-time estimate. Entries are added and removed
        /// together with _trackers.
        /// </summary>
        private IDictionary<IReplicationProgressTracker, DateTime> _startTimes;
        /// <summary>
        /// Tracker whose details the panel shows. It becomes null when that tracker is removed,
        /// until another one is chosen.
        /// </summary>
        private IReplicationProgressTracker _currentTracker;

        public ImportPanelController(IImportPanel importPanel)
        {
            _importPanel = Guard.ArgumentNotNull(importPanel, "importPanel");

            _trackers = new Dictionary<IReplicationProgressTracker, Pair<ICameraAdapter, int>>();
            _startTimes = new Dictionary<IReplicationProgressTracker, DateTime>();

            // The panel is sized to its PanelHeight and stays hidden until the first StartTracking
            // call.
            _importPanel.Size = new Size(_importPanel.Width, _importPanel.PanelHeight);
            _importPanel.IsVisible = false;

            subscribeToPanelEvents();
        }

        public void Dispose()
        {
            unsubscribeToPanelEvents();
            // Unsubscribes every remaining tracker's events and clears both dictionaries.
            removeTrackers(_trackers.Keys);
        }

        public void StartTracking(IReplicationProgressTracker tracker, ICameraAdapter cameraAdapter)
        {
            tracker.Error += tracker_Error;
            tracker.Progress += tracker_Progress;

            // Dictionary.Add throws if the same tracker is started twice. Progress 0 shows the
            // camera name without a percentage.
            _trackers.Add(tracker, new Pair<ICameraAdapter, int>(cameraAdapter, 0));
            _startTimes.Add(tracker, DateTime.Now);

            tryOpenPanel();

            // The newest job becomes current, so the panel jumps to it.
            setPanelInfo(_currentTracker = tracker);
        }

        public void StopTracking(IReplicationProgressTracker tracker)
        {
            if (_trackers.ContainsKey(tracker))
            {
                // An unknown tracker is ignored. A known one is marked finished and unsubscribed,
                // but stays listed until the user closes its message.
                _trackers[tracker].Second = 100;

                tracker.Error -= tracker_Error;
                tracker.Progress -= tracker_Progress;

                setPanelInfo(tracker);
            }
        }

        private void tracker_Progress(object sender, ReplicationProgressEventArgs e)
        {
            // Tracker events may be raised off the UI thread, so the dictionaries are only touched
            // after marshaling.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                // Progress can still arrive after the tracker has been removed by closing its
                // message. In that case the update is skipped, because the sender is no longer
                // tracked.
                if (!_trackers.ContainsKey(sender as IReplicationProgressTracker))
                    return;

                _trackers[sender as IReplicationProgressTracker].Second = e.Percent;

                setPanelInfo(sender as IReplicationProgressTracker);
            });
        }

        private void tracker_Error(object sender, ReplicationExceptionEventArgs e)
        {
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (!_trackers.ContainsKey(sender as IReplicationProgressTracker))
                    return;

                _trackers[sender as IReplicationProgressTracker].Second = -1;

                setPanelInfo(sender as IReplicationProgressTracker);
            });
        }

        private void subscribeToPanelEvents()
        {
            _importPanel.CancelImportRequest += importPanel_CancelImportRequest;
            _importPanel.NextImportInfoRequest += importPanel_NextExportInfoRequest;
            _importPanel.PreviousImportInfoRequest += importPanel_PreviousExportInfoRequest;
            _importPanel.CloseAllMessages += importPanel_CloseAllMessages;
            _importPanel.CloseMessage += importPanel_CloseMessage;
        }

        private void unsubscribeToPanelEvents()
        {
            _importPanel.CancelImportRequest -= importPanel_CancelImportRequest;
            _importPanel.NextImportInfoRequest -= importPanel_NextExportInfoRequest;
            _importPanel.PreviousImportInfoRequest -= importPanel_PreviousExportInfoRequest;
            _importPanel.CloseAllMessages -= importPanel_CloseAllMessages;
            _importPanel.CloseMessage -= importPanel_CloseMessage;
        }

        /// <summary>
        /// Only 100 (finished) and -1 (failed) count as not running; 0 counts as running.
        /// </summary>
        private bool isInProgress(int second)
        {
            return second != -1 && second != 100;
        }

        /// <summary>
        /// The counter and total are refreshed on every call, but the detail text and finish flag
        /// only when the given tracker is the current one. The position shown is IndexOf + 1, so it
        /// is 0 when there is no current tracker.
        /// </summary>
        private void setPanelInfo(IReplicationProgressTracker tracker)
        {  
            ISynchronizeInvoke syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            syncInvoke.AsyncMarshalToUIThreadIfRequired(() =>
            { 
                // Close All is enabled only when at least one finished or failed message exists.
                _importPanel.IsCloseAllMessageEnable = _trackers.Values.Any(pair => !isInProgress(pair.Second));

                _importPanel.SetGeneralInformation(_trackers.Count,
                    _trackers.Keys.ToList().IndexOf(_currentTracker) + 1,
                    getTotalPercentage());

                if (tracker == _currentTracker)
                {
                    _importPanel.Info = getExportInfo(tracker);
                    _importPanel.IsImportFinish = !isInProgress(_trackers[tracker].Second);
                }
            });
        }

        /// <summary>
        /// Averages the progress of trackers that have not failed, using integer division. For 100,
        /// 50 and -1, count is 2 and 150 / 2 gives 75. With no trackers, or only failed ones, the
        /// result is 0.
        /// </summary>
        private int getTotalPercentage()
        {
            var count = _trackers.Where(o => o.Value.Second >= 0).Count();
            if (count == 0)
                return 0;

            return _trackers.Where(o => o.Value.Second >= 0).Sum(o => o.Value.Second) / count;
        }

        private string getExportInfo(IReplicationProgressTracker tracker)
        {
            Pair<ICameraAdapter, int> pair = _trackers[tracker];
            if (pair.Second == 100)
            {
                return string.Format("{0}: {1} ({2})",
                    StringResources.ImportPanel_ImportProgress,
                    pair.First.DisplayIdWithName,
                    StringResources.VideoFrame_DetectorEventEnded);
            }

            if (pair.Second == -1)
            {
                return string.Format("{0}: {1} ({2})",
                    StringResources.ImportPanel_ImportProgress,
                    pair.First.DisplayIdWithName,
                    StringResources.Global_ErrorCaption);
            }

            if (pair.Second == 0)
            {
                return string.Format("{0}: {1}...", 
                    StringResources.ImportPanel_ImportProgress, 
                    pair.First.DisplayIdWithName);
            }

            DateTime startTime = _startTimes[tracker];
            // Remaining time is elapsed × (100 − p) / p, computed in ticks. For example, 25% after
            // 60 s gives 75 × 60 / 25 = 180 s, shown as 00:03:00. It is wrapped in a DateTime only
            // so it can be formatted as HH:mm:ss, so estimates of 24 hours or more lose their
            // days. p is never 0 here, because that case returned earlier.
            DateTime estimateDateTime = new DateTime((100 - pair.Second) * ((DateTime.Now - startTime)).Ticks / pair.Second);

            return string.Format("{0}: {1} ({2}% {3})",
                StringResources.ImportPanel_ImportProgress,
                pair.First.DisplayIdWithName,
                pair.Second,
                estimateDateTime.ToString("HH:mm:ss"));
        }

    	/// <summary>
    	/// The size is reset before showing, so the panel opens at its full PanelHeight.
    	/// </summary>
    	private void tryOpenPanel()
        {
            if (!_importPanel.IsVisible)
            {
                _importPanel.Size = new Size(_importPanel.Width, _importPanel.PanelHeight);
                _importPanel.IsVisible = true;
            }
        }

        private void tryClosePanel()
        {
            _importPanel.IsVisible = false;
        }

        private void importPanel_CloseMessage(object sender, EventArgs e)
        {
            closeMessage(_currentTracker);
        }

        private void importPanel_CloseAllMessages(object sender, EventArgs e)
        {
            // Removes only finished or failed trackers; running imports stay listed.
            removeTrackers(
                from o in _trackers
                where !isInProgress(o.Value.Second) // Close all not-in-progress messages
                select o.Key);

            if (_trackers.Count > 0)
            {
                // The first remaining tracker becomes current, because the previous current one
                // may have been removed.
                setPanelInfo(_currentTracker = _trackers.Keys.First());
            }
            else
            {
                tryClosePanel();
            }
        }

        private void removeTrackers(IEnumerable<IReplicationProgressTracker> adapters)
        {
            foreach (var tracker in adapters.CreateBufferedIterator())
            {
                removeTracker(tracker);
            }
        }

        private void removeTracker(IReplicationProgressTracker tracker)
        {
            tracker.Error -= tracker_Error;
            tracker.Progress -= tracker_Progress;

            _trackers.Remove(tracker);
            _startTimes.Remove(tracker);

            if (ReferenceEquals(_currentTracker, tracker))
            {
                _currentTracker = null;
            }
        }

        /// <summary>
        /// When the closed tracker is current, the view moves on first, while the tracker is still
        /// in the dictionary, so the successor index is computed correctly. If it is the only
        /// tracker, the panel is hidden instead and _currentTracker becomes null after removal.
        /// </summary>
        private void closeMessage(IReplicationProgressTracker tracker)
        {
            if (ReferenceEquals(_currentTracker, tracker))
            {
                if (_trackers.Count > 1)
                {
                    trySetNextAdapter();
                }
                else
                {
                    tryClosePanel();
                }
            }

            removeTracker(tracker);

            // Refreshes the counter and total; the detail text changes only if the given tracker
            // is still current.
            setPanelInfo(tracker);
        }

        private void importPanel_CancelImportRequest(object sender, EventArgs e)
        {
            if (_currentTracker != null)
            {
                // Stops the camera adapter's offline analytics before the message is dropped.
                _trackers[_currentTracker].First.StopOfflineAnalytics();
            }

            closeMessage(_currentTracker);
        }

        private void importPanel_PreviousExportInfoRequest(object sender, EventArgs e)
        {
            trySetPreviousAdapter();
        }

        private void importPanel_NextExportInfoRequest(object sender, EventArgs e)
        {
            trySetNextAdapter();
        }

        /// <summary>
        /// With a single tracker nothing changes. From the first position, or with no current
        /// tracker, it wraps to the last: with 3 trackers, current index 0 gives index 2.
        /// </summary>
        private void trySetPreviousAdapter()
        {
            if (_trackers.Count == 1)
                return;

            var index = _trackers.Count - 1;

            if (_currentTracker != null)
            {
                int curIndex = _trackers.Keys.ToList().IndexOf(_currentTracker);
                if (curIndex > 0)
                {
                    index = curIndex - 1;
                }
            }

            setPanelInfo(_currentTracker = _trackers.Keys.ToList()[index]);
        }

        /// <summary>
        /// Advances with wrap-around: with 3 trackers, current index 2 gives (2 + 1) % 3 = 0. With
        /// no current tracker it starts at the first.
        /// </summary>
        private void trySetNextAdapter()
        {
            if (_trackers.Count == 1)
                return;

            var index = 0;

            if (_currentTracker != null)
            {
                index = (_trackers.Keys.ToList().IndexOf(_currentTracker) + 1) % _trackers.Count;
            }

            setPanelInfo(_currentTracker = _trackers.Keys.ToList()[index]);
        }
    }
}
