/*
 * Motion detector mask whose maximum brightness is the largest value in the base's `MaskContent`,
 * found once on first read.
 */
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class MotionMotionDetectorMask : BaseMotionDetectorMask
    {
        private readonly Lazy<long> _maxBrightness;

        public override long MaxBrightness => _maxBrightness.Value;

        public MotionMotionDetectorMask(int width, int height, long minBrightness, long userSelectedBrightness, byte[] mask)
            : base(width, height, minBrightness, userSelectedBrightness, mask)
        {
            // `Lazy` postpones the scan until `MaxBrightness` is first read. If the content is
            // empty, LINQ `Max` throws `InvalidOperationException` at that first read.
            _maxBrightness = new Lazy<long>(() => MaskContent.Value.Max());
        }

        public MotionMotionDetectorMask(IMotionDetectorMask motionMask)
            : this(motionMask.Width, motionMask.Height, motionMask.MinBrightness, motionMask.UserSelectedBrightness, motionMask.Mask)
        {
        }
    }
}
