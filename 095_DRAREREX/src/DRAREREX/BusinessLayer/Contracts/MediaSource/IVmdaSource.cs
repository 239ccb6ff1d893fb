/*
 * A media source that also reports its source type, its parent detector and an unqualified name.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public interface IVmdaSource : IMediaSource
    {
        VmdaSourceType Type { get; }
        IDetector ParentDetector { get; }
        string UnqualifyName { get; }
    }
}
