using System;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// A video channel of a camera, reached through the access point of one of its streams.
    /// </summary>
    public interface IGrabberChannel : IMediaSource, IDisposable
    {
        string ChannelAccessPoint { get; }
    }
}
