/*
 * Draws the selection as up to two strips, one at the start edge and one at the end edge of the
 * control, each a fraction of its length. In vertical orientation, start and end mean top and
 * bottom. A factor of 0 leaves its strip out.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
using DRAREREX.Framework.UI.WinFormControls.ColorProgressBar;
using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;


namespace DRAREREX.Framework.UI.WinFormControls.SelectionDrawer
{
    public class SideSelectionDrawer : BaseSelectionDrawer
    {
        private readonly float _leftWidthFactor;
        private readonly float _rightWidthFactor;


        public SideSelectionDrawer(Rectangle controlBounds, float leftWidthFactor, float rightWidthFactor)
            : base(controlBounds)
        {
            Guard.ArgumentInRangeInclusive(rightWidthFactor, "[SideSelectionDrawer]: rightWidthFactor should be in the range [0, 1] ", 0, 1);
            Guard.ArgumentInRangeInclusive(leftWidthFactor, "[SideSelectionDrawer]: leftWidthFactor should be in the range [0, 1] ", 0, 1);

            _leftWidthFactor = leftWidthFactor;
            _rightWidthFactor = rightWidthFactor;
        }


        public override void DrawSelection(Graphics graphics, DrawerColors gradientColors)
        {
            if (_leftWidthFactor > 0)
            {
                if (IsVerticalOrientation)
                {
                    int height = Convert.ToInt32(Math.Floor(_leftWidthFactor * ControlBounds.Height));
                    DrawSelection(graphics, new Rectangle(0, 0, ControlBounds.Width, height), gradientColors);
                }
                else
                {
                    // Strip sizes are floored, so width 150 with a left factor of 0.1 gives a
                    // strip 15 pixels wide at x = 0.
                    int width = Convert.ToInt32(Math.Floor(_leftWidthFactor * ControlBounds.Width));
                    DrawSelection(graphics, new Rectangle(0, 0, width, ControlBounds.Height), gradientColors);
                }
            }

            if (_rightWidthFactor > 0)
            {
                if (IsVerticalOrientation)
                {
                    int height = Convert.ToInt32(Math.Floor(_rightWidthFactor * ControlBounds.Height));
                    int offsetY = ControlBounds.Height - height;
                    DrawSelection(graphics, new Rectangle(0, offsetY, ControlBounds.Width, height), gradientColors);
                }
                else
                {
                    int width = Convert.ToInt32(Math.Floor(_rightWidthFactor * ControlBounds.Width));
                    // The end strip sits against the far edge: width 150 with a right factor of
                    // 0.2 gives 30 pixels starting at x = 120.
                    int offsetX = ControlBounds.Width - width;
                    DrawSelection(graphics, new Rectangle(offsetX, 0, width, ControlBounds.Height), gradientColors);
                }
            }
        }
    }
}
