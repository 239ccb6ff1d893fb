/*
 * Chooses how host and camera status rows are ordered on a status board and produces the ordered
 * lists. A click on a title column swaps in a comparer for that column, for hosts or for cameras
 * depending on IsHostView, records the column and direction, and raises SortRequested so a caller
 * can run Sort again. Sort either fully sorts with the current comparer or, when deferred, keeps
 * the previous row order and appends new rows; deferred calls sort fully again only when no order
 * is stored yet or more than a second has passed since the last full sort. Hosts and cameras share
 * one stopwatch, so a full sort of either restarts the timer for both.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard
{
    public class SortTextController : IDisposable
    {
        /// <summary>
        /// Milliseconds since the last full sort after which a deferred Sort call sorts again
        /// instead of reusing the stored order.
        /// </summary>
        private const int AUTO_SORTING_INTERVAL = 1000;

        public event EventHandler SortRequested;

        private readonly ITitleStatusViewText _titleView;

        /// <summary>
        /// Keys, in display order, from the last Sort of each kind, which the deferred branch
        /// replays. Cameras are keyed by camera name and hosts by their host container.
        /// </summary>
        private List<string> _cameraStatutesOrder = new List<string>();
        private List<IStatusHostContainer> _hostStatutesOrder = new List<IStatusHostContainer>();

        private readonly Stopwatch _sortStopwatch = Stopwatch.StartNew();

        private IComparer<IHostStatusInfoObject> _hostComparer;
        private IComparer<ICameraStatusInfoObject> _cameraComparer;

        /// <summary>
        /// Column title and ascending flag last chosen for each kind, exposed through
        /// CameraSelectedTitle and HostSelectedTitle.
        /// </summary>
        private KeyValuePair<string, bool> _cameraSelectedTitle;
        private KeyValuePair<string, bool> _hostSelectedTitle;

        public SortTextController(IStatusBoard statusBoard)
        {
            IStatusBoard board = statusBoard.ArgumentNotNull(nameof(statusBoard));

            _titleView = board.Title;
            // Both comparers start as the common-state ones with the title view's current
            // direction, even though the selected title recorded below is whatever column the
            // title view currently reports.
            _hostComparer = new HostCommonStateComparer(_titleView.IsAscendingOrder);
            _cameraComparer = new CameraCommonStateComparer(_titleView.IsAscendingOrder);

            _cameraSelectedTitle = new KeyValuePair<string, bool>(_titleView.SelectedTitle,
                _titleView.IsAscendingOrder);

            _hostSelectedTitle = new KeyValuePair<string, bool>(_titleView.SelectedTitle,
                _titleView.IsAscendingOrder);

            _titleView.TitleClicked += titleView_TitleClicked;
        }

        public void Dispose()
        {
            _titleView.TitleClicked -= titleView_TitleClicked;
        }

        private void titleView_TitleClicked(object sender, DataEventArgs<Pair<string, bool>> e)
        {
            string title = e.Data.First;
            bool isAscendingOrder = e.Data.Second;
            sort(title, isAscendingOrder);
        }

        /// <summary>
        /// Decides whether a title click replaces the host comparer or the camera comparer; the
        /// other one keeps its current setting.
        /// </summary>
        public bool IsHostView
        {
            get; set;
        }

        public KeyValuePair<string, bool> HostSelectedTitle
        {
            get
            {
                return _hostSelectedTitle;
            }
        }

        public KeyValuePair<string, bool> CameraSelectedTitle
        {
            get
            {
                return _cameraSelectedTitle;
            }
        }

        public List<IHostStatusInfoObject> Sort(IEnumerable<IHostStatusInfoObject> hostStatusInfoObjects, bool deffered = false)
        {
            return sort(hostStatusInfoObjects, ref _hostStatutesOrder, info => info.HostContainer, _hostComparer, deffered);
        }

        public List<ICameraStatusInfoObject> Sort(IEnumerable<ICameraStatusInfoObject> cameraStatusInfoObjects, bool deffered = false)
        {
            return sort(cameraStatusInfoObjects, ref _cameraStatutesOrder, info => info.StatusInfo.CameraName, _cameraComparer, deffered);
        }

        /// <summary>
        /// U is the key type kept in the order list. The order is passed by ref so that the field
        /// for the matching kind is replaced with this call's result.
        /// </summary>
        private List<T> sort<T, U>(IEnumerable<T> infoObjects, ref List<U> order, Func<T, U> keySelector, IComparer<T> comparer, bool deffered)
        {
            List<T> sortedObjects;
            // A non-deferred call always sorts fully and restarts the shared timer.
            if (!deffered || order.Count == 0 || _sortStopwatch.ElapsedMilliseconds > AUTO_SORTING_INTERVAL) // первый раз или время пришло
            {
                sortedObjects = infoObjects.ToList();
                sortedObjects.Sort(comparer);
                _sortStopwatch.Restart();
            }
            else
            {
                // Rows are indexed by key, so a key that appears twice in infoObjects makes
                // ToDictionary throw. Walking the stored order pulls out the rows still present
                // and skips keys whose rows are gone. For example, a stored order of A, B, C with
                // input C, A, D gives A, C, D.
                ConcurrentDictionary<U, T> dictionaryForSort = new ConcurrentDictionary<U, T>(infoObjects.ToDictionary(keySelector, info => info));

                sortedObjects = new List<T>();
                foreach (U key in order)
                {
                    T val;
                    if (dictionaryForSort.TryRemove(key, out val))
                    {
                        sortedObjects.Add(val);
                    }
                }
                sortedObjects.AddRange(dictionaryForSort.Values); // в этом листе остались новые хосты, которых не было в сортированном списке (их мы добавляем в слегка неупорядоченом виде)
            }

            // The result becomes the stored order in both branches, so each deferred call extends
            // the order produced by the call before it.
            order = sortedObjects.Select(keySelector).ToList();

            return sortedObjects;
        }

        private void sort(string title, bool isAscendingOrder)
        {
            if (IsHostView)
            {
                setHostComparer(title, isAscendingOrder);
            }
            else
            {
                setCameraComparer(title, isAscendingOrder);
            }

            onSortRequested();
        }

        /// <summary>
        /// The title checks are independent ifs. An empty title selects the common-state comparer
        /// and a known column selects its own comparer. Any other title leaves the previous
        /// comparer in place but is still recorded as the selected title.
        /// </summary>
        private void setCameraComparer(string title, bool isAscendingOrder)
        {
            if (title == string.Empty)
            {
                _cameraComparer = new CameraCommonStateComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.CameraNameColumnName)
            {
                _cameraComparer = new CameraNameComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.ArchiveDepthColumnName)
            {
                _cameraComparer = new ArchiveDepthComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.ReplicationFinishEstimationColumnName)
            {
                _cameraComparer = new ReplicationTimeComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.AverageArchiveRecordTimeColumnName)
            {
                _cameraComparer = new ArchiveAverageRecordTimeComparer(isAscendingOrder);
            }

            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.HighResolutionFPSColumnName)
            {
                _cameraComparer = new ArchiveFPSComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.DegradationColumnName)
            {
                _cameraComparer = new DegradationComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.MotionColumnName)
            {
                _cameraComparer = new MotionComparer(isAscendingOrder);
            }
            // ReSharper disable once StyleCop.SA1126
            if (title == CameraStatusInfoPresenter.ReplacementColumnName)
            {
                _cameraComparer = new ReplacementComparer(isAscendingOrder);
            }

            _cameraSelectedTitle = new KeyValuePair<string, bool>(title, isAscendingOrder);
        }

        /// <summary>
        /// Follows the same scheme as setCameraComparer, checked against the host column titles.
        /// </summary>
        private void setHostComparer(string title, bool isAscendingOrder)
        {
            if (title == string.Empty)
            {
                _hostComparer = new HostCommonStateComparer(isAscendingOrder);
            }

            // ReSharper disable once StyleCop.SA1126
            if (title == HostStatusInfoPresenter.CpuTitle)
            {
                _hostComparer = new HostCPUComparer(isAscendingOrder);
            }

            // ReSharper disable once StyleCop.SA1126
            if (title == HostStatusInfoPresenter.HDDTitle)
            {
                _hostComparer = new HostHDDComparer(isAscendingOrder);
            }

            // ReSharper disable once StyleCop.SA1126
            if (title == HostStatusInfoPresenter.PowerStatusTitle)
            {
                _hostComparer = new HostPowerComparer(isAscendingOrder);
            }

            // ReSharper disable once StyleCop.SA1126
            if (title == HostStatusInfoPresenter.ReplicationFinishEstimationTitle)
            {
                _hostComparer = new HostReplicationTimeComparer(isAscendingOrder);
            }


            // ReSharper disable once StyleCop.SA1126
            if (title == HostStatusInfoPresenter.HostName)
            {
                _hostComparer = new HostNameComparer(isAscendingOrder);
            }

            // ReSharper disable once StyleCop.SA1126
            if (title == HostStatusInfoPresenter.NetStatusTitle)
            {
                _hostComparer = new HostNetStatusComparer(isAscendingOrder);
            }

            _hostSelectedTitle = new KeyValuePair<string, bool>(title, isAscendingOrder);
        }

        private void onSortRequested()
        {
            // The handler is copied to a local first, so the delegate passed on is the one read at
            // this moment even if subscribers change during the call.
            EventHandler eh = SortRequested;
            CallHelper.Call(eh, this);
        }
    }
}
