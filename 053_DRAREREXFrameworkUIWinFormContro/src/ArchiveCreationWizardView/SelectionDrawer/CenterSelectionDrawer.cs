/*
 * Fills one band along the control's length, starting after a leading offset and ending before a
 * trailing offset. Both offsets are fractions in [0, 1] of the width, or of the height when the
 * orientation is vertical. The band is recomputed on every draw, so a change of orientation takes
 * effect on the next paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer
{
    public class CenterSelectionDrawer : BaseSelectionDrawer
    {
        private readonly float _leftOffset;
        private readonly float _rightOffset;

        public CenterSelectionDrawer(Rectangle controlBounds, float leftOffset, float rightOffset)
            : base(controlBounds)
        {
            Guard.ArgumentInRangeInclusive(leftOffset,
                                           "[CenterSelectionDrawer]: leftOffset should be in the range [0, 1] ",
                                           0.0f,
                                           1.0f);
            Guard.ArgumentInRangeInclusive(rightOffset,
                                           "[CenterSelectionDrawer]: rightOffset should be in the range [0, 1] ",
                                           0.0f,
                                           1.0f);

            _leftOffset = leftOffset;
            _rightOffset = rightOffset;
        }

        #region BaseSelectionDrawer members

        public override void DrawSelection(Graphics graphics, DrawerColors gradientColors)
        {
            DrawSelection(graphics, getSelectionBounds(), gradientColors);
        }

        #endregion

        /// <summary>
        /// Example with a width of 200, a left offset of 0.25 and a right offset of 0.1: the offset
        /// is 50 and the selection is 200 - 50 - 20 = 130, which gives (50, 0, 130, height).
        /// </summary>
        private Rectangle getSelectionBounds()
        {
            int size = IsVerticalOrientation ? ControlBounds.Height : ControlBounds.Width;
            int offset = 0;
            if (_leftOffset < 1.0f)
            {
                // Convert.ToInt32 rounds to the nearest integer, with ties going to the even
                // value; it does not truncate.
                offset = Convert.ToInt32(_leftOffset * size);
            }

            // If the two offsets add up to more than 1, the selection becomes zero or negative,
            // and the base helper then draws nothing.
            int selection = size - offset;
            if (_rightOffset < 1.0f)
            {
                selection -= Convert.ToInt32(_rightOffset * size);
            }

            return IsVerticalOrientation
                ? new Rectangle(0, offset, ControlBounds.Width, selection)
                : new Rectangle(offset, 0, selection, ControlBounds.Height);
        }
    }
}
