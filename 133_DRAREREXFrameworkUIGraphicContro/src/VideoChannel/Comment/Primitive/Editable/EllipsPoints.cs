/*
 * Rebuilds the interpolated ellipse path between time keyframes. Each pair of consecutive
 * keyframes is joined by ellipses spaced along the line between their centers, with the radii
 * changing linearly. These ellipses are at least MIN_TIME_DELTA_IN_MSEC apart in time. Each call
 * replaces the whole mask path.
 */
using System;
using System.Drawing;
using System.Linq;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
    public class EllipsPoints : PrimitivePoints<Ellipse>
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
			
			// keyTime always holds the previous keyframe, so every pass interpolates between a
			// neighbouring pair.
			foreach(DateTime nextTime in _absoluteCollection.Keys.Skip(1))
            {
				Ellipse firstEllips = _absoluteCollection[keyTime];
				Ellipse secondEllips = _absoluteCollection[nextTime];
                long distance = (long)Math.Sqrt(Math.Pow(secondEllips.Center.X - firstEllips.Center.X, 2) + Math.Pow(secondEllips.Center.Y - firstEllips.Center.Y, 2));

                double angleInGraduses = Math.Atan(((double)(secondEllips.Center.Y - firstEllips.Center.Y)) / (double)((secondEllips.Center.X - firstEllips.Center.X)))*180.0 / Math.PI;
                double angHeight = 90.0 - angleInGraduses;

				long steps = distance;
				
				// Centers less than one pixel apart give zero steps, so the target is added
				// directly and the 0/0 angle from identical centers is never used.
				if (steps == 0)
				{
					_maskPath.Add(nextTime, _absoluteCollection[nextTime]);
					keyTime = nextTime;
				}
				else
				{
                    long deltaTimeTicks = (nextTime - keyTime).Ticks / steps;
                    TimeSpan deltaTime = new TimeSpan(deltaTimeTicks);

                    // Halves the step count until steps are at least 40 ms apart: keyframes 1 s
                    // and 100 px apart start at 100 steps of 10 ms, then 50 steps of 20 ms, then
                    // 25 steps of 40 ms.
                    while (deltaTime.TotalMilliseconds < MIN_TIME_DELTA_IN_MSEC && steps > 1)
                    {
                        steps /= 2;
                        deltaTimeTicks = (nextTime - keyTime).Ticks / steps;
                        deltaTime = new TimeSpan(deltaTimeTicks);
                    }

					// A single step adds only the target.
					if(steps == 1)
                    {
                        _maskPath.Add(nextTime, _absoluteCollection[nextTime]);
                        keyTime = nextTime;
                    }
					else
                    {
						double deltaXRadius = (secondEllips.XRadius - firstEllips.XRadius) / (double)steps;
						double deltaYRadius = (secondEllips.YRadius - firstEllips.YRadius) / (double)steps;
                        double substeep = distance / (double)steps;

                        for (int i = 1; i < steps; i++)
                        {
                            // The signed arctangent keeps the cosine of angHeight positive, so the
                            // direction comes from the signs of the center deltas. A vertical move
                            // gives an infinite ratio, an angle of ±90 degrees and no horizontal
                            // shift.
                            double deltaY = i * substeep * Math.Abs(Math.Sin(angleInGraduses / 180.0 * Math.PI)) * Math.Sign((double)(secondEllips.Center.Y - firstEllips.Center.Y));
                            double deltaX = i * substeep * Math.Sin(angHeight / 180.0 * Math.PI) * Math.Sign((double)(secondEllips.Center.X - firstEllips.Center.X));

                            Ellipse ellips = new Ellipse(new Point((int)(firstEllips.Center.X + deltaX), (int)(firstEllips.Center.Y + deltaY)),
                                                        (int)(firstEllips.XRadius + deltaXRadius * i), (int)(firstEllips.YRadius + deltaYRadius * i));
                            _maskPath.Add(keyTime.AddTicks(i * deltaTime.Ticks), ellips);
                        }
                        // The target is added at its exact time, because the truncated step ticks
                        // may fall short of it.
                        _maskPath.Add(nextTime, secondEllips);
                        keyTime = nextTime;
				    }
				}
			}
        }
    }
}
