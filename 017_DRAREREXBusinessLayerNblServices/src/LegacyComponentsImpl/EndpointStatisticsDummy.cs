/*
 * Reports no endpoint statistics: Clear ignores the endpoints it receives, and the lookup returns
 * an empty sequence whatever endpoints it is asked about.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    class EndpointStatisticsDummy : IEndpointsStatistics
    {
        public event EventHandler<EndpointStatisticsEventArgs> EndpointStatisticsChanged;

        public void Clear(IEnumerable<string> endpoints)
        {
        }

        public IEnumerable<SEndpointStatistics> TryGetEndpointStatistics(IEnumerable<string> endpoints)
        {
            return Enumerable.Empty<SEndpointStatistics>();
        }
    }
}
