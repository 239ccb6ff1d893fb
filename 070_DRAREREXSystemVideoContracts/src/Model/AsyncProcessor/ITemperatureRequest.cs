using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// A temperature track search over TemperatureSpan, using a Precision interval like the other
    /// track requests.
    /// </summary>
    public interface ITemperatureRequest: ITrackRequest
    {
        ValueRange<int> TemperatureSpan { get; }

        TimeSpan Precision { get; }
    }
}
