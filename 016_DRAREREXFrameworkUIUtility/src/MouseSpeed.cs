/*
 * Estimates pointer velocity from a short sliding window of positions stamped with a stopwatch,
 * and the movement since the previous sample. SetLocation feeds samples, Reset clears them and
 * restarts timing. FreezeLastLocation can pin the reference X or Y used by LastLocationDelta.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility
{
	public class MouseSpeed
	{
		/// <summary>
		/// If no sample arrived within this time, Speed reports zero, so a pointer that stopped is
		/// not reported as moving.
		/// </summary>
		static readonly TimeSpan IGNORE_MOVEMENT_TIME = TimeSpan.FromMilliseconds(100);
		static readonly TimeSpan MIN_DELTA_TIME = TimeSpan.FromMilliseconds(1);

		List<PointF> _locations;
		List<TimeSpan> _times;
		Stopwatch _stopwatch;

		float? _savedLastLocationX;
		float? _savedLastLocationY;

		public MouseSpeed()
		{
			Reset();
		}

		public void Reset()
		{
			_stopwatch = Stopwatch.StartNew();
			_locations = new List<PointF>();
			_times = new List<TimeSpan>();
			_savedLastLocationY = _savedLastLocationX = null;
		}

		public void SetLocation(PointF location)
		{
			_locations.Add(location);
			_times.Add(_stopwatch.Elapsed);

			// The window holds at most seven samples, dropping the oldest position and its time
			// together so indexes stay paired.
			if (_locations.Count > 7)
			{
				_locations.RemoveAt(0);
				_times.RemoveAt(0);
			}
		}

		public PointF Speed
		{
			get
			{
				if (
					_locations.Count > 1 &&
					_stopwatch.Elapsed - _times.Last() < IGNORE_MOVEMENT_TIME)
				{
					// Speed spans the window's first and last samples. For example, (10,10) at 0
					// ms and (40,10) at 60 ms give 30 / 0.06 s = 500 units per second on X.
					var time = _times.Last() - _times.First();

					if (time > MIN_DELTA_TIME)
					{
						var delta = _locations.Last() - new SizeF(_locations.First());
						var timespent = (float) time.TotalSeconds;
						return new PointF(delta.X / timespent, delta.Y / timespent);
					}
				}

				return PointF.Empty;
			}
		}

		public PointF LastLocationDelta
		{
			get 
			{
				// The reference point reads the second-to-last sample, so at least two samples are
				// needed.
				if (_locations.Count <= 1) return Point.Empty;
				return _locations.Last() - lastLocation; 
			}
		}

		public void FreezeLastLocation(bool x, bool y)
		{
			// The stored value changes only when the frozen state of an axis changes. Repeated
			// freezes keep the first captured coordinate, and unfreezing clears it.
			if (x != _savedLastLocationX.HasValue)
				_savedLastLocationX = x ? (float?)_locations.Last().X : null;
			if (y != _savedLastLocationY.HasValue)
				_savedLastLocationY = y ? (float?)_locations.Last().Y : null;
		}

		private SizeF lastLocation
		{
			// A frozen axis measures from its pinned coordinate; an unfrozen one measures from the
			// previous sample.
			get { return new SizeF(_savedLastLocationX ?? _locations[_locations.Count - 2].X, _savedLastLocationY ?? _locations[_locations.Count - 2].Y); }
		}

	}
}
