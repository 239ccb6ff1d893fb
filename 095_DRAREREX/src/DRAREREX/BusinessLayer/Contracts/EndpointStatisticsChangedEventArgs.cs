/*
 * Event data listing the endpoint names whose statistics changed. The constructor stores the given
 * array reference without copying it, and nothing else can set it.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class EndpointStatisticsChangedEventArgs : EventArgs
    {
        public EndpointStatisticsChangedEventArgs(string[] changedEndpoints)
        {
            ChangedEndpoints = changedEndpoints;
        }

        public string[] ChangedEndpoints { get; private set; }
    }
}
