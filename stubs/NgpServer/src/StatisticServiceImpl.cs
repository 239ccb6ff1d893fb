// Stand-in for the server's statistics service (read by the status board's host and camera observers): every asked
// key gets a steady value, a host's CPU load 12 (per cent), a camera's frame rate 25, any other measure 1.
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Statistics;

namespace NgpServer
{
    internal class StatisticServiceImpl : StatisticService.StatisticServiceBase
    {
        public override Task<StatsResponse> GetStatistics(StatsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new StatsResponse
            {
                Stats =
                {
                    request.Keys.Select(key => new StatPoint
                    {
                        Key = key,
                        ValueDouble = key.Type == StatPointType.Machine_CPU_Utilization ? 12 : key.Type == StatPointType.Camera_Actual_Fps ? 25 : 1
                    })
                }
            });
        }
    }
}
