/*
 * A mutable value type holding four frame-rate figures. It computes nothing and does not enforce
 * lowest ≤ average ≤ highest.
 */
namespace DRAREREX.Framework.UI.Utility
{
	public struct FrameRateStatistics
	{
		private float _currentFps;
		private float _averageFps;
		private float _lowestFps;
		private float _highestFps;

		public float CurrentFps
		{
			get { return _currentFps; }
			set { _currentFps = value; }
		}

		public float AverageFps
		{
			get { return _averageFps; }
			set { _averageFps = value; }
		}

		public float LowestFps
		{
			get { return _lowestFps; }
			set { _lowestFps = value; }
		}

		public float HighestFps
		{
			get { return _highestFps; }
			set { _highestFps = value; }
		}

		/// <summary>
		/// Being a struct, setting a property on a copy, such as one returned by another property,
		/// leaves the original unchanged.
		/// </summary>
		public FrameRateStatistics(float currentFps, float averageFps, float lowestFps, float highestFps)
		{
			_currentFps = currentFps;
			_averageFps = averageFps;
			_lowestFps = lowestFps;
			_highestFps = highestFps;
		}
	}
}
