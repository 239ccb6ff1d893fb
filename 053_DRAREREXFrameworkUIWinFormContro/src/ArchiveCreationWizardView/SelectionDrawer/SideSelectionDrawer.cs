/*
 * Draws up to two bands: a leading band at the start of the length and a trailing band at its end.
 * Each band has the width, or height when vertical, of its factor in [0, 1] times that length. A
 * factor of exactly 0 skips its band completely. If both factors are non-zero, both bands are
 * drawn, and when the factors add up to more than 1 the bands overlap and the overlap is painted
 * twice.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer
{
    public class SideSelectionDrawer : BaseSelectionDrawer
    {
        private readonly float _leftWidthFactor;
        private readonly float _rightWidthFactor;
        public SideSelectionDrawer(Rectangle controlBounds, float leftWidthFactor, float rightWidthFactor)
            : base(controlBounds)
        {
            Guard.ArgumentInRangeInclusive(
                rightWidthFactor,
                "[SideSelectionDrawer]: rightWidthFactor should be in the range [0, 1] ",
                0.0f,
                1.0f);

            Guard.ArgumentInRangeInclusive(
                leftWidthFactor,
                "[SideSelectionDrawer]: leftWidthFactor should be in the range [0, 1] ",
                0.0f,
                1.0f);
            
            _leftWidthFactor = leftWidthFactor;
            _rightWidthFactor = rightWidthFactor;
        }

        #region BaseSelectionDrawer members

        public override void DrawSelection(Graphics graphics, DrawerColors gradientColors)
        {
            if (_leftWidthFactor > 0.0f)
            {
                if (IsVerticalOrientation)
                {
                    // Math.Floor truncates the band length down, unlike the rounding in
                    // CenterSelectionDrawer. For example, 0.3 of a height of 250 gives 75.
                    var verticalPosition = Convert.ToInt32(Math.Floor(_leftWidthFactor * ControlBounds.Height));
                    DrawSelection(graphics, new Rectangle(0, 0, ControlBounds.Width, verticalPosition), gradientColors);
                }
                else
                {
                    var leftPosition = Convert.ToInt32(Math.Floor(_leftWidthFactor * ControlBounds.Width));
                    DrawSelection(graphics, new Rectangle(0, 0, leftPosition, ControlBounds.Height), gradientColors);
                }
            }

            if (_rightWidthFactor > 0.0f)
            {
                if (IsVerticalOrientation)
                {
                    var verticalPosition = Convert.ToInt32(Math.Floor(_rightWidthFactor * ControlBounds.Height));
                    // The trailing band is anchored to the far edge. For example, a height of 250
                    // with a factor of 0.1 gives a length of 25 and a top of 225.
                    var verticalTop = ControlBounds.Height - verticalPosition;
                    DrawSelection(graphics, new Rectangle(0, verticalTop, ControlBounds.Width, verticalPosition), gradientColors);
                }
                else
                {
                    var rightPosition = Convert.ToInt32(Math.Floor(_rightWidthFactor * ControlBounds.Width));
                    // For example, a width of 250 with a factor of 0.1 gives a length of 25,
                    // placed at x = 225.
                    var leftPosition = ControlBounds.Width - rightPosition;
                    DrawSelection(graphics, new Rectangle(leftPosition, 0, rightPosition, ControlBounds.Height), gradientColors);
                }
            }
        }

        #endregion
    }
}
