/*
 * Fragment skipping for negative play speed. Moving to the next fragment is skipped only when the
 * current time is inside it (100 ms slack) and close to its End. Moving to the previous fragment
 * is skipped whenever the time is inside it, with no edge check. In every other case both methods
 * report SeekPosition.Next.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using PlaySpeed = DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl.PlaySpeed;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    class NegativeFragmentSkippingStrategy : FragmentSkippingStrategy
    {
        public NegativeFragmentSkippingStrategy(PlaySpeed currentPlaySpeed) : 
            base(currentPlaySpeed) {}

        public override bool GetNextFragmentPosition(DateTime currentDateTime, TimeRange nextFragment, out SeekPosition position)
        {
            position = SeekPosition.Current;
            // Both conditions must hold: inside the fragment but away from End, for example in its
            // middle, still seeks.
            if (nextFragment.IsInRange(currentDateTime, 100u)
                && IsCurrentTimeCloseToFragmentEdge(currentDateTime, nextFragment.End))
            {
                return false;
            }

            position = SeekPosition.Next;
            return true;
        }

        public override bool GetPreviousFragmentPosition(DateTime currentDateTime, TimeRange previousFragment, out SeekPosition position)
        {
            position = SeekPosition.Current;
            // Any time within the previous fragment, at either edge or in the middle, cancels the
            // seek.
            if (previousFragment.IsInRange(currentDateTime, 100u))
            {
                return false;
            }

            position = SeekPosition.Next;
            return true;
        }
    }
}
