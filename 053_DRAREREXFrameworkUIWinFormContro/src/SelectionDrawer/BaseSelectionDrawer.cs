/*
 * Base for drawing a selection as a gradient-filled rectangle inside a control's bounds. A
 * subclass implements the public DrawSelection by working out a rectangle from ControlBounds and
 * passing it to the protected overload. That overload fills the rectangle with a linear gradient
 * built from the given colors and direction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls.SelectionDrawer
{
    public abstract class BaseSelectionDrawer
    {
        /// <summary>
        /// Fixed at construction; subclasses size their drawing from it.
        /// </summary>
        protected readonly Rectangle ControlBounds;

        public abstract void DrawSelection(Graphics graphics, DrawerColors gradientColors);

        public BaseSelectionDrawer(Rectangle controlBounds)
        {
            // Only a rectangle equal to Rectangle.Empty is refused here. A zero-size rectangle at
            // another position gets through, and the size check in DrawSelection later skips
            // drawing it.
            if (controlBounds == Rectangle.Empty)
            {
                Guard.ThrowException<ArgumentException>("[BaseSelectionDrawer]: conntrol bounds ie empty.");
            }
            ControlBounds = controlBounds;
            IsVerticalOrientation = false;
        }

        #region Properties

        public bool IsVerticalOrientation { get; set; }

        #endregion

        #region Actions

        protected void DrawSelection(Graphics graphics, Rectangle drawRect, DrawerColors gradientColors)
        {
            // A width or height of zero or less draws nothing. LinearGradientBrush throws for a rectangle
            // with zero width or height.
            if (drawRect.Width > 0 && drawRect.Height > 0)
            {
                // The brush is disposed after each fill.
                using (var brush = new LinearGradientBrush(drawRect, gradientColors.GradientColorFrom, gradientColors.GradientColorTo, gradientColors.Gradient))
                {
                    graphics.FillRectangle(brush, drawRect);
                }
            }
        }

        #endregion
    }
}
