/*
 * Contract for endpoint statistics. Endpoint names are registered and unregistered per camera
 * adapter with EndpointStatisticsDetails flags, changes come through EndpointStatisticsChanged,
 * and values for one endpoint are read by name.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IEndpointStatisticsObserver
    {
        event EventHandler<EndpointStatisticsChangedEventArgs> EndpointStatisticsChanged;
        /// <summary>
        /// details is a flags value, so for example FrameSize | Fps gives 1 + 4 = 5.
        /// </summary>
        void RegisterEndpoints(IEnumerable<KeyValuePair<ICameraAdapter, List<string>>> cameras, EndpointStatisticsDetails details);
        void UnregisterEndpoints(IEnumerable<KeyValuePair<ICameraAdapter, List<string>>> cameras, EndpointStatisticsDetails details);
        bool TryGetEndpointStatistics(string endpoint, out EndpointStatistics statistics);
    }
}
