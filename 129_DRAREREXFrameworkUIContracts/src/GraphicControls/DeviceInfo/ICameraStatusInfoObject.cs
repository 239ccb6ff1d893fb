/*
 * Read-only display model over a camera status info. It surfaces archive and replication values
 * together with ready-made text, and FPSPercentState gives the severity for the frame rate
 * percentage.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface ICameraStatusInfoObject : IStatusInfoObject
    {
        ICameraStatusInfo StatusInfo { get; }
        int FPSPercent { get; }
        long ArchiveDepth { get; }
        ArchiveAverageRecordTime[] ArchiveAverageRecordTimes { get; }
        string FPSPercentText { get; }
        StatusSeverity FPSPercentState { get; }
        string MaxArchiveDepthText { get; }
        bool HasArchiveReplicas { get; }
        TimeSpan? ReplicationFinishEstimation { get; }
        string ReplicationFinishEstimationText { get; }
    }
}
