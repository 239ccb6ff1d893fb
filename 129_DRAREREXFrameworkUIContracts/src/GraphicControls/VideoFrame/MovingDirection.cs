/*
 * Three directions; None comes first, so it is the default value.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public enum MovingDirection
    {
        None,
        Left,
        Right
    }
}
