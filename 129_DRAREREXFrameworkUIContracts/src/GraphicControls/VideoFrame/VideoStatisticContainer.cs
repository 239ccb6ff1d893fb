using System;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
	/// <summary>
	/// Video rendering statistic container
	/// This class needs for start and stop gathering video rendering statistics when somebody listen this event
	/// </summary>
	public class VideoStatisticContainer: IDisposable
	{
        public Guid Id { get; } = Guid.NewGuid();
		/// <summary>
		/// First listener started listening this event
		/// </summary>
		public EventHandler StartCollectingStatistics;
		/// <summary>
		/// Last listener stop listening this event
		/// </summary>
		public EventHandler StopCollectingStatistics;

		private VideoRenderingStatistics _value = VideoRenderingStatistics.Empty;

		/// <summary>
		/// Value of current statistic
		/// </summary>
		public VideoRenderingStatistics Value
		{
			get
			{
				return _value;
			}

			set
			{
				// Goes through VideoRenderingStatistics.Equals, so FPS changes within its
				// precision raise no ValueChanged.
				if (Equals(_value, value))
					return;

				_value = value;
				OnValueChanged();
			}
		}

		private event EventHandler _valueChanged;
		/// <summary>
		/// Listene this event for start getting video rendering statistics 
		/// </summary>
		public event EventHandler ValueChanged
		{
			add
			{
				// A value set from a StartCollectingStatistics handler raises no ValueChanged,
				// because the first listener is attached only afterwards.
				if (_valueChanged == null)
					startCollectingStatistics();
				_valueChanged += value;
			}
			remove
			{
				_valueChanged -= value;
				// When no listeners are left, removing a handler that was never added also lands
				// here and fires StopCollectingStatistics again.
				if(_valueChanged == null)
					stopCollectingStatistics();
			}
		}

		/// <summary>
		/// Is container gathering statistics now? 
		/// </summary>
		public bool IsCollectingStatistics
		{
			get { return _valueChanged != null; }
		}

		protected virtual void OnValueChanged()
		{
			CallHelper.Call(this, _valueChanged);
		}

		private void startCollectingStatistics()
		{
			CallHelper.Call(this, StartCollectingStatistics);
		}

		private void stopCollectingStatistics()
		{
			CallHelper.Call(this, StopCollectingStatistics);
		}

		public void Dispose()
		{
			// Fires StopCollectingStatistics even with no listeners, and leaves subscribed
			// handlers attached.
			stopCollectingStatistics();
		}
	}
}
