/*
 * Measures the empty strip between two controls so a link can be drawn across the gap.
 * GetBoundsBetweenControls first asks GetControlsRelativeLocation where the second control lies
 * relative to the first, using Bounds. It then passes the pair, ordered upper-before-lower or
 * left-before-right, to one of two private builders that work on VisibleBounds. Pairs whose Bounds
 * overlap on both axes produce Rectangle.Empty.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts
{
    public static class LayoutLinkedControlsHelper
    {
        /// <summary>
        /// Example: A at (0,0,10,10) and B at (0,30,10,10), with matching visible bounds, give
        /// Bottom, and the vertical builder returns (0,10,10,20).
        /// </summary>
        public static Rectangle GetBoundsBetweenControls(ISelectableControl controlA, ISelectableControl controlB)
        {
            var direction = GetControlsRelativeLocation(controlA, controlB);
            // Bottom means B lies wholly below A, so A is passed as the upper control.
            if (direction == LinkDirection.Bottom)
            {
                return getVerticalBounds(controlA, controlB);
            }
            if (direction == LinkDirection.Top)
            {
                return getVerticalBounds(controlB, controlA);
            }
            // Left means B lies wholly to A's left, so B is passed first as the left-hand control.
            if (direction == LinkDirection.Left)
            {
                return getHorizontalBounds(controlB, controlA);
            }
            if (direction == LinkDirection.Right)
            {
                return getHorizontalBounds(controlA, controlB);
            }

            // Reached only for Unknown, where the bounds overlap and there is no gap to span.
            return Rectangle.Empty;
        }

        /// <summary>
        /// Order matters: vertical separation is tested first, so a diagonal pair counts as Bottom
        /// or Top, never Left or Right.
        /// </summary>
        public static LinkDirection GetControlsRelativeLocation(ISelectableControl controlA, ISelectableControl controlB)
        {
            if (controlA.Bounds.Bottom <= controlB.Bounds.Top)
            {
                return LinkDirection.Bottom;
            }
            if (controlA.Bounds.Top >= controlB.Bounds.Bottom)
            {
                return LinkDirection.Top;
            }
            if (controlA.Bounds.Left >= controlB.Bounds.Right)
            {
                return LinkDirection.Left;
            }
            if (controlA.Bounds.Right <= controlB.Bounds.Left)
            {
                return LinkDirection.Right;
            }
            return LinkDirection.Unknown;
        }

        /// <summary>
        /// The first argument must be the left-hand control; the gap runs from its right edge to
        /// the second control's left edge, and its height is limited to the span both controls
        /// share.
        /// </summary>
        private static Rectangle getHorizontalBounds(ISelectableControl controlA, ISelectableControl controlB)
        {
            int leftTop = Math.Max(controlA.VisibleBounds.Top, controlB.VisibleBounds.Top);
            int rightBottom = Math.Min(controlA.VisibleBounds.Bottom, controlB.VisibleBounds.Bottom);
            int left = controlA.VisibleBounds.Right;
            int right = controlB.VisibleBounds.Left;
            return new Rectangle(left, leftTop, right - left, rightBottom - leftTop);
        }

        /// <summary>
        /// The first argument must be the upper control; the gap runs from its bottom edge to the
        /// second control's top edge, and its width is limited to the span both controls share.
        /// </summary>
        private static Rectangle getVerticalBounds(ISelectableControl controlA, ISelectableControl controlB)
        {
            int top = controlA.VisibleBounds.Bottom;
            int bottom = controlB.VisibleBounds.Top;
            int left = Math.Max(controlA.VisibleBounds.Left, controlB.VisibleBounds.Left);
            int right = Math.Min(controlA.VisibleBounds.Right, controlB.VisibleBounds.Right);
            return new Rectangle(left, top, right - left, bottom - top);
        }
    }
}
