/*
 * Names each kind of statistics point: live frame rate, bitrate, size and stream type, and archive
 * channel and volume figures. It also covers replica progress and state, and host CPU, memory,
 * network and disk use, with SptUnknown at 1000. The value carries the kind only, and each kind's
 * reading travels separately.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Statistics {

  public enum StatPointType {
    [pbr::OriginalName("SPT_LiveFPS")] SptLiveFps = 0,
    [pbr::OriginalName("SPT_LiveBitrate")] SptLiveBitrate = 1,
    [pbr::OriginalName("SPT_LiveWidth")] SptLiveWidth = 2,
    [pbr::OriginalName("SPT_LiveHeight")] SptLiveHeight = 3,
    [pbr::OriginalName("SPT_LiveMediaType")] SptLiveMediaType = 4,
    [pbr::OriginalName("SPT_LiveStreamType")] SptLiveStreamType = 5,
    [pbr::OriginalName("SPT_ServiceState")] SptServiceState = 6,
    [pbr::OriginalName("SPT_ArchiveChannelFPS")] SptArchiveChannelFps = 7,
    [pbr::OriginalName("SPT_ArchiveChannelBitrate")] SptArchiveChannelBitrate = 8,
    [pbr::OriginalName("SPT_ArchiveChannelLoss")] SptArchiveChannelLoss = 9,
    [pbr::OriginalName("SPT_ReplicaChannelProgress")] SptReplicaChannelProgress = 10,
    [pbr::OriginalName("SPT_ReplicaChannelState")] SptReplicaChannelState = 11,
    [pbr::OriginalName("SPT_ArchiveFeedOverflow")] SptArchiveFeedOverflow = 12,
    [pbr::OriginalName("SPT_ArchiveVolumeWriteSpeed")] SptArchiveVolumeWriteSpeed = 13,
    [pbr::OriginalName("SPT_ArchiveVolumeReadSpeed")] SptArchiveVolumeReadSpeed = 14,
    [pbr::OriginalName("SPT_ArchiveVolumeWriteRatio")] SptArchiveVolumeWriteRatio = 15,
    [pbr::OriginalName("SPT_ArchiveVolumeReadRatio")] SptArchiveVolumeReadRatio = 16,
    [pbr::OriginalName("SPT_ArchiveVolumeState")] SptArchiveVolumeState = 17,
    [pbr::OriginalName("SPT_CpuTotalUsage")] SptCpuTotalUsage = 18,
    [pbr::OriginalName("SPT_MemoryTotalUsage")] SptMemoryTotalUsage = 19,
    [pbr::OriginalName("SPT_NetMaxUsage")] SptNetMaxUsage = 20,
    [pbr::OriginalName("SPT_DiskSpaceUsage")] SptDiskSpaceUsage = 21,
    [pbr::OriginalName("SPT_ArchiveVolumeUsage")] SptArchiveVolumeUsage = 22,
    [pbr::OriginalName("SPT_ArchiveUsage")] SptArchiveUsage = 23,
    /// <summary>
    /// The numbering jumps from 23 to 26, so these values cannot serve as a dense array index.
    /// </summary>
    [pbr::OriginalName("SPT_LiveKeyFPS")] SptLiveKeyFps = 26,
    [pbr::OriginalName("SPT_WaterLevel")] SptWaterLevel = 27,
    [pbr::OriginalName("SPT_ArchiveChannelStarving")] SptArchiveChannelStarving = 28,
    [pbr::OriginalName("SPT_MacroHitRate")] SptMacroHitRate = 29,
    [pbr::OriginalName("SPT_Unknown")] SptUnknown = 1000,
    // The statistics service's names (119 HostStatisticsService) for the live frame rate and bitrate and the host's CPU use
    [pbr::OriginalName("SPT_LiveFPS", PreferredAlias = false)] Camera_Actual_Fps = 0,
    [pbr::OriginalName("SPT_LiveBitrate", PreferredAlias = false)] Camera_Bitrate_Kilobits = 1,
    [pbr::OriginalName("SPT_CpuTotalUsage", PreferredAlias = false)] Machine_CPU_Utilization = 18,
    // older contract's names, for its callers (119 HostStatisticsService.cs)
    [pbr::OriginalName("Camera_Bitrate_Frames")] Camera_Bitrate_Frames = 1001,
    [pbr::OriginalName("Machine_Uptime")] Machine_Uptime = 1002,
    [pbr::OriginalName("Archive_Status")] Archive_Status = 1003,
    // older contract's names, for its callers (171 SystemToolbarController: the node's CPU and network load)
    [pbr::OriginalName("SPT_CpuTotalUsage", PreferredAlias = false)] CPU = 18,
    [pbr::OriginalName("SPT_NetMaxUsage", PreferredAlias = false)] Net = 20,
  }

}
