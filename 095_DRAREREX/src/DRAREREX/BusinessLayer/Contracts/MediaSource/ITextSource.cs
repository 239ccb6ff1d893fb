/*
 * A media source with a friendly name, an access point string and an enabled flag.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public interface ITextSource : IMediaSource, IFriendlyNamedComponent
    {
        string AccessPoint { get; }
        bool Enabled { get; }
    }
}
