using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Model
{
    /// <summary>
    /// A grabber channel's statistics, as GetVideoStatisticsCommand asks them.
    /// </summary>
    public static class GrabberChannelStatistics
    {
        /// <summary>
        /// The latest statistics the endpoint statistics observer holds for the channel's access point; null when no
        /// observer is registered or it has none for the channel.
        /// </summary>
        public static EndpointStatistics? GetStatistic(this IGrabberChannel channel)
        {
            var observer = ServiceLocator.GetInstanceOrDefault<IEndpointStatisticsObserver>();
            EndpointStatistics statistics;
            return observer != null && observer.TryGetEndpointStatistics(channel.ChannelAccessPoint, out statistics)
                ? statistics
                : (EndpointStatistics?)null;
        }
    }
}
