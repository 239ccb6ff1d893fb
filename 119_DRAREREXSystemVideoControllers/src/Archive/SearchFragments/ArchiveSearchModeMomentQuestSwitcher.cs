/*
 * Runs the MomentQuest mode of the archive fragment search for one video channel at a time. The
 * constructor builds the primitive editor, criterion editor controller, selector view and
 * _mqController once and wires their events. AddChannel attaches a channel and shows either the
 * criteria panel or a notification label, depending on the camera's MomentQuest access. It then
 * binds a query filler to the camera's query manager. The query held by _mqController is what
 * searches forward and what history steps capture, and several events recompute whether the
 * save-template button is enabled. Activate and Deactivate lend the primitive editor to the
 * channel view, and RemoveChannel and Dispose undo the attachment.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	/// <summary>
	/// Controller for MomentQuest archive search mode switcher.
	/// </summary>
	public class ArchiveSearchModeMomentQuestSwitcher : ArchiveSearchModeBaseSwitcher, IDisposable
	{
		/// <summary>
		/// Skin ID for notification label.
		/// </summary>
		public const string NOTIFICATION_LABEL_SKIN_ID = "82083941-9896-4A36-8969-C6A15F3078B0";

		/// <summary>
		/// Holds the current query; IsSearchAvailable, ForwardSearchRequest,
		/// GetCurrentFullFragmentSearchConfiguration and the save handler all read its Query.
		/// </summary>
		private readonly IMqController _mqController;
		/// <summary>
		/// Created by createNotificationLabel only when a camera lacks MomentQuest access, and
		/// reused for later channels.
		/// </summary>
		private INotificationView _notificationView;
		private readonly IPrimitiveView _primitiveEditor;
		private readonly ICriterionEditorController _criterionEditorController;
		/// <summary>
		/// Null while no channel is attached; isMomentQuestAvailable, Activate and Deactivate test
		/// it before touching the channel view.
		/// </summary>
		private IVideoChannel _channel;
		private readonly IGraphicControlsFactory _controlsLibrary;
		private readonly IMQFactory _factory;
		private readonly IMqSelectorView _mqSelectorView;
		/// <summary>
		/// Replaced on every AddChannel, and null after RemoveChannel or when the camera has no
		/// QueryManager.
		/// </summary>
		private IQueryFiller _queryFiller;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveSearchModeMomentQuestSwitcher"/> class.
		/// </summary>
		/// <param name="controlsLibrary">The controls library.</param>
		public ArchiveSearchModeMomentQuestSwitcher(IGraphicControlsFactory controlsLibrary)
			: base(controlsLibrary)
		{
			_controlsLibrary = controlsLibrary;
			_factory = DependencyInjector.ServiceLocator.GetInstance<IMQFactory>();

			// This one editor instance is shared: Activate assigns it to the attached channel's
			// view and Deactivate takes it back.
			_primitiveEditor = _controlsLibrary.PrimitiveFactory.CreatePrimitiveView("75C1B0F3-E2E3-43c4-BB38-230179DC8975");
			_criterionEditorController = _factory.CreateCriterionEditorController(_primitiveEditor, _controlsLibrary);
			_criterionEditorController.SelectedQueryCriterionChanged += criterionEditorController_SelectedQueryCriterionChanged;

			_mqSelectorView = _controlsLibrary.CreateMqSelectorView(string.Empty);
			_mqSelectorView.ElementsVisibilityChanged += mqResultView_ElementsVisibilityChanged;
			_mqSelectorView.SaveQueryTemplateRequested += mqSelectorView_SaveQueryTemplateRequested;
			_mqController = _factory.CreateMqController(_criterionEditorController, _mqSelectorView.CriteriaView, _controlsLibrary);
			_mqController.ParameterAdded += mqController_ParameterAdded;
			_mqController.CurrentCriterionChanged += mqController_CurrentCriterionChanged;
			// No query filler exists yet, so this always leaves the save button disabled.
			setSaveButtonEnabled();
		}

		/// <summary>
		/// Gets the type of the switcher.
		/// </summary>
		/// <value>The type of the switcher.</value>
		public override SearchFragmentSwitcherType SwitcherType
		{
			get { return SearchFragmentSwitcherType.MomentQuest; }
		}

		/// <summary>
		/// Gets a value indicating whether search request can be perform.
		/// </summary>
		public override bool IsSearchAvailable
		{
			get
			{
				// With no channel, isMomentQuestAvailable is false, so the whole check is false
				// before the query is read.
				return isMomentQuestAvailable() && _mqController != null && _mqController.Query != null
					&& _mqController.Query.Criterion != null;
			}
		}

		/// <summary>
		/// Perform a request for the fragments search.
		/// </summary>
		/// <param name="forwarder">The object implementing <see cref="ISearchRequestForwarder" /> interface.</param>
		public override void ForwardSearchRequest(ISearchRequestForwarder forwarder)
		{
			if (IsSearchAvailable)
			{
				// MomentQuest is recorded as the camera's last used mode, so a later AddChannel
				// reports this content as selected.
				IFragmentsSearchSettings config = CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain);
				config.FragmentSwitcherType = SearchFragmentSwitcherType.MomentQuest;
				CameraConfiguration.SetFragmentsSearchSettings(Camera, Domain, config);
				SaveConfig();
				// The search uses the controller's query string together with the bounds of the
				// primary primitive drawn in the shared editor.
				forwarder.ForwardMqRequest(_mqController.QueryString, _primitiveEditor.GetPrimaryPrimitiveBounds());
			}
		}

		private void mqSelectorView_SaveQueryTemplateRequested(object sender, EventArgs e)
		{
			// A clone is saved rather than the live query, and the button stays disabled until a
			// change event recomputes it.
			_queryFiller.SaveQueries(_mqController.Query.Clone());
			_mqSelectorView.IsSaveButtonEnabled = false;
		}

		/// <summary>
		/// Return true, if zoom on object is available.
		/// </summary>
		/// <returns>True, if zoom on object is available.</returns>
		public override bool IsZoomOnObjectAvailable()
		{
			return true;
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public override void Dispose()
		{
			// The channel is released first, so the channel view drops the primitive editor and
			// the query filler is disposed before the editor and views themselves.
			RemoveChannel();
			_mqController.Dispose();
			if (_mqSelectorView != null)
			{
				_mqSelectorView.Dispose();
				_mqSelectorView.ElementsVisibilityChanged -= mqResultView_ElementsVisibilityChanged;
			}
			if (_criterionEditorController != null)
			{
				_criterionEditorController.SelectedQueryCriterionChanged -= criterionEditorController_SelectedQueryCriterionChanged;
				_criterionEditorController.Stop();
			}
			if (_primitiveEditor != null)
			{
				_primitiveEditor.Dispose();
			}
			if (_notificationView != null)
			{
				_notificationView.Dispose();
			}
			base.Dispose();
		}

		/// <summary>
		/// Activates the switcher.
		/// </summary>
		public override void Activate()
		{
			if (_channel != null)
			{
				// Applies the selector's chosen element visibility, lends the editor to the
				// channel view, and has the zoom presenter report its size and position before
				// tracking parameters are shown.
				_channel.View.Elements.View.IsVisible = _mqSelectorView.VideoChannelElementsVisibility;
				_channel.View.PrimitiveEditor = _primitiveEditor;
				_channel.View.VideoFrame.DigitalZoomPresenter.NotifyAboutSizeAndPosition();
				_channel.View.VideoFrame.ShowTrackingParams = true;
			}
			base.Activate();
		}

		/// <summary>
		/// Deactivates the switcher.
		/// </summary>
		public override void Deactivate()
		{
			if (_channel != null)
			{
				// Reverses Activate: the editor is taken back, channel elements become visible
				// again, and tracking parameters are hidden.
				_channel.View.PrimitiveEditor = null;
				_channel.View.Elements.View.IsVisible = true;
				_channel.View.VideoFrame.ShowTrackingParams = false;
			}
		}

		/// <summary>
		/// Removes the channel.
		/// </summary>
		public override void RemoveChannel()
		{
			if (_channel != null)
			{
				// Deactivate restores the channel view, and passing null to createQueryFiller
				// disposes the current filler without creating a new one.
				Deactivate();
				createQueryFiller(null);
			}
			_channel = null;
		}

		/// <summary>
		/// Gets the MomentQuest fragment search parameters.
		/// </summary>
		/// <returns>The MomentQuest fragment search parameters.</returns>
		public override FragmentSearchHistoryBaseStep GetCurrentFullFragmentSearchConfiguration()
		{
			if (IsSearchAvailable)
			{
				return new FragmentSearchHistoryMomentQuestStep(_mqController.Query.Clone());
			}
			return null;
		}

		/// <summary>
		/// Sets the MomentQuest fragment search parameters.
		/// </summary>
		/// <param name="configuration">The MomentQuest fragment search parameters.</param>
		public override void SetCurrentFullFragmentSearchConfiguration(FragmentSearchHistoryBaseStep configuration)
		{
			FragmentSearchHistoryMomentQuestStep step = configuration as FragmentSearchHistoryMomentQuestStep;
			if (step != null)
			{
				_queryFiller.SelectedQuery = step.Query.Clone();
				setSaveButtonEnabled();
			}
		}

		/// <summary>
		/// Adds the channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		public override SearchContentInfo AddChannel(IVideoChannel channel)
		{
			if (_channel != null)
			{
				// Any channel already attached is released before the new one is taken.
				RemoveChannel();
			}
			_channel = Guard.ArgumentNotNull(channel, "channel");
			StoreCameraName(channel);
			// Guard throws when the camera has no fragment search settings.
			IFragmentsSearchSettings config = Guard.ArgumentNotNull(CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain), "get config for camera");
			// True only when the last search saved for this camera was a MomentQuest search, as
			// set in ForwardSearchRequest.
			bool isContentSelected = config.FragmentSwitcherType == SearchFragmentSwitcherType.MomentQuest;

			SearchContentInfo controlPanel;
			if (isMomentQuestAvailable())
			{
				controlPanel = createCriteriaControlPanel(isContentSelected);
				// With access, the query shown is the camera query manager's selected query;
				// without access, the notification label is shown and a query from
				// QueryManager.GetNewQuery is set instead.
				_mqController.Query = _channel.Camera.QueryManager.SelectedQuery.Value;
			}
			else
			{
				controlPanel = createNotificationLabel(isContentSelected);
				_mqController.Query = QueryManager.GetNewQuery();
			}
			// Created after Query is set, so a later SelectedQueryChanged from the filler can
			// overwrite it.
			createQueryFiller(_channel);
			return controlPanel;
		}

		private bool isMomentQuestAvailable()
		{
			// Access is read from the channel's camera, so this is false whenever no
			// channel is attached.
			return _channel != null && _channel.Camera.CanAccessToMomentQuest;
		}

		private void createQueryFiller(IVideoChannel channel)
		{
			// The previous filler is unsubscribed and disposed before any replacement, so only one
			// filler drives _mqController at a time.
			if (_queryFiller != null)
			{
				_queryFiller.SelectedQueryChanged -= queryFiller_SelectedQueryChanged;
				_queryFiller.Dispose();
				_queryFiller = null;
			}

			// If the camera has no QueryManager, no filler is made and the save button ends up
			// disabled.
			if (channel != null && channel.Camera.QueryManager != null && _mqSelectorView != null)
			{
				_queryFiller = _factory.CreateQueryFiller(channel.Camera.QueryManager, _mqSelectorView.QuerySelector);
				_mqSelectorView.QuerySelector.TextChanged += querySelector_TextChanged;
				_queryFiller.SelectedQueryChanged += queryFiller_SelectedQueryChanged;
			}
			setSaveButtonEnabled();
		}

		private void querySelector_TextChanged(object sender, EventArgs e)
		{
			setSaveButtonEnabled();
		}

		private void criterionEditorController_SelectedQueryCriterionChanged(object sender, EventArgs e)
		{
			setSaveButtonEnabled();
		}

		private void setSaveButtonEnabled()
		{
			// All four must hold: a filler exists, it has a selected query, the selector text is
			// not empty, and the criterion editor has a criterion.
			_mqSelectorView.IsSaveButtonEnabled = _queryFiller != null && _queryFiller.SelectedQuery != null && _mqSelectorView.QuerySelector.Text != string.Empty && _criterionEditorController.Criterion != null;
		}

		private void queryFiller_SelectedQueryChanged(object sender, EventArgs e)
		{
			// Choosing a query in the selector loads it into _mqController, which then drives
			// IsSearchAvailable and the forwarded search.
			_mqController.Query = _queryFiller.SelectedQuery;
			setSaveButtonEnabled();
		}

		private SearchContentInfo createCriteriaControlPanel(bool isContentSelected)
		{
			ViewContainer.Content = _mqSelectorView;
			return new SearchContentInfo(ViewContainer, StringResources.ArchiveFragmentsSearch_MqMode,
				StringResources.ArchiveFragmentsSearch_MqModeTooltip, isContentSelected);
		}

		private SearchContentInfo createNotificationLabel(bool isContentSelected)
		{
			if (_notificationView == null)
			{
				_notificationView = _controlsLibrary.CreateNotificationView(NOTIFICATION_LABEL_SKIN_ID);
			}
			// The label text is recomputed each time, because it depends on the newly attached
			// channel's host.
			_notificationView.Text = getNotificationLabelText();
			_notificationView.NotificationSize = new global::System.Drawing.Size(0, 80);
			ViewContainer.Content = _notificationView;
			return new SearchContentInfo(ViewContainer, StringResources.ArchiveFragmentsSearch_MqMode,
				StringResources.ArchiveFragmentsSearch_MqModeTooltip, isContentSelected);
		}

		private string getNotificationLabelText()
		{
			// The default message asks to enable object tracking recording. When the host's
			// CheckVmdaDbActivated is false, it is replaced by the no-license message if any track
			// record exists, and otherwise by the not-recognized message.
			string msg = StringResources.MqControlPanel_NotificationMessageGenericFormat(StringResources.Global_Enable,
				StringResources.MqControlPanel_NotificationField_RecordObjectsTracking);
			if (!_channel.Camera.Camera.Host.CheckVmdaDbActivated())
			{
				if (_channel.Camera.Camera.Host.CheckAnyTrackRecord())
				{
					msg = StringResources.MqControlPanel_NotificationMessageNoLicense;
				}
				else
				{
					msg = StringResources.MqControlPanel_NotificationMessageNotRecognized;
				}
			}
			return msg;
		}

		private void mqResultView_ElementsVisibilityChanged(object sender, EventArgs e)
		{
			if (_mqSelectorView == null)
			{
				return;
			}
			// The editor is detached from the channel view while element visibility changes, then
			// attached again.
			_channel.View.PrimitiveEditor = null;
			_channel.View.Elements.View.IsVisible = _mqSelectorView.VideoChannelElementsVisibility;
			_channel.View.PrimitiveEditor = _primitiveEditor;
		}

		private void mqController_ParameterAdded(object sender, EventArgs e)
		{
			ViewContainer.ScrollContentToBottom();
		}

		private void mqController_CurrentCriterionChanged(object sender, EventArgs e)
		{
			setSaveButtonEnabled();
			// A criterion change can flip IsSearchAvailable, so listeners are told to re-check it.
			onSearchAvailabilityChanged();
		}
	}
}
