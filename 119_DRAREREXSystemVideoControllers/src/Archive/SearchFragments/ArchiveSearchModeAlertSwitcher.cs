using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using global::System.Linq;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	/// <summary>
	/// Controller for alert archive search mode switcher.
	/// </summary>
	public class ArchiveSearchModeAlertSwitcher : ArchiveSearchModeBaseSwitcher
	{
		/// <summary>
		/// Skin ID of the search fragment event filter view.
		/// </summary>
		public static string SEARCH_FRAGMENT_EVENT_FILTER_VIEW_SKIN_ID = "{D2035903-324C-4504-8B6B-76006A639513}";

		/// <summary>
		/// Unlike the MomentQuest switcher, this one builds a new filter view and initiator
		/// controller on each AddChannel.
		/// </summary>
		private readonly IGraphicControlsFactory _controlsLibrary;
		private ISearchFragmentEventFilterView _view;
		private EventInitiatorFilterController _eventInitiatorController;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveSearchModeAlertSwitcher"/> class.
		/// </summary>
		/// <param name="controlsLibrary">The controls library.</param>
		public ArchiveSearchModeAlertSwitcher(IGraphicControlsFactory controlsLibrary)
			: base(controlsLibrary)
		{
			_controlsLibrary = controlsLibrary;
		}

		/// <summary>
		/// Gets the type of the switcher.
		/// </summary>
		/// <value>The type of the switcher.</value>
		public override SearchFragmentSwitcherType SwitcherType
		{
			get { return SearchFragmentSwitcherType.Alerts; }
		}

		/// <summary>
		/// Gets the alert fragment search parameters.
		/// </summary>
		/// <returns>The alert fragment search parameters.</returns>
		public override FragmentSearchHistoryBaseStep GetCurrentFullFragmentSearchConfiguration()
		{
			if (_view == null || _eventInitiatorController == null)
			{
				return null;
			}
			// The older flat filter is the current filter's one initiator.
			SearchFragmentEventFilter.Initiator filter = getDataFilter().Initiators[0];
			// Alert flags and initiator flags are combined into one EventFilter value, in the same
			// way saveFilter stores them.
			return new FragmentSearchHistoryAlertStep(filter.AlertFlagType | filter.Initiators, getInitiatorName(), filter.StartRecord, filter.DetectorEvents);
		}

		/// <summary>
		/// Sets the alert fragment search parameters.
		/// </summary>
		/// <param name="configuration">The alert fragment search parameters.</param>
		public override void SetCurrentFullFragmentSearchConfiguration(FragmentSearchHistoryBaseStep configuration)
		{
			if (_view == null || _eventInitiatorController == null)
			{
				return;
			}

			FragmentSearchHistoryAlertStep step = configuration as FragmentSearchHistoryAlertStep;
			if (step != null)
			{
				// The settings object is rebuilt from the stored filter, then overlaid with the
				// step's flags before the view is refreshed.
				IFragmentsSearchSettings config = FragmentsSearchSettings.CreateAlertConfiguration(step.EventFilter);
				// The initiator selection is restored before the check boxes, using the stored
				// initiator name.
				_eventInitiatorController.SetSelection(config.EventFilter, step.InitiatorName);
				config.StartRecord = step.StartRecord;
				config.DetectorEvents = step.DetectorEvents;
				config.UseZoomOnAlertObject = step.UseZoomOnAlertObject;
				restoreFilter(config);
			}
		}

		/// <summary>
		/// Adds the channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		public override SearchContentInfo AddChannel(IVideoChannel channel)
		{
			// The previous initiator controller is disposed before a new view and controller
			// replace it.
			disposeEventInitiatorController();
			StoreCameraName(channel);

			// Throws when the camera has no fragment search settings.
			IFragmentsSearchSettings config = Guard.ArgumentNotNull(CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain), "get config for camera");

			_view = _controlsLibrary.CreateSearchFragmentEventFilterView(SEARCH_FRAGMENT_EVENT_FILTER_VIEW_SKIN_ID);
			ViewContainer.Content = _view;
			_eventInitiatorController = new EventInitiatorFilterController(_view.EventInitiatorSelector,
				channel.Camera.Camera, config.EventFilter, config.InitiatorName);
			restoreFilter(config);
			return new SearchContentInfo(ViewContainer, StringResources.ArchiveFragmentsSearch_AlertMode,
				StringResources.ArchiveFragmentsSearch_AlertModeTooltip,
				config.FragmentSwitcherType == SearchFragmentSwitcherType.Alerts);
		}

		/// <summary>
		/// Deactivates the switcher.
		/// </summary>
		public override void Deactivate()
		{
			// The disposed controller reference is kept, so later calls still see a non-null
			// controller.
			disposeEventInitiatorController();
			base.Deactivate();
		}

		/// <summary>
		/// Perform a request for the fragments search.
		/// </summary>
		/// <param name="forwarder">The object implementing <see cref="ISearchRequestForwarder" /> interface.</param>
		public override void ForwardSearchRequest(ISearchRequestForwarder forwarder)
		{
			if (_view == null || _eventInitiatorController == null)
			{
				return;
			}
			SearchFragmentEventFilter filter = getDataFilter();
			// Filter choices are persisted for the camera before the request is sent.
			saveFilter(filter.Initiators[0]);
			forwarder.ForwarAlertRequest(filter);
		}

		/// <summary>
		/// Return true, if zoom on object is available.
		/// </summary>
		/// <returns>True, if zoom on object is available.</returns>
		public override bool IsZoomOnObjectAvailable()
		{
			return true;
		}

		private void disposeEventInitiatorController()
		{
			if (_eventInitiatorController != null)
			{
				_eventInitiatorController.Dispose();
			}
		}

		private void restoreFilter(IFragmentsSearchSettings config)
		{
			// When the camera's last mode was not alert search, every alert type is checked.
			EventFilter eventFilter = config.FragmentSwitcherType == SearchFragmentSwitcherType.Alerts ? config.EventFilter : EventFilter.All;
			_view.AlertTypeSelector.InitCheckBoxes(eventFilter);
			_view.OtherEventsFilter.IsDetectorEventsApplicable = config.DetectorEvents;
			_view.OtherEventsFilter.IsStartFragmentApplicable = config.StartRecord;
		}

		private void saveFilter(SearchFragmentEventFilter.Initiator filter)
		{
			if (_view != null && _eventInitiatorController != null)
			{
				IFragmentsSearchSettings config = CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain);
				// Alert type and initiator flags share one EventFilter field.
				config.EventFilter = filter.AlertFlagType | filter.Initiators;
				config.InitiatorName = getInitiatorName();
				config.DetectorEvents = filter.DetectorEvents;
				config.StartRecord = filter.StartRecord;
				config.FragmentSwitcherType = SearchFragmentSwitcherType.Alerts;
				CameraConfiguration.SetFragmentsSearchSettings(Camera, Domain, config);
				SaveConfig();
			}
		}

		private string getInitiatorName()
		{
			// Engine, detector and ray are checked in that order; the first one set names the
			// initiator, otherwise the name is empty (the initiator controller holds the filter's selection).
			if (_eventInitiatorController.DetectorEngine != null)
			{
				return _eventInitiatorController.DetectorEngine.Name;
			}
			if (_eventInitiatorController.Detector != null)
			{
				return _eventInitiatorController.Detector.First.Name;
			}
			if (_eventInitiatorController.Ray != null)
			{
				return _eventInitiatorController.Ray.Name;
			}
			return string.Empty;
		}

		private SearchFragmentEventFilter getDataFilter()
		{
			// The older flat filter is the current filter's one initiator: its start-of-record and detector-event
			// choices are flags of its AlertFlagType, its detector the camera's server detector of the same access
			// point, its engine the detector type.
			var detector = _eventInitiatorController.Detector;
			var filter = new SearchFragmentEventFilter();
			var initiator = filter.Initiators[0];
			initiator.Detector = detector?.First.Camera.NblDetectors.FirstOrDefault(d => d.AccessPoint == detector.First.Name);
			initiator.DetectorType = _eventInitiatorController.DetectorEngine?.TypeName;
			initiator.Ray = _eventInitiatorController.Ray;
			initiator.Initiators = _eventInitiatorController.Initiators;
			initiator.AlertFlagType = _view.AlertTypeSelector.SelectedFilter
				| (_view.OtherEventsFilter.IsStartFragmentApplicable ? EventFilter.StartRecord : EventFilter.None)
				| (_view.OtherEventsFilter.IsDetectorEventsApplicable ? EventFilter.DetectorEvents : EventFilter.None);
			return filter;
		}
	}
}
