/*
 * Keeps one frame rate counter per viewport id. Counting happens only between a start and a stop
 * for that id; increments for other ids are dropped and their fps reads as 0.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class ViewportFrameRateCounter
    {
        private readonly IDictionary<int, FrameRateCounter> _frameRateCounters = new Dictionary<int, FrameRateCounter>();

        public void IncrementFrameCount(int ngpViewportId)
        {
            if (_frameRateCounters.TryGetValue(ngpViewportId, out var frameRateCounter))
            {
                frameRateCounter.Increment();
            }
        }

        public float GetCurrentFps(int ngpViewportId)
        {
            return _frameRateCounters.TryGetValue(ngpViewportId, out var frameRateCounter) ? frameRateCounter.GetCurrentFps() : default;
        }

        public void StartFrameRateCountingFor(int ngpViewportId)
        {
            // Starting again replaces any running counter with a new one, so counting begins
            // afresh.
            StopFrameRateCountingFor(ngpViewportId);
            _frameRateCounters[ngpViewportId] = new FrameRateCounter();
        }

        public void StopFrameRateCountingFor(int ngpViewportId)
        {
            _frameRateCounters.Remove(ngpViewportId);
        }

        public void Reset()
        {
            _frameRateCounters.Clear();
        }
    }
}
