using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Videowall;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The video walls of a domain: a client registers its desktop layout as a wall, keeps it up to
    /// date and receives the control data other clients send to it. Each change names the wall's
    /// current sequence number and returns the next one.
    /// </summary>
    public interface IVideoWallServiceProxy
    {
        Task<RegisterWallResponse> RegisterWallAsync(string nodeName, string hostName, int pid, int ppid, byte[] serializedWall, CancellationToken token);

        Task UnregisterWallAsync(string cookie, CancellationToken token = default);

        Task<long> ChangeWallAsync(string cookie, byte[] serializedWall, long seqNumber, CancellationToken token);

        /// <summary>
        /// The control data sent to the registered wall, as it arrives.
        /// </summary>
        IObservable<byte[]> WatchControlData(string cookie, CancellationToken token);

        /// <summary>
        /// Sends control data to the wall and returns its new sequence number.
        /// </summary>
        Task<long> SetControlDataAsync(WallInfo wall, byte[] controlData, CancellationToken token);

        Task<IEnumerable<WallInfo>> BatchGetWallsAsync(IEnumerable<string> wallIds, CancellationToken token);

        Task<IEnumerable<WallInfo>> ListWallsAsync(CancellationToken token);
    }
}
