/*
 * Holds the dimensions and brightness limits of a motion detector mask, along with its raw byte
 * array. Subclasses supply MaxBrightness. The bytes are widened to longs lazily, on the first
 * GetBrightness call, and the result is cached in MaskContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public abstract class BaseMotionDetectorMask : IMotionDetectorMask
    {
        protected readonly Lazy<IReadOnlyList<long>> MaskContent;

        protected BaseMotionDetectorMask( int width,
                                          int height,
                                          long minBrightness,
                                          long userSelectedBrightness,
                                          byte[] mask )
        {
            Width = width;
            Height = height;
            MinBrightness = minBrightness;
            UserSelectedBrightness = userSelectedBrightness;
            Mask = mask;

            // A null Mask yields an empty list, so any GetBrightness call then throws an
            // out-of-range exception.
            MaskContent = new Lazy<IReadOnlyList<long>>( () => Mask?.Select( item => (long)Convert.ChangeType( item, typeof( long ) ) )
                                                                 .ToList() ?? new List<long>() );
        }

        public int Width { get; }
        
        public int Height { get; }

        public long MinBrightness { get; }

        public abstract long MaxBrightness { get; }

        public long UserSelectedBrightness { get; }

        public byte[] Mask { get; }

        /// <summary>
        /// Row-major lookup: with Width 4, the point (1, 2) reads element 2 * 4 + 1 = 9.
        /// Coordinates are not bounds-checked.
        /// </summary>
        public long GetBrightness( long x, long y )
        {
            return MaskContent.Value[(int)(y * Width + x)];
        }
    }
}
