/*
 * Carries a finished temperature track request together with the detector events found for it;
 * both are fixed at construction.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public class TemperatureRequestCompletedEventArgs : EventArgs
    {
        public readonly ITemperatureRequest Request;

        /// <summary>
        /// The constructor stores the given list reference as is; null is not rejected.
        /// </summary>
        public readonly IList<DetectorEventArgs> Ranges;

        public TemperatureRequestCompletedEventArgs(ITemperatureRequest request, IList<DetectorEventArgs> ranges)
        {
            Request = request;
            Ranges = ranges;
        }
    }
}
