namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    /// <summary>
    /// Mask of the queue detector, drawn like a motion mask.
    /// </summary>
    public interface IQueueDetectorParams : IMotionDetectorMask
    {
    }
}
