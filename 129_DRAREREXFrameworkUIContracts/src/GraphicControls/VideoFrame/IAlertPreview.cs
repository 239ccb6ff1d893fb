/*
 * Declares a control that exposes a bordered frame plus two ints named like the parameters of
 * SetZoomPositionByBounds.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IAlertPreview : IGraphicControl
    {
        IBorderedVideoFrame Frame { get; }

        int MaxZoom { get; }

        int BoundsMultiplier { get; }
    }
}
