/*
 * Time-slice mode for the archive fragment search panel: instead of a filter editor it shows a
 * notification label, and when chosen it stores this mode in the camera's fragment search settings
 * before asking the forwarder for a time request. AddChannel creates the label on first use,
 * stores the camera name and passes on whether the saved switcher type is TimeSlice. After a
 * search, SearchFinished rewrites the label with the number of items found. Only AddChannel
 * creates the label, so SearchFinished relies on AddChannel having run first.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	public class ArchiveSearchModeTimeSwitcher : ArchiveSearchModeBaseSwitcher
	{
		public const string HEADER_LABEL_SKIN_ID = "{002CCDE0-3D55-4702-BB0A-6DCB8D76E097}";
		private readonly IGraphicControlsFactory _controlsLibrary;
		private INotificationView _notificationView;

		public ArchiveSearchModeTimeSwitcher(IGraphicControlsFactory controlsLibrary) : base(controlsLibrary)
		{
			_controlsLibrary = controlsLibrary;
		}

		public override SearchFragmentSwitcherType SwitcherType
		{
			get { return SearchFragmentSwitcherType.TimeSlice; }
		}

		public override SearchContentInfo AddChannel(IVideoChannel channel)
		{
			createNotificationLabel();

			StoreCameraName(channel);

			// Guard throws if no settings come back for the current Camera and Domain, so the view
			// is never shown without a configuration.
			IFragmentsSearchSettings settings = Guard.ArgumentNotNull(CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain), "get config for camera");
			ViewContainer.Content = _notificationView;
			return new SearchContentInfo(ViewContainer, StringResources.ArchiveFragmentsSearch_TimeMode, StringResources.ArchiveFragmentsSearch_TimeModeTooltip, settings.FragmentSwitcherType == SearchFragmentSwitcherType.TimeSlice);
		}

		public override void ForwardSearchRequest(ISearchRequestForwarder forwarder)
		{
			IFragmentsSearchSettings settings = CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain);
			// The mode is written into the camera settings before the request is forwarded, and
			// SaveConfig persists it afterwards.
			settings.FragmentSwitcherType = SearchFragmentSwitcherType.TimeSlice;
			CameraConfiguration.SetFragmentsSearchSettings(Camera, Domain, settings);

			forwarder.ForwardTimeRequest();

			SaveConfig();
		}

		public override FragmentSearchHistoryBaseStep GetCurrentFullFragmentSearchConfiguration()
		{
			return new FragmentSearchHistoryBaseStep(SearchFragmentSwitcherType.TimeSlice, false, false);
		}

		public override void SearchFinished(int itemsFound)
		{
			// Example: with 12 items found, "12" is appended to the localized title;
			// _notificationView is still null here if AddChannel never ran.
			_notificationView.Text = StringResources.ArchiveSearchModeTimeSwitcher_NumberOfSliceTitle + itemsFound;
		}

		/// <summary>
		/// Создание надписи: "Интервал поиска".
		/// </summary>
		private void createNotificationLabel()
		{
			// The view is created only once, so later AddChannel calls reuse it and keep whatever
			// text SearchFinished last set.
			if (_notificationView == null)
			{
				_notificationView = _controlsLibrary.CreateNotificationView(HEADER_LABEL_SKIN_ID);
				_notificationView.Text = StringResources.ArchiveSearchModeTimeSwitcher_TimeSearch_Info;
				_notificationView.NotificationSize = new global::System.Drawing.Size(0, 90);
			}
		}
	}
}
