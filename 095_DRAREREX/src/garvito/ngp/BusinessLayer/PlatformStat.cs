namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The load of a host at one moment (older business-layer root): its processors' total use and its busiest
    /// network interface's use, in percent.
    /// </summary>
    public class PlatformStat
    {
        public PlatformStat(double cpuTotalUsage, double netMaxUsage)
        {
            CpuTotalUsage = cpuTotalUsage;
            NetMaxUsage = netMaxUsage;
        }

        public double CpuTotalUsage { get; }

        public double NetMaxUsage { get; }
    }
}
