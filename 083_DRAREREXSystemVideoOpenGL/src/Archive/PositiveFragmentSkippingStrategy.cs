/*
 * Fragment skipping for positive play speed. When the track is at its last fragment, a next
 * request always gives Next. Otherwise it gives false if the current time already lies in the
 * fragment after next, and Prev if not. A previous request is cancelled only inside the previous
 * fragment near its Begin, and otherwise gives Prev.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using PlaySpeed = DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl.PlaySpeed;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    class PositiveFragmentSkippingStrategy : FragmentSkippingStrategy
    {
        /// <summary>
        /// Set once per instance, so a new strategy is needed when the last-fragment state changes.
        /// </summary>
        private readonly bool _isLastFragment;

        public PositiveFragmentSkippingStrategy(PlaySpeed currentPlaySpeed, bool isLastFragment) : 
            base(currentPlaySpeed) 
        {
            _isLastFragment = isLastFragment;
        }

        public override bool GetNextFragmentPosition(DateTime currentDateTime, TimeRange nextNextFragment, out SeekPosition position)
        {
            position = SeekPosition.Current;
            // Checked before any time comparison, so nextNextFragment is ignored when this flag is
            // set.
            if (_isLastFragment)
            {
                position = SeekPosition.Next;
                return true;
            }

            // No edge check here: any time inside the fragment, with 100 ms slack, cancels the
            // seek.
            if (nextNextFragment.IsInRange(currentDateTime, 100u))
            {
                return false;
            }

            position = SeekPosition.Prev;
            return true;
        }

        public override bool GetPreviousFragmentPosition(DateTime currentDateTime, TimeRange previousFragment, out SeekPosition position)
        {
            position = SeekPosition.Current;
            // Time inside the previous fragment but away from Begin still seeks, as does any time
            // outside it.
            if (previousFragment.IsInRange(currentDateTime, 100u) 
                && IsCurrentTimeCloseToFragmentEdge(currentDateTime, previousFragment.Begin))
            {
                return false;
            }

            position = SeekPosition.Prev;
            return true;
        }
    }
}
