/*
 * An archive that also exposes the address string its live stream is read from.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public interface IMediaSource : IMediaArchive
    {
        string LiveAddress { get; }
    }
}
