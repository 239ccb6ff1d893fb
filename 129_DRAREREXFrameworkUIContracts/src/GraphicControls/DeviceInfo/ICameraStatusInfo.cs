/*
 * Describes the status of one camera on a host: its identity, liveness, archive frame rates and
 * depth, detector activity, and replication progress. Some members are read-only and others are
 * settable, so a holder can write fresh values into the same object. The settable values include
 * frame rates, the real-data flag, average record times, detector activity with last activity
 * times, and replica state.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface ICameraStatusInfo
    {
        string HostName { get; }
        ICameraAdapter Camera { get; }
        string CameraName { get; }
        bool IsAlive { get; }
        bool IsEnabled { get; }
        float ActualArchiveFPS { get; set; }
        float MaxArchiveFPS { get; set; }
        bool IsRealData { get; set; }
        long ArchiveDepth { get; }
        ArchiveAverageRecordTime[] ArchiveAverageRecordTimes { get; set; }
        bool IsDegradationDetectorActive { get; set; }
        bool IsMovingDetectorActive { get; set; }
        bool IsSceneChangeDetectorActive { get; set; }
        bool IsDegradationDetectorEnabled { get; }
        bool IsMovingDetectorEnabled { get; }
        bool IsSceneChangeDetectorEnabled { get; }
        DateTime DegradationDetectorActivityLastUtcTime { get; set; }
        DateTime SceneChangeDetectorActivityLastUtcTime { get; set; }

        bool HasArchive { get; }

        bool HasArchiveReplicas { get; set; }

        /// <summary>
        /// A null value carries no finish estimate.
        /// </summary>
        TimeSpan? ReplicationFinishEstimation { get; set; }
    }
}
