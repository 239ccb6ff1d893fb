/*
 * Immutable snapshot of the smoke detector's off, on and current levels, with a constructor that
 * copies them from another instance.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Содержит информацию о состоянии детектора дыма, используемую для рисования детектора дыма
    /// </summary>
    public class SmokeDetectorParams : ISmokeDetectorParams
    {
        /// <summary>
        /// Stores the values as given; nothing checks that `currentLevel` lies between `offLevel`
        /// and `onLevel`.
        /// </summary>
        public SmokeDetectorParams(long offLevel, long onLevel, long currentLevel)
        {
            OffLevel = offLevel;
            OnLevel = onLevel;
            CurrentLevel = currentLevel;
        }

        public SmokeDetectorParams(ISmokeDetectorParams sdp)
            : this(sdp.OffLevel, sdp.OnLevel, sdp.CurrentLevel)
        {
        }

        public long OffLevel { get; }
        public long OnLevel { get; }
        public long CurrentLevel { get; }
    }
}
