/*
 * Keeps archive timeline ranges and cursor positions from reaching earlier than the configured
 * archive depth, which is a number of days before now. The constructor reads the depth from the
 * main root's configuration manager. setArchiveDepth subscribes to the shared frame timer only
 * while a depth is available. On each tick, timer_Elapsed raises CorrectionRangeRequest at most
 * once per minute. A journal settings change or a main root change re-reads the depth and raises
 * the request at once.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
	/// <summary>
	/// Corrects archive timeline range with archive depth type.
	/// </summary>
	public class TimelineRangeCorrector : ITimelineRangeCorrector
	{
		#region Const/readonly

		private const int CORRECTION_PERIOD_IN_SECONDS = 60;

		/// <summary>
		/// TimeSpan.MinValue marks "no depth configured", and every method checks for it before
		/// using the depth.
		/// </summary>
		private readonly TimeSpan DEFAULT_DEPTH = TimeSpan.MinValue;

        private readonly IRootCollection _rootCollection;

		#endregion

		#region Fields

		private IConfigurationManager _manager;

		private TimeSpan _depth;

		/// <summary>
		/// Starting at MinValue makes the first tick after subscribing raise a request at once.
		/// </summary>
		private DateTime _lastCorrectionTime = DateTime.MinValue;
		private readonly Framework.UI.Contracts.IFrameTimer _timer;
		#endregion

		#region Constructor
		
        /// <summary>Конструктор</summary>
		public TimelineRangeCorrector(IRootCollection rootCollection)
		{
			_rootCollection = rootCollection;
			_manager = _rootCollection.MainRoot.ConfigurationManager.ArgumentNotNull("manager");
			_manager.ConfigurationChanged += manager_ConfigurationChanged;
		    _rootCollection.MainRootChanged += rootCollection_MainRootChanged;
            _timer = ServiceLocator.GetInstance<Framework.UI.Contracts.IFrameTimer>();

			// This must be set before setArchiveDepth, which subscribes to the timer only when
			// moving from this marker to a real depth.
			_depth = DEFAULT_DEPTH;
			setArchiveDepth();
		}

        #endregion

		#region Event Handlers


        /// <summary>Событие запрошено корректирование диапазона</summary>
		public event EventHandler CorrectionRangeRequest;

        #endregion

		#region Methods

        /// <summary>Dispose archive corrector</summary>
		public void Dispose()
		{
			// The timer handler is attached only while a real depth is held, so it is detached
			// only then.
			if (_depth != DEFAULT_DEPTH)
			{
				unsubscribeFromTimer();
			}
		    _rootCollection.MainRootChanged -= rootCollection_MainRootChanged;

			_manager.ConfigurationChanged -= manager_ConfigurationChanged;
		}

		/// <summary>
		/// Returns datetime of left limit of archive.
		/// </summary>
		/// <returns></returns>
		public DateTime MinDate()
		{
			if (_depth != DEFAULT_DEPTH)
			{
				return DateTime.Now - _depth;
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Corrects time range of archive.
		/// </summary>
		public TimeRange CorrectRange(TimeRange range)
		{
			if (_depth == DEFAULT_DEPTH)
			{
				return range;
			}
			// Example: with a depth of 7 days and now on day 10, the border is day 3. A range from
			// day 1 to day 5 becomes day 3 to day 5. A range from day 1 to day 2 becomes day 3 to
			// day 3, because End is raised to the border.
			DateTime archiveBorder = DateTime.Now - _depth;
			if (range.Begin >= archiveBorder)
			{
				return range;
			}

			return new TimeRange(archiveBorder, MathHelper.Max(range.End, archiveBorder));
		}
        /// <summary>Корректирование положения курсора</summary>
        public DateTime CorrectPosition(DateTime cursorTime)
        {
            if (_depth == DEFAULT_DEPTH)
            {
                return cursorTime;
            }
            DateTime archiveBorder = MinDate();
            // A cursor on or before the border moves one second past it, so it stays strictly
            // inside the archive.
            return cursorTime <= archiveBorder ? archiveBorder.AddSeconds(1) : cursorTime;
        }

		#endregion

        #region Private members

        private void unsubscribeFromTimer()
		{
			_timer.Elapsed -= timer_Elapsed;
		}

		private void subscribeToTimer()
		{
			_timer.Elapsed += timer_Elapsed;
		}

        #endregion

        #region Event Handling

        

        private void timer_Elapsed(object sender, EventArgs e)
		{
			DateTime now = DateTime.Now;
			// Ticks can come often, and this limits requests to one per
			// CORRECTION_PERIOD_IN_SECONDS.
			if ((now - _lastCorrectionTime).TotalSeconds >= CORRECTION_PERIOD_IN_SECONDS)
			{
				onCorrectionRangeRequest();
				_lastCorrectionTime = now;
			}
		}

		private void manager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
		{
			if (e.Data == ConfigurationSettingsGroup.JournalSettings)
			{
				onConfigurationChanged();
			}
		}

		private void setArchiveDepth()
		{
			if (_manager.JournalSettings.IsArchiveDepthAvailable)
			{
				// Subscribing only on the change from no depth keeps a change between two real
				// depths from adding a second handler.
				if (_depth == DEFAULT_DEPTH)
				{
					subscribeToTimer();
				}
				_depth = TimeSpan.FromDays(_manager.JournalSettings.ArchiveDepth);
			}
			else
			{
				if (_depth != DEFAULT_DEPTH)
				{
					_depth = DEFAULT_DEPTH;
					unsubscribeFromTimer();
				}
			}
		}

		private void onCorrectionRangeRequest()
		{
			CallHelper.Call(CorrectionRangeRequest, this);
		}

		private void onConfigurationChanged()
		{
			setArchiveDepth();
			onCorrectionRangeRequest();
		}

	    private void rootCollection_MainRootChanged(object sender, EventArgs e)
	    {
            // The handler moves from the old manager to the new root's manager before the depth is
            // re-read.
            _manager.ConfigurationChanged -= manager_ConfigurationChanged;
		    _manager = _rootCollection.MainRoot.ConfigurationManager;
            _manager.ConfigurationChanged += manager_ConfigurationChanged;
            onConfigurationChanged();
        }
        #endregion
    }
}
