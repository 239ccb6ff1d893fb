/*
 * Turns numbered frame signals into one call per Interval. SetupInterval converts the frame period
 * into a count of signals per interval. Go then fires Action when the counter is a multiple of
 * that count, passing the number of whole intervals.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using global::System;
    using DRAREREX.Framework.Utility;

    public class IntervalSignalRepeater
    {
        private int _intervalSignal;

        public IntervalSignalRepeater(Action<int> action)
        {
            this.Action = action;
            this.Interval = TimeSpan.FromMilliseconds(1000);
        }

        public void Go(int signalCounter)
        {
            // Nothing fires until SetupInterval has computed a positive count.
            if (_intervalSignal == 0)
            {
                return;
            }

            if (signalCounter % _intervalSignal == 0)
            {
                this.Action(signalCounter / _intervalSignal);
            }
        }

        public Action<int> Action { get; }

        public void SetupInterval(int frameIntervalMilliseconds)
        {
            int intervalInMs = (int) this.Interval.TotalMilliseconds;

            if (frameIntervalMilliseconds <= 0 || intervalInMs <= 0)
            {
                _intervalSignal = 0;
                return;
            }

            // Example: a 1000 ms Interval with 40 ms frames gives 25, so Go(50) calls Action(2).
            // Frames longer than the interval give 1, and 300 ms frames give 3 by integer
            // division.
            _intervalSignal = intervalInMs / Math.Min(intervalInMs, frameIntervalMilliseconds);
        }

        public TimeSpan Interval { get; set; }
    }
}
