using System;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Выполняет действие с заданным интервалом, отсчитывая его по счётчику кадров.
	/// Выполнение действия может быть выключено при помощи период = 0.
	/// </summary>
	internal class IntervalSignalRepeater
	{
		private int _intervalSignal;

		public IntervalSignalRepeater(global::System.Action<int> action)
		{
			Action = action;
			// The interval only takes effect through SetupInterval, which must be called again
			// after Interval changes.
			Interval = TimeSpan.FromMilliseconds(1000);
		}

		public void Go(int signalCounter)
		{
			// Если период не установлен - нет периодического выполнения действия, просто ничего неделаем.
			if (_intervalSignal == 0) return;
			// Fires on counter multiples of the interval and passes the ordinal of the tick, e.g.
			// counter 75 with interval 25 passes 3.
			if (signalCounter % _intervalSignal == 0)
			{
				Action(signalCounter / _intervalSignal);
			}
		}

		public global::System.Action<int> Action { get; }

		public void SetupInterval(int frameIntervalMilliseconds)
		{
			var period = (int)Interval.TotalMilliseconds;
			if (frameIntervalMilliseconds <= 0 || period <= 0)
			{
				// Период = 0 выключает периодическое выполнение действия.
				_intervalSignal = 0;
			}
			else
			{
				// The divisor is capped at the period, so a frame interval longer than the period
				// still yields 1 and fires every frame; e.g. period 1000 and frame 40 give 25.
				_intervalSignal = period / Math.Min(period, frameIntervalMilliseconds);
			}
		}
		
		public TimeSpan Interval { get; set; }
	}
}
