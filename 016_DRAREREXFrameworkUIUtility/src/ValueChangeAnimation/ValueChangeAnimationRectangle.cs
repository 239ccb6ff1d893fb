/*
 * Animates a Rectangle from BeginValue to FinishValue by linearly interpolating X, Y, Width and
 * Height by progress, each rounded to an integer.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public class ValueChangeAnimationRectangle : ValueChangeAnimation<Rectangle>
    {
        public ValueChangeAnimationRectangle()
        {
        }

        public ValueChangeAnimationRectangle(Rectangle startValue, Rectangle endValue, float durationInMilliseconds, int animationInterval, bool startNow = false)
        {
            Initialize(startValue, endValue, durationInMilliseconds, startNow, animationInterval);
        }

        public override bool IsFinished
        {
            // The animation also counts as finished once the current rectangle equals the target,
            // for example when start and end are the same.
            get { return base.IsFinished || MathHelper.RectangleEqual(CurrentValue, FinishValue); }
        }

        protected override bool ApplyNextStep(float progress)
        {
            var prevValue = CurrentValue;

            // Example: X going from 10 to 20 at progress 0.25 gives a delta of 2.5, and
            // Math.Round(12.5) rounds to even, giving 12.
            var delta = (FinishValue.X - BeginValue.X)*progress;
            var x = (int)Math.Round(BeginValue.X + delta);
            delta = (FinishValue.Y - BeginValue.Y) * progress;
            var y = (int)Math.Round(BeginValue.Y + delta);
            delta = (FinishValue.Width - BeginValue.Width) * progress;
            var width = (int)Math.Round(BeginValue.Width + delta);
            delta = (FinishValue.Height - BeginValue.Height) * progress;
            var height = (int)Math.Round(BeginValue.Height + delta);

            CurrentValue = new Rectangle(x, y, width, height);

            // Reports whether this step produced a different rectangle, which is false when
            // rounding leaves it unchanged.
            return !MathHelper.RectangleEqual(CurrentValue, prevValue);
        }

    }
}
