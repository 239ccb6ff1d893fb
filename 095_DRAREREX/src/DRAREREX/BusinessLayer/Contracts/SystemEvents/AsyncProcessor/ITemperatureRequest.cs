using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// A temperature track search over TemperatureSpan, using a Precision interval like the other
    /// track requests.
    /// </summary>
    public interface ITemperatureRequest: ITrackRequest
    {
        ValueRange<int> TemperatureSpan { get; }

        /// <summary>
        /// The search's parameters (read by 083's TemperatureAsyncProcessor).
        /// </summary>
        TemperatureQueryParams Query { get; }

        TimeSpan Precision { get; }
    }
}
