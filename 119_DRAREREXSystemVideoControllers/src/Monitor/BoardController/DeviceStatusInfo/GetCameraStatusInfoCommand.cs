/*
 * Collects a snapshot of one camera's status: host name, liveness, archive frame rates, the
 * deepest archive's depth and, on request, detector and archive flags. Execute and ExecuteAsync
 * build the snapshot and raise Completed, marshalled to the UI thread when needed. ExecuteSync
 * returns the snapshot directly and raises no event. Any exception during collection is logged and
 * the partly filled snapshot is still returned, so callers always receive an object.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.OpenGL.Model;
using Norvivio.Bl.Events;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.DeviceStatusInfo
{
    public class GetCameraStatusInfoCommand : ICommand
    {
        private const int REQUEST_BAD_QUALITY_DETECTOR_PERIOD_SEC = 30;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetCameraStatusInfoCommand"/> class.
        /// </summary>        
        /// <param name="camera">The target camera.</param>
        public GetCameraStatusInfoCommand(ICamera camera, bool collectFullData)
        {
            // camera must be non-null. The business-layer provider is resolved once here and used
            // for every later adapter lookup.
            Camera = Guard.ArgumentNotNull(camera, "camera");
            _collectFullData = collectFullData;
            _blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
        }

        /// <summary>
        /// Gets the target camera.
        /// </summary>                
        public ICamera Camera { get; private set; }

        /// <summary>
        /// Occurs when camera status data is collected.
        /// </summary>        
        public event DataEventHandler<ICameraStatusInfo> Completed;

        private void onCompleted(ICameraStatusInfo statusInfo)
        {
            DataEventHandler<ICameraStatusInfo> handler = Completed;
            if (handler != null)
            {
                var si = ServiceLocator.GetInstance<ISynchronizeInvoke>();
                // With no subscribers nothing happens. SyncMarshalToUIThreadIfRequired is given
                // onCompleted itself and the status, and a true result ends this pass. Otherwise
                // the handler runs here on the current thread, so the event is not raised twice.
                if (si.SyncMarshalToUIThreadIfRequired<ICameraStatusInfo>(onCompleted, statusInfo))
                {
                    return;
                }
                handler.Invoke(this, new DataEventArgs<ICameraStatusInfo>(statusInfo));
            }
        }

        /// <summary>
        /// Executes the command synchronously.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            onCompleted(getStatusInfo(Camera));
        }

        /// <summary>
        /// Executes the command synchronously.
        /// </summary>
        public ICameraStatusInfo ExecuteSync()
        {
            return getStatusInfo(Camera);
        }

        private ICameraStatusInfo getStatusInfo(ICamera camera)
        {
            // This placeholder is returned if building the real adapter-backed status below
            // throws, so the result is never null.
            CameraStatusInfo statusInfo = new CameraStatusInfo(null, null);

            try
            {
                // The older status's Camera and CameraAdapter are the current status's adapter, from which it reads
                // the camera's name, liveness and detector flags itself.
                statusInfo = new CameraStatusInfo(camera.Host?.Name, _blProvider.GetCameraAdapter(camera.Name));
                statusInfo.IsRealData = true;
                // The archive video channel is the adapter's channel that its archives record.
                var archiveVideoChannel = statusInfo.Camera.GetVideoChannelFor(statusInfo.Camera.GetAvailableArchiveDataSources());

                // Frame rate is measured only for an activated camera whose adapter connection is
                // intact. Otherwise ActualArchiveFPS keeps whatever CameraStatusInfo starts with,
                // and a missing statistic reads as 0.
                bool isAlive = !statusInfo.Camera.IsConnectionBroken && camera.IsActivated;

                if (isAlive)
                {
                    if (archiveVideoChannel != null)
                    {
                        statusInfo.ActualArchiveFPS = archiveVideoChannel.GetStatistic()?.Fps ?? 0f;
                    }
                }

                // The cast requires the camera to implement INblCamera. If it does not, the
                // InvalidCastException lands in the catch below, and the archive depth and
                // detector flags stay unset.
                statusInfo.MaxArchiveFPS = ((INblCamera)camera).GetMaxFps();

                long maxArchiveDepth = 0;
                // Keeps the largest depth across all archives: depths 3 and 7 give 7, and a camera
                // with no archives reports 0. Only the out depth of GetDepthTextPresentation is
                // used.
                foreach (IArchive archive in camera.Archives)
                {
                    long recBytesRate = 0,recSizeBytes = 0, archiveDepth = 0;
                    archive.GetCameraRecordRateAndSize(ref recBytesRate, ref recSizeBytes, camera, archiveVideoChannel, statusInfo.Camera.GetAvailableVmdaSources());
                    ArchiveExtensions.GetDepthTextPresentation(recBytesRate, recSizeBytes, out archiveDepth);
                    if (archiveDepth > maxArchiveDepth)
                    {
                        maxArchiveDepth = archiveDepth;
                    }
                }
                statusInfo.ArchiveDepth = maxArchiveDepth;

                // Rarely changing flags are read only when requested. The host command asks for
                // them only for cameras absent from its last known list.
                if (_collectFullData)
                {
                    statusInfo.RarelyChangedData.IsDegradationDetectorEnabled =
                        camera.IsDetectorActivated(EDetectorsGroup.Degradation);
                    statusInfo.RarelyChangedData.IsMovingDetectorEnabled =
                        camera.IsDetectorActivated(EDetectorsGroup.Motion);
                    statusInfo.RarelyChangedData.IsReplaceDetectorEnabled =
                        camera.IsDetectorActivated(EDetectorsGroup.RedundancyLost);
                    statusInfo.RarelyChangedData.HasArchive = camera.DefaultArchive != null;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so a failure leaves the fields set up to
                // that point in the returned status.
                Guard.RegisterException(ex, "[GetCameraStatusInfoCommand] getStatusInfo : an error occurred in attempt to get camera status info.");
            }
            return statusInfo;
        }

        private readonly bool _collectFullData;
        private readonly IBusinessLayerProvider _blProvider;
    }
}
