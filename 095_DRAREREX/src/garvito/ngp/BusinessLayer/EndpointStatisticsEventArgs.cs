using System;
using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Raised when a host reports new statistics of its endpoints.
    /// </summary>
    public class EndpointStatisticsEventArgs : EventArgs
    {
        public EndpointStatisticsEventArgs(IEnumerable<SEndpointStatistics> statistics)
        {
            Statistics = statistics;
        }

        public IEnumerable<SEndpointStatistics> Statistics { get; private set; }
    }
}
