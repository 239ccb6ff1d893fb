/*
 * Decides, for a seek to a neighbouring archive fragment, whether to move and in which direction:
 * each subclass returns false with SeekPosition.Current when no seek is needed, otherwise true
 * with Next or Prev. The play speed given at construction is kept only to widen the edge tolerance
 * used by IsCurrentTimeCloseToFragmentEdge.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using PlaySpeed = DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl.PlaySpeed;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    internal abstract partial class FragmentSkippingStrategy
    {
        private readonly PlaySpeed _currentPlaySpeed;

        protected FragmentSkippingStrategy(PlaySpeed currentPlaySpeed)
        {
            _currentPlaySpeed = currentPlaySpeed;
        }

        /// <summary>
        /// In every subclass here, position is set to Current first and left as Current whenever
        /// the method returns false.
        /// </summary>
        public abstract bool GetNextFragmentPosition(
            DateTime currentDateTime,
            TimeRange nextFragment,
            out SeekPosition position);

        public abstract bool GetPreviousFragmentPosition(
            DateTime currentDateTime,
            TimeRange previousFragment,
            out SeekPosition position);

        /// <summary>
        /// True when the current time is within the seek tolerance (100 ms, as the strategies' IsInRange
        /// checks) of the fragment edge, the tolerance growing with the play speed.
        /// </summary>
        protected bool IsCurrentTimeCloseToFragmentEdge(DateTime currentDateTime, DateTime fragmentEdge)
        {
            // Speed 4 gives 400 ms and speed -2 gives 200 ms, while 0.5 or 0 still gives 100 ms
            // because of the floor of 1.0.
            var tolerance = EDGE_TOLERANCE_MILLISECONDS * Math.Max(1.0, Math.Abs(_currentPlaySpeed.VelocityRatio));
            return Math.Abs((currentDateTime - fragmentEdge).TotalMilliseconds) <= tolerance;
        }

        private const double EDGE_TOLERANCE_MILLISECONDS = 100;
    }
}
