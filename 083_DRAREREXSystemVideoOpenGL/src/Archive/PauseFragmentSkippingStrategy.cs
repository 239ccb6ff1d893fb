/*
 * Fragment skipping while paused, where the speed is usually below 1, so the edge tolerance stays
 * at 100 ms. Inside the fragment, a time near the relevant edge (End for next, Begin for previous)
 * cancels the seek; elsewhere inside it the seek goes in the asked direction. Outside the
 * fragment, the result is the opposite direction. For example, with a fragment from 10:00:00 to
 * 10:00:05, a next request gives false at 10:00:04.95, Next at 10:00:02, and Prev at 10:00:07.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using PlaySpeed = DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl.PlaySpeed;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    class PauseFragmentSkippingStrategy : FragmentSkippingStrategy
    {
        public PauseFragmentSkippingStrategy(PlaySpeed currentPlaySpeed) :
            base(currentPlaySpeed) { }

        public override bool GetNextFragmentPosition(DateTime currentDateTime, TimeRange fragment, out SeekPosition position)
        {
            position = SeekPosition.Current;

            if (fragment.IsInRange(currentDateTime, 100u))
            {
                if (IsCurrentTimeCloseToFragmentEdge(currentDateTime, fragment.End))
                {
                    return false;
                }

                position = SeekPosition.Next;
            }
            else
            {
                // Outside the fragment by more than 100 ms, the next request resolves to Prev.
                position = SeekPosition.Prev;
            }

            return true;
        }

        public override bool GetPreviousFragmentPosition(DateTime currentDateTime, TimeRange fragment, out SeekPosition position)
        {
            position = SeekPosition.Current;

            if (fragment.IsInRange(currentDateTime, 100u))
            {
                if (IsCurrentTimeCloseToFragmentEdge(currentDateTime, fragment.Begin))
                {
                    return false;
                }

                position = SeekPosition.Prev;
            }
            else
            {
                // Mirror of the next case: outside the fragment, a previous request resolves to
                // Next.
                position = SeekPosition.Next;
            }

            return true;
        }
    }
}
