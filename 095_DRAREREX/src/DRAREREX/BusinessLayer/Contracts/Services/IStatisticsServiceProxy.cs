using System;
using Norvivio.Bl.Statistics;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The statistics of a domain (host and camera figures), polled from the server while watched.
    /// </summary>
    public interface IStatisticsServiceProxy : IDisposable
    {
        /// <summary>
        /// The points of the keys given, each time they are read.
        /// </summary>
        IObservable<StatPoint> Watch(params StatPointKey[] keys);
    }
}
