using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	/// <summary>
	/// Contains parameters for the MomentQuest archive search operation.
	/// </summary>
	public class FragmentSearchHistoryMomentQuestStep : FragmentSearchHistoryBaseStep
	{
		/// <summary>
		/// Gets or sets the query.
		/// </summary>
		/// <value>The query.</value>
		public IQuery Query { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FragmentSearchHistoryMomentQuestStep"/> class.
		/// </summary>
		/// <param name="query">The query.</param>
		public FragmentSearchHistoryMomentQuestStep(IQuery query)
			: base(SearchFragmentSwitcherType.MomentQuest, true, false)
		{
			// The query is cloned here as well, so callers may keep editing their own instance.
			Query = query.Clone();
		}
	}

	/// <summary>
	/// Contains parameters for the alert archive search operation.
	/// </summary>
	public class FragmentSearchHistoryAlertStep : FragmentSearchHistoryBaseStep
	{
		/// <summary>
		/// Gets or sets the alert flags.
		/// </summary>
		/// <value>The alert flags.</value>
		public EventFilter EventFilter { get; set; }

		/// <summary>
		/// Gets or sets the trigger.
		/// </summary>
		/// <value>The trigger.</value>
		public string InitiatorName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the fragment begins when <value>EventType.VideoRecord</value> event occurs.
		/// </summary>
		/// <value>
		/// <c>true</c> if the fragment begins when <value>EventType.VideoRecord</value> event occurs; otherwise, <c>false</c>.
		/// </value>
		public bool StartRecord { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the events with <value>EventType.SensorOff</value> and <value>EventType.SensorOn</value> are taken into account while fragmen searching.
		/// </summary>
		/// <value>
		/// <c>true</c> if the events with <value>EventType.SensorOff</value> and <value>EventType.SensorOn</value> are taken into account while fragmen searching; otherwise, <c>false</c>.
		/// </value>
		public bool DetectorEvents { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FragmentSearchHistoryAlertStep"/> class.
		/// </summary>
		/// <param name="eventFilter">The event filter.</param>
		/// <param name="initiatorName">The initiator name.</param>
		/// <param name="startRecord">If set to <c>true</c> resulting fragments start with <value>EventType.VideoRecord</value> event.</param>
		/// <param name="detectorEvents">If set to <value>EventType.SensorOff</value> and
		/// <value>EventType.SensorOn</value> events should be taken into account while fragmen searching.</param>
		public FragmentSearchHistoryAlertStep(EventFilter eventFilter, string initiatorName, bool startRecord, bool detectorEvents)
			: base(SearchFragmentSwitcherType.Alerts, true, false)
		{
			// Values are stored as given; the initiator name may be empty when no engine, detector
			// or ray was chosen.
			EventFilter = eventFilter;
			InitiatorName = initiatorName;
			StartRecord = startRecord;
			DetectorEvents = detectorEvents;
		}
	}
}
