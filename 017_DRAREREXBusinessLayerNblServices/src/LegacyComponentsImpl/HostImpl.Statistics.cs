using System;
using System.Linq;
using System.Reactive.Linq;
using Norvivio.Bl.Statistics;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    public partial class HostImpl
    {
        private static readonly TimeSpan PLATFORM_STAT_TIMEOUT = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The node's processor and network load, read once from the domain's statistics (the first value of each
        /// point); a TimeoutException when the server gives them not within 10 s.
        /// </summary>
        public PlatformStat PlatformStat
        {
            get
            {
                var points = _root.StatisticsService
                    .Watch(new StatPointKey { Name = Name, Type = StatPointType.SptCpuTotalUsage },
                           new StatPointKey { Name = Name, Type = StatPointType.SptNetMaxUsage })
                    .Take(2).Timeout(PLATFORM_STAT_TIMEOUT).ToList().Wait();
                return new PlatformStat(
                    points.Where(p => p.Key.Type == StatPointType.SptCpuTotalUsage).Select(p => p.ValueDouble).FirstOrDefault(),
                    points.Where(p => p.Key.Type == StatPointType.SptNetMaxUsage).Select(p => p.ValueDouble).FirstOrDefault());
            }
        }
    }
}
