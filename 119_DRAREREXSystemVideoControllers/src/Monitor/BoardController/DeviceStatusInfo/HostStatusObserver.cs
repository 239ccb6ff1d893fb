using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Statistics;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.StatisticsCollectionService;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using HostStatusInfo = DRAREREX.System.Video.Contracts.Controls.Monitor.Board.HostStatusInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.DeviceStatusInfo
{
    /// <summary>
    /// Watches the statistics of one host of one domain (through HostStatisticsService) and reports the host's status
    /// and the statuses of its cameras. GlobalHostStatusObserver keeps one per host.
    /// </summary>
    public class HostStatusObserver
    {
        private readonly IStatusHostContainer _hostContainer;
        private readonly ConcurrentDictionary<string, CameraStatusInfo> _cameraStatuses = new ConcurrentDictionary<string, CameraStatusInfo>();
        private HostStatisticsService _statistics;
        private IRootContainer _root;

        public event DataEventHandler<HostStatusInfo> HostStatusChanged;
        public event DataEventHandler<ICameraStatusInfo> CameraStatusChanged;

        public string Domain { get; }

        public HostStatusInfo CurrentHostStatus { get; private set; }

        public HostStatusObserver(IStatusHostContainer hostContainer, string domain)
        {
            _hostContainer = Guard.ArgumentNotNull(hostContainer, nameof(hostContainer));
            Domain = domain;
            CurrentHostStatus = new HostStatusInfo(hostContainer);
        }

        public void Start()
        {
            _root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.Roots.FirstOrDefault(r => r.DomainName == Domain);
            if (_root == null)
                return;

            _statistics = new HostStatisticsService(_root);
            _statistics.HostStatisticsUpdated += statistics_HostStatisticsUpdated;
            _statistics.CameraStatisticsUpdated += statistics_CameraStatisticsUpdated;
            _statistics.StartHostStatisticsCollection(_hostContainer.Name, Enumerable.Empty<string>());

            CallHelper.AddTaskExceptionLogging(_root.DomainComponentCollections.SearchCamerasForHostAsync(_hostContainer.Name, CancellationToken.None)
                .ContinueWith(t =>
                {
                    foreach (var camera in t.Result)
                        _cameraStatuses[camera.Name] = new CameraStatusInfo(_hostContainer.Name, camera);
                    publishHostStatus((ref HostStatusInfo s) => s.CameraStatuses = _cameraStatuses.Values.Cast<ICameraStatusInfo>().ToList());
                    _statistics?.StartCameraStatisticsCollection(_cameraStatuses.Keys);
                }, TaskContinuationOptions.OnlyOnRanToCompletion));
        }

        public void Stop()
        {
            if (_statistics == null)
                return;

            _statistics.Suspend();
            _statistics.HostStatisticsUpdated -= statistics_HostStatisticsUpdated;
            _statistics.CameraStatisticsUpdated -= statistics_CameraStatisticsUpdated;
            _statistics = null;
        }

        public void Suspend() => _statistics?.Suspend();

        public void Resume() => _statistics?.Resume();

        private void statistics_HostStatisticsUpdated(object sender, DataEventArgs<StatPoint> e)
        {
            if (e.Data.Key.Type != StatPointType.Machine_CPU_Utilization)
                return;

            var host = _root.DomainComponentCollections.Nodes.Lookup(_hostContainer.Name);
            publishHostStatus((ref HostStatusInfo s) =>
            {
                s.CpuUsagePercent = (int)e.Data.ValueDouble;
                s.IsActive = host.HasValue && host.Value.HostStatus?.Status == HostStatus.Types.EHostState.HostStarted;
                s.IsRealData = true;
            });
        }

        private void statistics_CameraStatisticsUpdated(object sender, DataEventArgs<StatPoint> e)
        {
            if (e.Data.Key.Type != StatPointType.Camera_Actual_Fps || !_cameraStatuses.TryGetValue(e.Data.Key.Name, out var status))
                return;

            status.ActualArchiveFPS = (float)e.Data.ValueDouble;
            status.IsRealData = true;
            this.Call(CameraStatusChanged, (ICameraStatusInfo)status);
        }

        private delegate void HostStatusUpdate(ref HostStatusInfo status);

        /// <summary>
        /// Statistics and the camera list arrive on other threads; each change is made to the latest status under a lock.
        /// </summary>
        private void publishHostStatus(HostStatusUpdate update)
        {
            HostStatusInfo status;
            lock (_cameraStatuses)
            {
                status = CurrentHostStatus;
                update(ref status);
                status.LastUpdated = DateTime.Now;
                CurrentHostStatus = status;
            }
            this.Call(HostStatusChanged, status);
        }
    }
}
