/*
 * Provides the comment-text mode of archive fragment search. Adding a channel builds a comment
 * input view once, puts it into the base class's view container and returns a content description
 * whose last flag is set when the camera's stored search settings already select this mode.
 * Forwarding a search marks this mode in the camera's fragment search settings, builds an event
 * filter from the typed text, hands it to the forwarder and saves the configuration. The typed
 * text can also be saved to a history step and restored from one. AddChannel has to run before
 * forwarding or capturing the configuration, because both read the view it creates.
 */
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	public class ArchiveSearchModeCommentSwitcher : ArchiveSearchModeBaseSwitcher
	{
		/// <summary>
		/// Skin identifier handed to the controls factory when the comment view is created.
		/// </summary>
		public const string SEARCH_COMMENTS_HEADER_LABEL_SKIN_ID = "{D745ACDA-F98C-43F5-9C11-969D4BF6F755}";
		private readonly IGraphicControlsFactory _controlsLibrary;
		// - контрол с выбором комментария
		private ISearchCommentsView _searchCommentsView;

		//конструктор
		public ArchiveSearchModeCommentSwitcher(IGraphicControlsFactory controlsLibrary)
			: base(controlsLibrary)
		{
			_controlsLibrary = controlsLibrary;
		}

		#region реализация методов/свойств родительского класса

		//тип переключателя
		public override SearchFragmentSwitcherType SwitcherType
		{
			get { return SearchFragmentSwitcherType.Comments; }
		}

		//добавление нового канала
		public override SearchContentInfo AddChannel(IVideoChannel channel)
		{
			// The view is built only on the first call, so later AddChannel calls reuse it and
			// keep any text already typed.
			createSearchView();
			StoreCameraName(channel);

			//получение конфигурраии поиска для камеры
			var cameraSearchConfig = Guard.ArgumentNotNull(CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain),
																"get config for camera");

			ViewContainer.Content = _searchCommentsView;
			// The last argument is true only when the stored switcher type is already Comments, so
			// this mode is shown as the selected one.
			return new SearchContentInfo(ViewContainer,
										 StringResources.ArchiveFragmentsSearch_BookmarksMode,
										 StringResources.ArchiveFragmentsSearch_BookmarksModeTooltip,
										 cameraSearchConfig.FragmentSwitcherType == SearchFragmentSwitcherType.Comments);
		}

		//переадресация запроса поиска по тревожным событиям
		public override void ForwardSearchRequest(ISearchRequestForwarder forwarder)
		{
			// The settings are updated to Comments before the request goes out, so the next
			// AddChannel reports this mode as selected.
			var conf = CameraConfiguration.GetFragmentsSearchSettings(Camera, Domain);
			conf.FragmentSwitcherType = SearchFragmentSwitcherType.Comments;
			CameraConfiguration.SetFragmentsSearchSettings(Camera, Domain, conf);
			forwarder.ForwarAlertRequest(getDataFilter());
			// Persists the settings changed above once the request has been forwarded.
			SaveConfig();
		}

		//доступно ли zoom on object
		public override bool IsZoomOnObjectAvailable()
		{
            return true;
		}

		//получить текущую конфигурацию
		public override FragmentSearchHistoryBaseStep GetCurrentFullFragmentSearchConfiguration()
		{
			// Needs the view created by AddChannel.
			return new FragmentSearchHistoryCommentsStep(_searchCommentsView.CommentsText);
		}

		//установка текущей конфигурации
		public override void SetCurrentFullFragmentSearchConfiguration(FragmentSearchHistoryBaseStep configuration)
		{
			// A history step applied before AddChannel is silently dropped, because there is no
			// view yet to hold the text.
			if (_searchCommentsView == null)
				return;

			var fsh = configuration as FragmentSearchHistoryCommentsStep;

			// History steps from other search modes fail the cast and leave the current text
			// unchanged.
			if (fsh != null)
			{
				_searchCommentsView.CommentsText = fsh.CommentsText;
			}
		}

		#endregion

		// создание контрола
		private void createSearchView()
		{
			if (_searchCommentsView == null)
			{
				_searchCommentsView = _controlsLibrary.CreateSearchCommentsView(SEARCH_COMMENTS_HEADER_LABEL_SKIN_ID);
				_searchCommentsView.HeaderText = StringResources.ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage;
				_searchCommentsView.CommentsText = string.Empty;
				// Width 0 and height 60.
				_searchCommentsView.ViewSize = new global::System.Drawing.Size(0, 60);
			}
		}

		//преобразование фильтра
		private SearchFragmentEventFilter getDataFilter()
		{
			// The older filter's flag is the current filter's one initiator's.
			var filter = new SearchFragmentEventFilter { CommentText = _searchCommentsView.CommentsText };
			// Relies on the new filter already having at least one initiator, and marks it so that
			// the request matches comment events.
			filter.Initiators[0].AlertFlagType = EventFilter.Comment;
			return filter;
		}
	}
}
