/*
 * Immutable holder of a single unsigned count, with a constructor that copies it from another
 * instance.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class ObjectCounterDetectorParams : IObjectCounterDetectorParams
    {
        public ObjectCounterDetectorParams(uint count)
        {
            Count = count;
        }

        public ObjectCounterDetectorParams(IObjectCounterDetectorParams wldp)
            : this(wldp.Count)
        {
        }

        public uint Count { get; }
    }
}
