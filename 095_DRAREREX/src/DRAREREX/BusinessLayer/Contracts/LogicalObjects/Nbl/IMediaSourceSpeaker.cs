/*
 * A speaker that is both media source and archive, reporting access point, name, volume, play
 * mode, busy state and tracks, and playing, stopping and testing asynchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    public interface IMediaSourceSpeaker : IMediaSource, IMediaArchive
    {
        string AccessPoint { get; }
        string Name { get; }

        int Volume { get; }
        PlayMode PlayMode { get; }
        bool IsBusy { get; }

        IEnumerable<AudioPlayer> Tracks { get; } 

        /// <summary>
        /// Returns an IDisposable for microphone capture from a device id at a given sensitivity.
        /// </summary>
        System.IDisposable GrabAudioFromMicrophone(int deviceId, int sensitivity);

        Task PlayAsync(int durationMs, CancellationToken token);
        Task PlayAsync(CancellationToken token);
        Task StopPlayAsync(int delayMs);
        Task TestAsync();
    }
}
