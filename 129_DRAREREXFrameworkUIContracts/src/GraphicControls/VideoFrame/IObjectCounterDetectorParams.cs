/*
 * Carries one unsigned count, so the value can never be negative.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IObjectCounterDetectorParams
    {
        uint Count { get; }
    }
}
