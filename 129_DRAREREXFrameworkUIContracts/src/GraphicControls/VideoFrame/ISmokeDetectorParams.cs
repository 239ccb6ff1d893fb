/*
 * Carries the off, on and current smoke levels as long values.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface ISmokeDetectorParams
    {
        long OffLevel { get; }
        long OnLevel { get; }
        long CurrentLevel { get; }
    }
}
