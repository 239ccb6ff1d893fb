namespace DRAREREX.Framework.BaseUtils.Statistics
{
    /// <summary>
    /// 系统指标项定义
    /// </summary>
    public static class Statistics
    {
        /// <summary>
        /// 录像通道缺失报警
        /// </summary>
        public const string ARCHIVE_CHANNEL_STARVING = "archive_channel_starving";

        /// <summary>
        /// 录像磁盘使用率 % [IntConverter]
        /// </summary>
        public const string ARCHIVE_USAGE = "archive_usage";

        /// <summary>
        /// 磁盘空间使用率 % [IntConverter]
        /// </summary>
        public const string DISK_SPACE_USAGE = "disk_space_usage";

        /// <summary>
        /// 内存使用率 % [IntConverter]
        /// </summary>
        public const string MEMORY_TOTAL_USAGE = "memory_total_usage";

        /// <summary>
        /// 网卡最大吞吐量 % [IntConverter]
        /// </summary>
        public const string NET_MAX_USAGE = "net_max_usage";

        /// <summary>
        /// CPU使用率 % [IntConverter]
        /// </summary>
        public const string CPU_TOTAL_USAGE = "cpu_total_usage";
    }
}
