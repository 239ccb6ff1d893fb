using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// A kind of scene description (tracking metadata) that a detector produces.
    /// </summary>
    public interface ISceneDescription
    {
        string Name { get; }

        VmdaSourceType Type { get; }
    }
}
