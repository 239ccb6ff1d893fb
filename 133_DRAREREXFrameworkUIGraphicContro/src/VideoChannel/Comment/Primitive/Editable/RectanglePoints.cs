/*
 * Rebuilds the interpolated rectangle path between time keyframes. Each neighbouring pair is
 * joined by rectangles whose centers move along the line between the two centers, while width and
 * height change linearly. These rectangles are spaced at least MIN_TIME_DELTA_IN_MSEC apart. Each
 * call replaces the whole mask path.
 */
using System;
using System.Drawing;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
    public class RectanglePoints : PrimitivePoints<Rectangle>
    {
        protected override void BuildMaskPath()
        {
            _maskPath.Clear();

            if (_absoluteCollection.Count < 1)
                return;
			
			DateTime keyTime = _absoluteCollection.Keys.First();
			
			_maskPath.Add(keyTime, _absoluteCollection[keyTime]);

            if (_absoluteCollection.Count == 1)
                return;

			foreach(DateTime nextTime in _absoluteCollection.Keys.Skip(1))
            {
				Rectangle firstRectange = _absoluteCollection[keyTime];
				Rectangle secondRectange = _absoluteCollection[nextTime];
				// Centers use integer halves: a rectangle at (0,0) sized 101 by 50 has its center
				// at (50,25).
				Point firstCenter = new Point(firstRectange.Left + firstRectange.Width / 2, firstRectange.Top + firstRectange.Height / 2);
                Point secondCenter = new Point(secondRectange.Left + secondRectange.Width / 2, secondRectange.Top + secondRectange.Height / 2);
				
                long distance = (long)Math.Sqrt(Math.Pow(secondCenter.X - firstCenter.X, 2) + Math.Pow(secondCenter.Y - firstCenter.Y, 2));
                // Absolute deltas keep the angle between 0 and 90 degrees, so both sines are
                // non-negative and the signs of the center deltas set the direction. Identical
                // centers give 0/0 here, but they take the zero-step branch.
                double angleInGraduses = Math.Atan((double)(Math.Abs(secondCenter.Y - firstCenter.Y)) / (double)(Math.Abs(secondCenter.X - firstCenter.X))) * 180.0 / Math.PI;
                double angHeight = 90.0 - angleInGraduses;

				long steps = distance;

                if (steps == 0)
                {
                    _maskPath.Add(nextTime, _absoluteCollection[nextTime]);
                    keyTime = nextTime;
                }
                else
                {
                    long deltaTimeTicks = (nextTime - keyTime).Ticks / steps;
                    TimeSpan deltaTime = new TimeSpan(deltaTimeTicks);

                    // Halves steps until they are at least MIN_TIME_DELTA_IN_MSEC apart; integer
                    // halving of 100 gives 50, 25, 12, 6, 3, 1.
                    while (deltaTime.TotalMilliseconds < MIN_TIME_DELTA_IN_MSEC && steps > 1)
                    {
                        steps /= 2;
                        deltaTimeTicks = (nextTime - keyTime).Ticks / steps;
                        deltaTime = new TimeSpan(deltaTimeTicks);
                    }

                    if (steps == 1)
                    {
                        _maskPath.Add(nextTime, _absoluteCollection[nextTime]);
                        keyTime = nextTime;
                    }
                    else
                    {
                        double deltaWidth = (secondRectange.Width - firstRectange.Width) / (double)steps;
                        double deltaHeight = (secondRectange.Height - firstRectange.Height) / (double)steps;
                        double substeep = distance / (double)steps;

                        for (int i = 1; i < steps; i++)
                        {
                            double deltaY = i * substeep * Math.Sin(angleInGraduses / 180.0 * Math.PI) * Math.Sign((double)(secondCenter.Y - firstCenter.Y));
                            double deltaX = i * substeep * Math.Sin(angHeight / 180.0 * Math.PI) * Math.Sign((double)(secondCenter.X - firstCenter.X));

                            double width = firstRectange.Width + deltaWidth * i;
                            double height = firstRectange.Height + deltaHeight * i;

                            // Each rectangle is placed so that its center matches the interpolated
                            // center. Midway from a 100-wide rectangle centered at (50,25) to a
                            // 200-wide one, the width is 150, which puts the left edge 75 px left
                            // of the shifted center.
                            Rectangle rect = new Rectangle(
                                (int)(firstCenter.X + deltaX - width / 2.0),
                                (int)(firstCenter.Y + deltaY - height / 2.0),
                                (int)width, (int)height);
                            _maskPath.Add(keyTime.AddTicks(i * deltaTime.Ticks), rect);
                        }
                        // The target keyframe is added at its exact time after the intermediate
                        // rectangles.
                        _maskPath.Add(nextTime, secondRectange);
                        keyTime = nextTime;
                    }
                }
			}

		}
    }
}
