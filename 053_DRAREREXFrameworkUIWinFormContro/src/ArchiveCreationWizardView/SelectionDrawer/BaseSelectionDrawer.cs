/*
 * Abstract base for drawers that fill one or more gradient bands inside a control's area. The
 * bounds are fixed at construction, while the orientation flag can be changed later and is read
 * again on every draw. Each subclass works out its own rectangles from the bounds' Width and
 * Height and passes them to the protected helper, which builds a linear gradient brush from the
 * given colors and fills each rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer
{
    public abstract class BaseSelectionDrawer
    {
        #region members

        /// <summary>
        /// Subclasses read only Width and Height and place their rectangles relative to the origin,
        /// so X and Y do not move the drawing.
        /// </summary>
        protected readonly Rectangle ControlBounds;

        #region CTOR

        public BaseSelectionDrawer(Rectangle controlBounds)
        {
            // Equality with Rectangle.Empty needs all four fields to be zero, so a zero-sized
            // rectangle at a non-zero location gets past this check.
            if (controlBounds == Rectangle.Empty)
            {
                Guard.ThrowException<ArgumentException>("[BaseSelectionDrawer]: conntrol bounds ie empty.");
            }

            ControlBounds = controlBounds;

            IsVerticalOrientation = false;
        }

        #endregion

        #endregion

        #region abstract members

        public abstract void DrawSelection(Graphics graphics, DrawerColors gradientColors);

        #endregion

        #region properties

        public bool IsVerticalOrientation { get; set; }

        #endregion

        #region methods

        protected void DrawSelection(Graphics graphics, Rectangle drawRect, DrawerColors gradientColors)
        {
            // A zero or negative width or height is skipped, because a gradient brush cannot be built from
            // such a rectangle.
            if (drawRect.Width > 0 && drawRect.Height > 0)
            {
                // The brush is disposed right after the fill, so no GDI+ brush outlives a single
                // band.
                using (var brush = new LinearGradientBrush(drawRect,
                                                           gradientColors.GradientColorFrom,
                                                           gradientColors.GradientColorTo,
                                                           gradientColors.Gradient))
                {
                    graphics.FillRectangle(brush, drawRect);
                }
            }
        }

        #endregion
    }
}
