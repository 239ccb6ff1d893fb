/*
 * Event arguments that pair an LPR request with the detector events reported for it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public class LPRRequestCompletedEventArgs : EventArgs
    {
        public readonly ILPRRequest Request;
        public readonly IList<DetectorEventArgs> Ranges;

        /// <summary>
        /// Stores the given references as they are, without copying the list or checking for null.
        /// </summary>
        public LPRRequestCompletedEventArgs(ILPRRequest request, IList<DetectorEventArgs> ranges)
        {
            Request = request;
            Ranges = ranges;
        }
    }
}
