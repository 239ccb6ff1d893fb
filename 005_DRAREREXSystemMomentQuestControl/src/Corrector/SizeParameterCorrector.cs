/*
 * Fits a size parameter's rectangle into the unit square. Height and width are each passed through
 * MathHelper.FitToInterval with bounds 0.01 and 1, and each is resized around the rectangle's own
 * center on that axis. The rectangle is then moved, without resizing, so that it lies inside 0 to
 * 1 on both axes.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.System.MomentQuest.Controllers.Parameter;
using System.Drawing;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class SizeParameterCorrector : BaseParameterCorrector, IConcreteParameterCorrector
    {
        private const float MIN_PROPERTY_VALUE = 0.01f;
        private const float MAX_PROPERTY_VALUE = 1;

        public bool IsSupported(IParameter parameter)
        {
            return parameter is BaseObjectSizeParameter;
        }

        public override void Correct(IParameter parameter)
        {
            BaseObjectSizeParameter sizeParam = parameter as BaseObjectSizeParameter;

            if (sizeParam == null)
            {
                Framework.BaseUtils.Logging.Log.Debug("[SizeParameterCorrector] Size parameter is null.");
                return;
            }

            // Height is corrected before width; each step keeps the center on its own axis, so the
            // two steps do not disturb each other.
            var tmpRectangle = correctHeight(sizeParam.Rectangle);
            tmpRectangle = correctWidth(tmpRectangle);
            sizeParam.Rectangle = correctRectanglePosition(tmpRectangle);
        }

        /// <summary>
        /// The checks read the edges of the incoming rectangle, not the updated x and y, so when
        /// both sides overflow, the later right or bottom check wins. Example: X 0.9 with width 0.3
        /// gives Right 1.2, so x becomes 0.7.
        /// </summary>
        private static RectangleF correctRectanglePosition(RectangleF rectangle)
        {
            var width = rectangle.Width;
            var height = rectangle.Height;
            var x = rectangle.X;
            var y = rectangle.Y;
            if (rectangle.Top < 0)
            {
                y = 0;
            }

            if (rectangle.Left < 0)
            {
                x = 0;
            }

            if (rectangle.Right > 1)
            {
                x = 1 - width;
            }

            if (rectangle.Bottom > 1)
            {
                y = 1 - height;
            }
            return new RectangleF(x, y, width, height);
        }

        private RectangleF correctHeight(RectangleF rectangle)
        {
            var tmpHeight = MathHelper.FitToInterval(rectangle.Height, MIN_PROPERTY_VALUE, MAX_PROPERTY_VALUE);
            return CalculationSizeHelper.GetRectangleIfHeightChanged(rectangle, tmpHeight);
        }

        private RectangleF correctWidth(RectangleF rectangle)
        {
            var tmpWidth = MathHelper.FitToInterval(rectangle.Width, MIN_PROPERTY_VALUE, MAX_PROPERTY_VALUE);
            return CalculationSizeHelper.GetRectangleIfWidthChanged(rectangle, tmpWidth);
        }
    }
}
