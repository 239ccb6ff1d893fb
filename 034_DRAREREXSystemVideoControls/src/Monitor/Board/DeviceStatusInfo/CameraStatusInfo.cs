/*
 * Holds the status of one camera on a host for the status board. Name, liveness, enabled state and
 * archive presence are read live from the camera adapter. Frame rates, archive depth, detector
 * activity and replication figures are plain properties that are filled in from outside.
 * GetStateFor maps a measured value onto Ok, Warning or Alert against two thresholds, and the
 * presenter uses it too.
 */
using System;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
    public class CameraStatusInfo : ICameraStatusInfo
    {
        #region Construction

        public CameraStatusInfo(string hostName, ICameraAdapter camera)
        {
            HostName = hostName;
            Camera = camera;
        }

        #endregion

        /// <summary>
        /// Higher is better: a value at or above yellowValue gives Ok, one below redValue gives
        /// Alert, and anything between gives Warning. With red 20 and yellow 70, 75 is Ok, 20 is
        /// Warning and 19 is Alert.
        /// </summary>
        public static StatusSeverity GetStateFor(Int32 redValue, Int32 yellowValue, Int32 actualValue)
        {
            if (actualValue >= yellowValue)
            {
                return StatusSeverity.Ok;
            }
            return actualValue < redValue ? StatusSeverity.Alert : StatusSeverity.Warning;
        }

        #region Implementation of ICameraStatusInfo

        /// <summary>
        /// Starts at 1 rather than 0; the presenter turns a maximum of 0 into 0 percent.
        /// </summary>
        public float MaxArchiveFPS { get; set; } = 1f;
        /// <summary>
        /// Starts as an empty array, so readers need not guard against null before a value is set.
        /// </summary>
        public ArchiveAverageRecordTime[] ArchiveAverageRecordTimes { get; set; } = Array.Empty<ArchiveAverageRecordTime>();

        #endregion

        #region Implementation of ICameraStatusInfo

        public string HostName { get; }
        public ICameraAdapter Camera { get; }
        public String CameraName
        {
            get
            {
                // The provider is looked up on every read, and a missing provider or camera gives
                // an empty name.
                var dataProvider = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
                if (Camera == null || dataProvider == null)
                {
                    return String.Empty;
                }

                // The ShowCameraId UI option chooses between the name with its id and the plain
                // display name.
                return dataProvider.MainConfigurationManager.UIOptions.ShowCameraId
                    ? Camera.DisplayIdWithName
                    : Camera.DisplayName;
            }
        }

        /// <summary>
        /// IsAlive, IsEnabled and HasArchive read the adapter on each call and are false when no
        /// camera was given.
        /// </summary>
        public Boolean IsAlive => Camera?.IsActivated ?? false;
        public Boolean IsEnabled => Camera?.Enabled ?? false;  

        public float ActualArchiveFPS { get; set; }
        public Boolean IsRealData { get; set; }

        #endregion

        public long ArchiveDepth { get; set; }

        public bool IsDegradationDetectorActive { get; set; }
        public bool IsMovingDetectorActive { get; set; }
        public bool IsSceneChangeDetectorActive { get; set; }

        /// <summary>
        /// These three read the configured detector state through the adapter's inner Camera object
        /// on each call. They are separate from the settable ...Active flags above.
        /// </summary>
        public bool IsDegradationDetectorEnabled => Camera.Camera.IsDetectorActivated(EDetectorsGroup.Degradation);
        public bool IsMovingDetectorEnabled => Camera.Camera.IsDetectorActivated(EDetectorsGroup.Motion);
        public bool IsSceneChangeDetectorEnabled => Camera.Camera.IsDetectorActivated(EDetectorsGroup.RedundancyLost);

        public DateTime DegradationDetectorActivityLastUtcTime { get; set; }
        public DateTime SceneChangeDetectorActivityLastUtcTime { get; set; }
        public Boolean HasArchive => Camera?.HasActivatedArchive ?? false;
        public bool HasArchiveReplicas { get; set; }

        /// <summary>
        /// The detector flags and archive presence as the older status command (119 GetCameraStatusInfoCommand)
        /// collects them on its first pass over a camera.
        /// </summary>
        public ICameraRarelyChangedData RarelyChangedData { get; } = new CameraRarelyChangedData();
        public TimeSpan? ReplicationFinishEstimation { get; set; }
    }
}
