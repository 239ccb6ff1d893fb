/*
 * Builds a status snapshot for one host: whether it exists and is active, its CPU and network
 * load, and optionally per-archive workload and per-camera statuses. Execute gathers the snapshot
 * synchronously and raises Completed, marshalled to the UI thread when required. Existence is
 * checked first and activity next; load, archive and camera data are read only for an active host.
 * Camera data comes from GetCameraStatusInfoCommand, run synchronously for each camera. A failure
 * while reading an active host's data replaces the whole snapshot with a fresh one marked not real
 * and inactive.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.DeviceStatusInfo
{
    /// <summary>
    /// Represents a host status info command
    /// </summary>        
    public class GetHostStatusInfoCommand : ICommand
    {
        private const int MAX_PERCENT = 100;

        /// <summary>
        /// Executes the command synchronously
        /// </summary>        
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            onCompleted(getActualStatusInfo(HostContainer));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetHostStatusInfoCommand"/> class.
        /// </summary>        
        /// <param name="domain">The domain</param>
        /// <param name="hostContainer">The host container</param>
        /// <param name="lastKnownCameraList">Camera list</param>
        public GetHostStatusInfoCommand(IDomain domain, IStatusHostContainer hostContainer,
            IList<ICamera> lastKnownCameraList, bool getArchiveWorkloadNeeded,
            bool shouldRequestCameraStatus)
        {
            // domain and hostContainer must be non-null. lastKnownCameraList is stored as given
            // and later decides which cameras get full data.
            _domain = Guard.ArgumentNotNull(domain, "domain");
            HostContainer = Guard.ArgumentNotNull(hostContainer, "hostContainer");
            _lastKnownCameraList = lastKnownCameraList;
            RequestArchiveWorkload = getArchiveWorkloadNeeded;
            RequestCameraStatus = shouldRequestCameraStatus;
        }

        public IStatusHostContainer HostContainer { get; private set; }
        public bool RequestArchiveWorkload { get; private set; }
        public bool RequestCameraStatus { get; private set; }

        /// <summary>
        /// Occurs when host status data is collected
        /// </summary>        
        public event DataEventHandler<IHostStatusInfo> Completed;

        private void onCompleted(IHostStatusInfo hostStatusInfo)
        {
            DataEventHandler<IHostStatusInfo> handler = Completed;
            if (handler != null)
            {
                var si = ServiceLocator.GetInstance<ISynchronizeInvoke>();
                // Same delivery pattern as the camera command: a true result from the marshalling
                // call ends this pass, otherwise subscribers run on the current thread.
                if (si.SyncMarshalToUIThreadIfRequired<IHostStatusInfo>(onCompleted, hostStatusInfo))
                {
                    return;
                }
                handler.Invoke(this, new DataEventArgs<IHostStatusInfo>(hostStatusInfo));
            }
        }

        private IHostStatusInfo getActualStatusInfo(IStatusHostContainer hostContainer)
        {
            IHostStatusInfo hostStatusInfo = getExistHostInfo(hostContainer, true);
            if (hostStatusInfo.IsExist)
            {
                IHost host = _domain.Hosts.Lookup(hostContainer.Name);
                // A host counts as active only if the domain still resolves it by name and it
                // reports both active and valid. A missing or inactive host is returned with
                // existence data only.
                hostStatusInfo.IsActive = host != null && host.IsActive() && host.IsHostValid();
                if (hostStatusInfo.IsActive)
                {
                    try
                    {
                        PlatformStat hostPlatformStat = host.PlatformStat;
                        // An infinite reading is clamped to 100 and reported through LogAndFail. A
                        // finite one is rounded by Convert.ToInt32 to the nearest integer with
                        // ties to even, so 42.5 gives 42 and 43.5 gives 44. NaN makes
                        // Convert.ToInt32 throw OverflowException, which the catch below handles.
                        if (Double.IsInfinity(hostPlatformStat.CpuTotalUsage))
                        {
                            hostStatusInfo.CpuUsagePercent = MAX_PERCENT;
                            Guard.LogAndFail("[GetHostStatusInfoCommand]: PlatformStat hostPlatformStat.CpuTotalUsage is Infinity");
                        }
                        else
                        {
                            hostStatusInfo.CpuUsagePercent = Convert.ToInt32(hostPlatformStat.CpuTotalUsage);
                        }

                        // Network load follows the same rule as CPU load.
                        if (Double.IsInfinity(hostPlatformStat.NetMaxUsage))
                        {
                            hostStatusInfo.NetUsagePercent = MAX_PERCENT;
                            Guard.LogAndFail("[GetHostStatusInfoCommand]: PlatformStat hostPlatformStat.NetUsagePercent is Infinity");
                        }
                        else
                        {
                            hostStatusInfo.NetUsagePercent = Convert.ToInt32(hostPlatformStat.NetMaxUsage);
                        }
                        Log.Debug("[GetHostStatusInfoCommand]:getActualStatusInfo, host.CpuTotalUsage:{0}, host.NetMaxUsage:{1}",
                                  hostPlatformStat.CpuTotalUsage, hostPlatformStat.NetMaxUsage);

                        if (RequestArchiveWorkload)
                        {
                            foreach (IArchive archive in host.Archives)
                            {
                                // Each archive's workload is recorded first, then folded into one
                                // total by GetTotalArchiveState.
                                hostStatusInfo.RarelyChangedData.ArchivesStatus.Add(archive, archive.GetWorkloadState());
                            }
                            hostStatusInfo.RarelyChangedData.TotalArchiveState = GetTotalArchiveState(hostStatusInfo.RarelyChangedData.ArchivesStatus);
                        }

                        if (RequestCameraStatus)
                        {
                            hostStatusInfo.CameraStatusList = getHostCameraStatuses(host);
                        }
                    }
                    catch (Exception ex)
                    {
                        Guard.RegisterException(ex, "[GetHostStatusInfoCommand] getActualStatusInfo : an error occurred in attempt to get host status info.");
                        // Partial values gathered before the failure are discarded: the snapshot
                        // is rebuilt with isRealData false and marked inactive.
                        hostStatusInfo = getExistHostInfo(hostContainer, false);
                        hostStatusInfo.IsActive = false;
                    }
                }
            }
            return hostStatusInfo;
        }

        /// <summary>
        /// isRealData is passed straight to HostStatusInfo. Existence is checked by name in the
        /// domain's host collection.
        /// </summary>
        private IHostStatusInfo getExistHostInfo(IStatusHostContainer hostContainer, bool isRealData)
        {
            IHostStatusInfo hostStatusInfo = new HostStatusInfo(hostContainer, isRealData);
            hostStatusInfo.IsExist = _domain.Hosts.Exists(hostContainer.Name);

            return hostStatusInfo;
        }

        /// <summary>
        /// WithErrors wins outright and stops the scan. Otherwise Working beats NotWorking, and any
        /// other state leaves the total unchanged. An empty map gives NotWorking; NotWorking,
        /// Working, NotWorking gives Working; Working, WithErrors gives WithErrors.
        /// </summary>
        public static WorkloadState GetTotalArchiveState(IDictionary<IArchive, WorkloadState> archivesStatus)
        {
            var totalState = WorkloadState.NotWorking;
            foreach (var state in archivesStatus.Values)
            {
                if (state == WorkloadState.WithErrors)
                {
                    totalState = WorkloadState.WithErrors;
                    break;
                }
                if (state == WorkloadState.Working && totalState == WorkloadState.NotWorking)
                {
                    totalState = WorkloadState.Working;
                }
            }

            return totalState;
        }

        private IList<ICameraStatusInfo> getHostCameraStatuses(IHost host)
        {
            IList<ICameraStatusInfo> hostStatuses = new List<ICameraStatusInfo>();
            foreach (ICamera targetCamera in host.Cameras)
            {
                // Deactivated cameras are skipped entirely rather than reported as dead.
                if (! targetCamera.IsActivated)
                    continue; // exclude a disbled devices

                // Full data is requested only for cameras not in the last known list, so detector
                // and archive flags are collected for newly seen cameras. Each camera is queried
                // synchronously, in host order.
                ICameraStatusInfo cameraStatusInfo =
                    new GetCameraStatusInfoCommand(targetCamera, !_lastKnownCameraList.Contains(targetCamera)).ExecuteSync();
                if (cameraStatusInfo != null)
                {
                    hostStatuses.Add(cameraStatusInfo);
                }
            }
            return hostStatuses;
        }

        private readonly IDomain _domain;
        /// <summary>
        /// Cameras that getHostCameraStatuses leaves out of full data collection.
        /// </summary>
        private readonly IList<ICamera> _lastKnownCameraList;
    }
}
