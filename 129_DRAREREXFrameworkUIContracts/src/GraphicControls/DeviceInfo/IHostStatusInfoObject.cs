/*
 * Display model for one host's status. It carries network and CPU usage percentages, text messages
 * for usage, disk and power, and one severity each for network, CPU, disk and power. It also links
 * back to its host container and lists the status objects of the host's cameras. Separate red and
 * yellow fill degrees are given for round indicators.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IHostStatusInfoObject : IStatusInfoObject
    {
        IStatusHostContainer HostContainer { get; }
        bool IsAbsent { get; }
        int CpuUsagePercent { get; }
        int NetUsagePercent { get; }
        string NetUsagePercentMessage { get; }
        string CpuUsagePercentMessage { get; }
        string HDDUsageMessage { get; }
        string PowerStatusMessage { get; }
        StatusSeverity NetSeverity { get; }
        StatusSeverity CPUSeverity { get; }
        StatusSeverity HDDSeverity { get; }
        StatusSeverity PowerSeverity { get; }
        TimeSpan? ReplicationFinishEstimation { get; }
        float RoundRedFillDegree { get; }
        float RoundYellowFillDegree { get; }
        ICameraStatusInfoObject[] CameraInfoPresenters { get; }
    }
}
