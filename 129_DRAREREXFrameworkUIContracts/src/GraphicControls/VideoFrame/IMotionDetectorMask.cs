/*
 * Describes a Width by Height motion mask with a raw byte array, a brightness lookup at long
 * coordinates, and minimum, user-selected and maximum brightness values.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IMotionDetectorMask
    {
        int Width
        {
            get;
        }

        int Height
        {
            get;
        }

        long MinBrightness
        {
            get;
        }

        long UserSelectedBrightness
        {
            get;
        }

        long MaxBrightness
        {
            get;
        }

        long GetBrightness(long x, long y);

        byte[] Mask
        {
            get;
        }
    }
}
