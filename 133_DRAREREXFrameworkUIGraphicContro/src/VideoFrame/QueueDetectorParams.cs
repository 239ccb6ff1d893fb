/*
 * Queue detector parameters stored as a motion mask with a fixed brightness range of 1 to 10 and a
 * starting selection of 2.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class QueueDetectorParams : BaseMotionDetectorMask, IQueueDetectorParams
    {
        private const long MIN_BRIGHTNESS = 1;
        private const long MAX_BRIGHTNESS = 10;
        private const long CUR_BRIGHTNESS = 2;


        public QueueDetectorParams(int width, int height, byte[] mask)
            : base(width, height, MIN_BRIGHTNESS, CUR_BRIGHTNESS, mask)
        {
        }

        /// <summary>
        /// Copies only the width, height and mask. The brightness values always come from the
        /// constants, never from `qdp`.
        /// </summary>
        public QueueDetectorParams(IQueueDetectorParams qdp)
            : this(qdp.Width, qdp.Height, qdp.Mask)
        {
        }

        public override long MaxBrightness => MAX_BRIGHTNESS;
    }
}
