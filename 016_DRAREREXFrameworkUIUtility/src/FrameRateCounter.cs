using System.Diagnostics;

namespace DRAREREX.Framework.UI.Utility
{
	/// <summary>
	/// Counts frames and reports the frame rate over the time since the previous reading (or since
	/// it was created); each reading starts a new measuring window.
	/// </summary>
	public class FrameRateCounter
	{
		private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
		private int _frameCount;

		public void Increment()
		{
			_frameCount++;
		}

		public float GetCurrentFps()
		{
			double seconds = _stopwatch.Elapsed.TotalSeconds;
			float fps = seconds > 0 ? (float)(_frameCount / seconds) : 0f;
			_frameCount = 0;
			_stopwatch.Restart();
			return fps;
		}
	}
}
