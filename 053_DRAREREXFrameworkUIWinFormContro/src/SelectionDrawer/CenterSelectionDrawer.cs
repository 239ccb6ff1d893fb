/*
 * Draws the selection as a single band across the middle of a control. The band is cut in from the
 * start by leftOffset and from the end by rightOffset, both fractions of the control's length
 * along its orientation.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
using DRAREREX.Framework.UI.WinFormControls.ColorProgressBar;
using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;


namespace DRAREREX.Framework.UI.WinFormControls.SelectionDrawer
{
    public class CenterSelectionDrawer : BaseSelectionDrawer
    {
        private readonly float _leftOffset;
        private readonly float _rightOffset;


        public CenterSelectionDrawer(Rectangle controlBounds, float leftOffset, float rightOffset)
            : base(controlBounds)
        {
            Guard.ArgumentInRangeInclusive(leftOffset, "[CenterSelectionDrawer]: leftOffset should be in the range [0, 1] ", 0, 1);
            Guard.ArgumentInRangeInclusive(rightOffset, "[CenterSelectionDrawer]: rightOffset should be in the range [0, 1] ", 0, 1);

            _leftOffset = leftOffset;
            _rightOffset = rightOffset;
        }


        public override void DrawSelection(Graphics graphics, DrawerColors gradientColors)
        {
            DrawSelection(graphics, getSelectionBounds(), gradientColors);
        }


        /// <summary>
        /// For example, width 200 with leftOffset 0.25 and rightOffset 0.1 gives start 50 and size
        /// 200 - 50 - 20 = 130, so the band is (50, 0, 130, height). An offset of exactly 1 is
        /// skipped and so acts like 0, and Convert.ToInt32 rounds halves to even.
        /// </summary>
        private Rectangle getSelectionBounds()
        {
            int imageSize = IsVerticalOrientation ? ControlBounds.Height : ControlBounds.Width;
            int start = 0;

            if (_leftOffset < 1)
            {
                start = Convert.ToInt32(_leftOffset * imageSize);
            }

            int size = imageSize - start;

            if (_rightOffset < 1)
            {
                size -= Convert.ToInt32(_rightOffset * imageSize);
            }

            if (IsVerticalOrientation)
            {
                return new Rectangle(0, start, ControlBounds.Width, size);
            }

            return new Rectangle(start, 0, size, ControlBounds.Height);
        }
    }
}
