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
			get { return SearchFragmentSwitcherType.AlertAndCoordinates; }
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
			SearchFragmentEventFilter filter = getDataFilter();
			// Alert flags and initiator flags are combined into one EventFilter value, in the same
			// way saveFilter stores them.
			return new FragmentSearchHistoryAlertStep(filter.AlertFlagType | filter.Initiators, getInitiatorName(filter), filter.StartRecord, filter.DetectorEvents);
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
			IFragmentsSearchSettings config = Guard.ArgumentNotNull(CameraConfiguration.GetFragmentsSearchSettings(Camera), "get config for camera");

			_view = _controlsLibrary.CreateSearchFragmentEventFilterView(SEARCH_FRAGMENT_EVENT_FILTER_VIEW_SKIN_ID);
			ViewContainer.Content = _view;
			_eventInitiatorController = new EventInitiatorFilterController(_view.EventInitiatorSelector,
				channel.CameraAdapter.Camera, config.EventFilter, config.InitiatorName);
			restoreFilter(config);
			return new SearchContentInfo(ViewContainer, StringResources.ArchiveFragmentsSearch_AlertMode,
				StringResources.ArchiveFragmentsSearch_AlertModeTooltip,
				config.FragmentSwitcherType == SearchFragmentSwitcherType.AlertAndCoordinates);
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
			saveFilter(filter);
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
			EventFilter eventFilter = config.FragmentSwitcherType == SearchFragmentSwitcherType.AlertAndCoordinates ? config.EventFilter : EventFilter.Everything;
			_view.AlertTypeSelector.InitCheckBoxes(eventFilter);
			_view.OtherEventsFilter.IsDetectorEventsApplicable = config.DetectorEvents;
			_view.OtherEventsFilter.IsStartFragmentApplicable = config.StartRecord;
		}

		private void saveFilter(SearchFragmentEventFilter filter)
		{
			if (_view != null && _eventInitiatorController != null)
			{
				IFragmentsSearchSettings config = CameraConfiguration.GetFragmentsSearchSettings(Camera);
				// Alert type and initiator flags share one EventFilter field.
				config.EventFilter = filter.AlertFlagType | filter.Initiators;
				config.InitiatorName = getInitiatorName(filter);
				config.DetectorEvents = filter.DetectorEvents;
				config.StartRecord = filter.StartRecord;
				config.FragmentSwitcherType = SearchFragmentSwitcherType.AlertAndCoordinates;
				CameraConfiguration.SetFragmentsSearchSettings(Camera, config);
				SaveConfig();
			}
		}

		private string getInitiatorName(SearchFragmentEventFilter filter)
		{
			// Engine, detector and ray are checked in that order; the first one set names the
			// initiator, otherwise the name is empty.
			if (filter.DetectorEngine != null)
			{
				return filter.DetectorEngine.Name;
			}
			if (filter.Detector != null)
			{
				return filter.Detector.First.Name;
			}
			if (filter.Ray != null)
			{
				return filter.Ray.Name;
			}
			return string.Empty;
		}

		private SearchFragmentEventFilter getDataFilter()
		{
			return new SearchFragmentEventFilter
			{
				Detector = _eventInitiatorController.Detector,
				DetectorEngine = _eventInitiatorController.DetectorEngine,
				Ray = _eventInitiatorController.Ray,
				Initiators = _eventInitiatorController.Initiators,
				StartRecord = _view.OtherEventsFilter.IsStartFragmentApplicable,
				EndRecord = false,
				DetectorEvents = _view.OtherEventsFilter.IsDetectorEventsApplicable,
				AlertFlagType = _view.AlertTypeSelector.SelectedFilter
			};
		}
	}
}
