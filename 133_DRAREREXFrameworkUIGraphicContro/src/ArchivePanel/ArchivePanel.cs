/*
 * Builds an archive playback panel from factory-made children and stacks them top to bottom with
 * spring-layout constraints: play control, collapsible event list, timeline, filter status pane
 * and filter button. Timeline, event-list, dialog and play-control notifications are passed on as
 * the panel's own events. Every cursor-time change goes through one helper that packs the time,
 * optional detector event data and a drag flag into a tuple. The position selector dialog is
 * created on first use and reused; its handlers are attached on each show and detached on close or
 * disposal. Global key, mouse and hot-key subscriptions made in the constructor are removed in
 * Dispose.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel
{
	/// <summary>
	/// Widget that owns all child controls it creates, lays them out with one SpringLayout and
	/// covers itself with an overlay image and a renderer-drawn area while disabled.
	/// </summary>
	public class ArchivePanel : Widget.Widget, IArchivePanel
	{
		#region Consts and fields

		/// <summary>
		/// Skin id for the image box that spans the play control's row; the event panel's top is
		/// anchored to that box's bottom.
		/// </summary>
		public const string PLAY_CONTROL_OWNER = "Owner play control";

		public const string EVENT_FILTER_STATUS_PANE_SKIN = "EventFilterStatusPane";
		/// <summary>
		/// Skin id handed to CreateCompositeBackgroundButton for the filter button.
		/// </summary>
		public const string EVENT_FILTER_BUTTON_SKIN = "{AB5F25C7-8C03-4977-B5F6-58BE249D9373}";

		public const string PLAY_CONTROL_SKIN = "ArchivePanel_PlayControl";

		public const string COLLAPSIBLE_PANEL_HEADER_SKIN_ID = "{D669494F-83FC-47ae-BEE7-77FCF2035042}";
		public const string COLLAPSIBLE_PANEL_SKIN_ID = "{AB49A5F4-B66C-412c-9518-BD4BADC46335}";
		private const string COLLAPSIBLE_PANEL_NAME = "Collapsible panel";
		public const string LIST_VIEW_SKIN_ID = "{F121BF00-0299-425e-AD6A-A4364054AA7D}";

		public const string DISABLE_IMAGE_BOX_SKIN_ID = "{88F5D85F-8F4D-48ef-A76A-EE8FF848143A}";

		private readonly IArchiveTimeline _timeline;
		private readonly IPlayControl _playControl;
		private readonly ICollapsiblePanel _eventPanel;
		private readonly IListView _eventsView;
		private readonly IListViewColumn _eventsViewFlagColumn;
		private readonly IUIControlsFactory _controlsFactory;

		private readonly ISimpleButton _filterButton;

		/// <summary>
		/// Starts as AllAvailable and is replaced by the filter view's SelectedFilter on every
		/// change; the EventFilter property returns it.
		/// </summary>
		private EventFilter _currentEventFilterState;
		private readonly IEventFilterStatusPane _eventFilterStatusPane;
		private readonly SpringLayout _springLayout;
		private readonly IArchivePanelRenderer _renderer;
		private readonly IImageBox _animatedWaitingLogo;
		private readonly IGlobalEvents _globalEvents;
		private readonly IImageBox _disableImage;

		/// <summary>
		/// Null until the first ShowArchivePositionSelectorDialog call that finds tracks; after
		/// that the same instance is reused and disposed with the panel.
		/// </summary>
		private IArchivePositionSelectorDialog _dialog;

		/// <summary>
		/// Created hidden and kept out of this panel's Controls; showEventFilterView adds it to the
		/// root pane and hideEventFilterView removes it again.
		/// </summary>
		private readonly IEventFilterView _eventFilterView;

		/// <summary>
		/// Paddings for the flag image column and the message text column of the events list.
		/// </summary>
		private readonly Padding _defaultFlagImagePadding = new Padding(1, 4, 0, 0);
		private readonly Padding _defaultTextPadding = new Padding(0, 2, 0, 0);

		#endregion Consts and fields

		#region Ctor

		/// <summary>
		/// Each child is created, constrained against this panel or a sibling made earlier, then
		/// added, so every sibling a constraint refers to already exists. The timeline fills the
		/// vertical gap between the event panel's bottom and the status pane's top, so it takes
		/// whatever height the other rows leave.
		/// </summary>
		public ArchivePanel(string skinId, IUIControlsFactory controlsFactory, IArchivePanelRenderer renderer)
			: base(skinId, renderer, controlsFactory.LayerFactory)
		{
			_controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
			_renderer = renderer;
			Style = new ArchivePanelStyle();

			_springLayout = new SpringLayout();
			Layout = _springLayout;

			_filterButton = _controlsFactory.CreateCompositeBackgroundButton(EVENT_FILTER_BUTTON_SKIN);
			_filterButton.Click += filterButton_Click;
			_filterButton.Text = StringResources.ArchivePanel_EventFilter;
			_filterButton.ToolTipInfo.Title = StringResources.ArchivePanel_FilterButton_ToolTipTitle;

			// The filter button spans the full width along the bottom edge; the status pane above
			// it hangs off its top.
			_springLayout.SetConstraint(Edge.Bottom, _filterButton, -1, Edge.Bottom, this);
			_springLayout.SetConstraint(Edge.Right, _filterButton, 0, Edge.Right, this);
			_springLayout.SetConstraint(Edge.Left, _filterButton, 0, Edge.Left, this);
			Controls.Add(_filterButton);

			// The same initial filter goes to the filter view and the status pane, so both match
			// _currentEventFilterState from the start.
			_currentEventFilterState = EventFilter.AllAvailable;
			_eventFilterView = _controlsFactory.CreateEventFilterView(String.Empty, _currentEventFilterState);
			_eventFilterView.IsVisible = false;
			_eventFilterView.SelectedFilterChanged += eventFilter_SelectedFilterChanged;

			_eventFilterStatusPane = _controlsFactory.CreateEventFilterStatusPane(EVENT_FILTER_STATUS_PANE_SKIN);

			_springLayout.SetConstraint(Edge.Bottom, _eventFilterStatusPane, 0, Edge.Top, _filterButton);
			_springLayout.SetConstraint(Edge.Left, _eventFilterStatusPane, 0, Edge.Left, this);
			_springLayout.SetConstraint(Edge.Right, _eventFilterStatusPane, 2, Edge.Right, this);

			_eventFilterStatusPane.UpdateFilterStatusPaneFromFilter(_currentEventFilterState);
			Controls.Add(_eventFilterStatusPane);

			_playControl = _controlsFactory.CreatePlayControl(PLAY_CONTROL_SKIN);

			// This box takes the play control's top and bottom and spans the panel width; the play
			// control is then centred horizontally on it.
			IImageBox playControlOwnerImageBox = _controlsFactory.CreateImageBox(PLAY_CONTROL_OWNER);
			_springLayout.SetConstraint(Edge.Top, playControlOwnerImageBox, 0, Edge.Top, _playControl);
			_springLayout.SetConstraint(Edge.Bottom, playControlOwnerImageBox, 0, Edge.Bottom, _playControl);
			_springLayout.SetConstraint(Edge.Right, playControlOwnerImageBox, 1, Edge.Right, this);
			_springLayout.SetConstraint(Edge.Left, playControlOwnerImageBox, 0, Edge.Left, this);
			Controls.Add(playControlOwnerImageBox);

			_playControl.PlaySpeedChanging += playControl_PlaySpeedChanging;
			_springLayout.SetConstraint(Edge.Top, _playControl, 0, Edge.Top, this);
			_springLayout.SetConstraint(Edge.HorizontalCenter, _playControl, 0, Edge.HorizontalCenter, playControlOwnerImageBox);
			Controls.Add(_playControl);

			_eventsView = _controlsFactory.CreateListView(LIST_VIEW_SKIN_ID);
			_eventsView.RowClicked += eventsView_RowClicked;
			_eventsView.IsToolTipButtonEnabled = true;

			// The flag column width comes from the style here and is read again in OnSkinApplied
			// once a skin sets the style values.
			_eventsViewFlagColumn = new ListViewColumn(Style.EventsViewFlagColumnWidth, false) { Padding = _defaultFlagImagePadding };
			_eventsView.AddColumn(_eventsViewFlagColumn);
			var messageColumn = new ListViewColumn(0, true);
			messageColumn.Padding = _defaultTextPadding;
			_eventsView.AddColumn(messageColumn);

			_eventPanel = _controlsFactory.CreateCollapsiblePanel(COLLAPSIBLE_PANEL_SKIN_ID, COLLAPSIBLE_PANEL_HEADER_SKIN_ID, StringResources.ArchivePanel_EventsRegister, StringResources.ArchivePanel_EventsRegisterTooltip);
			_eventPanel.Name = COLLAPSIBLE_PANEL_NAME;
			_eventPanel.CollapsedChanged += eventPanel_CollapsedChanged;
			// The CollapsedChanged handler only resizes when the panel is expanded, so collapsing
			// here right after subscribing changes no size.
			_eventPanel.IsCollapsed = true;
			_eventPanel.ContentPanel = _eventsView;

			_springLayout.SetConstraint(Edge.Right, _eventPanel, 1, Edge.Right, this);
			_springLayout.SetConstraint(Edge.Left, _eventPanel, 0, Edge.Left, this);
			_springLayout.SetConstraint(Edge.Top, _eventPanel, 0, Edge.Bottom, playControlOwnerImageBox);
			Controls.Add(_eventPanel);

			_timeline = _controlsFactory.CreateArchiveTimeline(String.Empty);
			_timeline.CursorPositioningRequested += timeline_CursorPositioningRequested;
			_timeline.CursorTimeChangeRequested += timeline_CursorTimeChangeRequested;
			_timeline.SwitchToSearchMode += timeline_SwitchToSearchMode;
			_timeline.AddBookmarkRequest += timeline_AddBookmarkRequest;
			_timeline.RemoveRequest += timeline_RemoveRequest;
			_timeline.ReplicateRequest += timeline_ReplicateRequest;

			_springLayout.SetConstraint(Edge.Bottom, _timeline, 0, Edge.Top, _eventFilterStatusPane);
			_springLayout.SetConstraint(Edge.Right, _timeline, 2, Edge.Right, this);
			_springLayout.SetConstraint(Edge.Top, _timeline, 0, Edge.Bottom, _eventPanel);
			Controls.Add(_timeline);

			// The waiting logo is centred on the timeline, starts hidden through IsWaitLogoActive
			// and is drawn on the video layer.
			_animatedWaitingLogo = _controlsFactory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");
			_springLayout.SetConstraint(Edge.HorizontalCenter, _animatedWaitingLogo, 0, Edge.HorizontalCenter, _timeline);
			_springLayout.SetConstraint(Edge.VerticalCenter, _animatedWaitingLogo, 0, Edge.VerticalCenter, _timeline);

			IsWaitLogoActive = false;
			Controls.Add(_animatedWaitingLogo);

			_animatedWaitingLogo.Layer = _controlsFactory.LayerFactory.GetVideoLayer();
			// The initial width is the timeline's width and the height is 0; GetPreferredSize
			// later keeps whatever width and height the panel has.
			Size = new Size(_timeline.Width, 0);
			// The disable overlay is pinned to all four edges so it covers the whole panel;
			// OnEnabledChanged shows it.
			_disableImage = _controlsFactory.CreateImageBox(DISABLE_IMAGE_BOX_SKIN_ID);
			_disableImage.IsVisible = false;
			Controls.Add(_disableImage);

			_springLayout.SetConstraint(Edge.Bottom, _disableImage, 0, Edge.Bottom, this);
			_springLayout.SetConstraint(Edge.Top, _disableImage, 0, Edge.Top, this);
			_springLayout.SetConstraint(Edge.Right, _disableImage, 0, Edge.Right, this);
			_springLayout.SetConstraint(Edge.Left, _disableImage, 0, Edge.Left, this);

			// Resolved through the service locator and kept in a field so Dispose can detach the
			// same handlers.
			_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
			_globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;
			_globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;

			subscribeToGlobalEvents();
		}

		#endregion Ctor

		#region Properties

		public IArchivePositionSelectorDialog ArchivePositionSelectorDialog
		{
			get { return _dialog; }
		}

		public IPlayControl PlayControl
		{
			get { return _playControl; }
		}

		public IArchiveTimeline Timeline
		{
			get { return _timeline; }
		}

		public IListView EventsView
		{
			get { return _eventsView; }
		}

		public EventFilter EventFilter
		{
			get { return _currentEventFilterState; }
		}

		public IArchivePanelStyle Style { get; set; }

		public bool IsWaitLogoActive
		{
			get { return _animatedWaitingLogo.IsVisible; }
			set { _animatedWaitingLogo.IsVisible = value; }
		}

		#endregion Properties

		#region Events

		public event EventHandler SwitchToSearchMode;
		public event EventHandler AddBookmarkRequest;
		public event DataEventHandler<Point> RemoveRequest;
		public event DataEventHandler<Point> ReplicateRequest;
		public event EventHandler ArchivePositionSelectorDialogOpen;
		public event DataEventHandler<Tuple<DateTime, DetectorEventArgs, bool>> CursorTimeChangeRequested;
		public event EventHandler EventFilterChanged;
		#endregion Events

		#region Public methods

		/// <summary>
		/// Pushes cursor, range and selection to the timeline; with the flag set it also raises
		/// CursorTimeChangeRequested with no detector data and byDrag false.
		/// </summary>
		public void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, TimeRange selection, bool raiseCursorTimeChangeEvent)
		{
			_timeline.SetCursorPositionParameters(cursorTime, range, selection);

			if (raiseCursorTimeChangeEvent)
			{
				onCursorTimeChangeRequested(cursorTime);
			}
		}

		/// <summary>
		/// Collapses the event panel whether enabling or disabling, so re-enabling always leaves it
		/// collapsed.
		/// </summary>
		public void SetControlsEnabled(bool isEnable)
		{
			_timeline.IsEnabled = isEnable;
			_filterButton.IsEnabled = isEnable;
			_eventPanel.IsCollapsed = true;
			_eventPanel.IsEnabled = isEnable;
		}

		#endregion Public methods

		#region Protected methods

		protected override void OnSkinApplied()
		{
			// Skin application can change the style, so the flag column width is read again before
			// the image list is rebuilt.
			_eventsViewFlagColumn.Width = Style.EventsViewFlagColumnWidth;

			// List order fixes each image's index: alarm 0, warning 1, false 2, unclassified 3,
			// bookmark 4, protected bookmark 5, MQ event 6, slice event 7, comment 8.
			_eventsView.ImageList = new global::System.Collections.Generic.List<Bitmap>
				{
					Style.EventsViewAlarmImage,
					Style.EventsViewWarningImage,
					Style.EventsViewFalseImage,
					Style.EventsViewUnclassifiedImage,
					Style.EventsViewBookmarkImage,
					Style.EventsViewBookmarkProtectedImage,
					Style.EventsViewMqEventImage,
					Style.EventsViewSliceEventImage,
					Style.EventsViewCommentImage,
				};

			// Base runs after the style-derived values are in place.
			base.OnSkinApplied();
		}

		protected override Size GetPreferredSize(Size proposedSize)
		{
			// A hidden panel asks for no space at all.
			if (IsVisible)
			{
				proposedSize = ApplySizeConstraints(proposedSize);

				// The children are pinned to the panel's own edges (some 2 px past its right edge), so
				// the layout would only report a width of the panel itself back (2 px wider): the
				// panel keeps its own width, clipped to the space left inside the padding. The height
				// stays at the current Height.
				Size measuredSize = proposedSize - Padding.Size;
				measuredSize = LayoutUtils.IntersectSizes(Size - Padding.Size, measuredSize);

				return LayoutUtils.IntersectSizes(new Size(measuredSize.Width + Padding.Horizontal, Height), proposedSize);
			}

			return Size.Empty;
		}

		/// <summary>
		/// The overlay appears whenever the panel is disabled and is brought to the front so it
		/// stays above every other child.
		/// </summary>
		protected override void OnEnabledChanged()
		{
			base.OnEnabledChanged();

			_disableImage.IsVisible = !IsEnabled;
			Controls.BringToFront(_disableImage);
		}

		protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
			// The disabled area is drawn after base drawing so it paints over the panel's normal
			// content.
			base.OnDraw(graphics, selector);

			if (!IsEnabled)
			{
				_renderer.DrawDisableArea(ClientRectangle);
			}
		}

		#endregion Protected methods

		#region IDisposable Members

		public override void Dispose()
		{
			// Hot-key unsubscription comes first; dialog handlers are detached before the dialog
			// is disposed; base disposal runs last.
			unsubscribeFromGlobalEvents();

			if (_dialog != null)
			{
				_dialog.Closed -= dialog_Closed;
				_dialog.PositionChanged -= dialog_PositionChanged;

				_dialog.Dispose();
			}

			if (!IsDisposed && _globalEvents != null)
			{
				_globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
				_globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
			}
			base.Dispose();
		}

		#endregion IDisposable Members

		#region Public Methods

		public void UpdateMonitoringMode(MonitorViewMode mode)
		{
			Timeline.UpdateMonitoringMode(mode);
		}

		public void ShowArchivePositionSelectorDialog()
		{
			// With no tracks there is nothing to position in, so no dialog is created or shown.
			if (!Timeline.Tracks.Any())
			{
				return;
			}

			if (_dialog == null)
			{
				_dialog = _controlsFactory.CreateTimelineCursorPositioningDialog(string.Empty);
			}

			// Maps each camera to all archives of its tracks. Example: two tracks of camera A with
			// archives [a1] and [a2, a3] end as A → [a1, a2, a3].
			var dictionary = new global::System.Collections.Generic.Dictionary<ICameraAdapter, global::System.Collections.Generic.IEnumerable<BusinessLayer.Contracts.Domain.Archive.IArchiveDataSource>>();
			foreach (var track in Timeline.Tracks)
			{
				if (!dictionary.ContainsKey(track.Camera))
				{
					dictionary.Add(track.Camera, track.Archives);
				}
				else
				{
					// ToList makes a new list, so appending does not change the Archives sequence
					// of the track that was stored first.
					var list = dictionary[track.Camera].ToList();
					list.AddRange(track.Archives);
					dictionary[track.Camera] = list;
				}
			}

			_dialog.SetSourceAsync(dictionary);

			_dialog.SetPosition(Timeline.CursorTime);
			_dialog.Caption = StringResources.ArchivePanel_TimelineCursorPositioningDialogCaption;
			_dialog.Show(this);
			// Handlers are attached on every show; dialog_Closed detaches them again while keeping
			// the instance.
			_dialog.Closed += dialog_Closed;
			_dialog.PositionChanged += dialog_PositionChanged;

			// Target point is the panel's left edge at the cursor's height in the timeline, in
			// root coordinates; the dialog is moved left and up by its own size so its
			// bottom-right corner sits there.
			Point dialogCoords = this.ClientPointToRoot(new Point(0, Timeline.Location.Y + (int)Timeline.CursorOffset));
			dialogCoords.Offset(-_dialog.Width, -_dialog.Height);

			// If that puts the top at 10 px or less, it moves down by its height. Example: point
			// (500, 60), dialog 200×100 gives (300, −40), then (300, 60).
			if (dialogCoords.Y <= 10)
			{
				dialogCoords.Offset(0, _dialog.Height);
			}

			_dialog.Location = dialogCoords;

			ArchivePositionSelectorDialogOpen.Call(this);
		}

		private void timeline_SwitchToSearchMode(object sender, EventArgs e)
		{
			CallHelper.Call(this, SwitchToSearchMode);
		}

		private void timeline_AddBookmarkRequest(object sender, EventArgs e)
		{
			CallHelper.Call(this, AddBookmarkRequest);
		}

		private void timeline_RemoveRequest(object sender, DataEventArgs<Point> e)
		{
			RemoveRequest.Call(this, e.Data);
		}

		private void timeline_ReplicateRequest(object sender, DataEventArgs<Point> e)
		{
			ReplicateRequest.Call(this, e.Data);
		}

		/// <summary>
		/// Out-of-range indexes are ignored without logging; a row with no alert data in its Tag is
		/// logged as an error.
		/// </summary>
		private void eventsView_RowClicked(object sender, DataEventArgs<int> e)
		{
			if ((e.Data < 0) || (e.Data >= _eventsView.Rows.Count))
			{
				return;
			}

			IListViewRow selectedRow = _eventsView.Rows[e.Data];

			if (selectedRow != null)
			{
				var data = selectedRow.Tag as ITimelineTrackAlertEventData;
				if (data != null)
				{
					// Moves the cursor to the start of the clicked event's range and passes its
					// detector event data along.
					onCursorTimeChangeRequested(data.Range.Begin, data.AlertFlag.DetectorEventArgs);
					return;
				}
			}

			Log.Error(String.Format("Wrong row data, row - {0}", selectedRow));
		}

		/// <summary>
		/// An expanded panel takes the full width and a third of the panel height, by integer
		/// division: 600 px gives 200 px.
		/// </summary>
		private void eventPanel_CollapsedChanged(object sender, EventArgs e)
		{
			if (!_eventPanel.IsCollapsed)
			{
				_eventPanel.Size = new Size(Width, Height/3);
			}
		}

		#endregion Public Methods

		#region Private Methods

		private void timeline_CursorPositioningRequested(object sender, EventArgs e)
		{
			ShowArchivePositionSelectorDialog();
		}

		private void timeline_CursorTimeChangeRequested(object sender, KeyValueDataEventArgs<DateTime, bool> e)
		{
			// The timeline passes the requested time as Key and the drag flag as Value; no
			// detector data applies here.
			onCursorTimeChangeRequested(e.Key, byDrag: e.Value);
		}

		private void playControl_PlaySpeedChanging(object sender, EventArgs e)
		{
			// Before the play speed changes, the timeline range is moved so the cursor stays in
			// view.
			_timeline.UpdateRangeToMakeCursorVisible();
		}

		private void filterButton_Click(object sender, EventArgs e)
		{
			if (_eventFilterView.IsVisible)
			{
				hideEventFilterView();
			}
			else
			{
				showEventFilterView();
			}
		}

		private void eventFilter_SelectedFilterChanged(object sender, EventArgs e)
		{
			// The state is stored before EventFilterChanged is raised, so listeners reading
			// EventFilter get the new filter.
			_currentEventFilterState = _eventFilterView.SelectedFilter;
			_eventFilterStatusPane.UpdateFilterStatusPaneFromFilter(_currentEventFilterState);
			EventFilterChanged.Call(this);
		}

		private void dialog_PositionChanged(object sender, DataEventArgs<DateTime> e)
		{
			// Keeps the timeline's current span and selection; TimeRange.OneThirdToEnd builds the
			// new range from that span and the chosen time, and the cursor change event is raised.
			TimeRange shiftRange = TimeRange.OneThirdToEnd(Timeline.Range.Span, e.Data);
			SetCursorPositionParameters(e.Data, shiftRange, Timeline.Selection, true);
		}

		/// <summary>
		/// Only detaches handlers; the dialog instance stays in _dialog for the next show.
		/// </summary>
		private void dialog_Closed(object sender, EventArgs e)
		{
			if (_dialog != null)
			{
				_dialog.Closed -= dialog_Closed;
				_dialog.PositionChanged -= dialog_PositionChanged;
			}
			else
			{
				Log.Error("Unexpected 'sender' in the timelineCursorPositioningDialog_Closed event handler.");
			}
		}

		void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
		{
			// Nothing is done while the panel is disabled or after another handler has taken the
			// key.
			if (!IsEnabled || e.IsHandled)
			{
				return;
			}

			Keys keyData = e.Key.KeyData;

			// Only exact Ctrl+Space or Alt+Space, with no other modifier, goes to the timeline and
			// is marked handled.
			if (((keyData == (Keys.Space | Keys.Control)) || (keyData == (Keys.Space | Keys.Alt))))
			{
				_timeline.ProcessKeyDown(e.Key);
				e.IsHandled = true;

				return;
			}

			// Every other key goes to the play control and is not marked handled here.
			_playControl.ProcessKeyDown(e.Key);
		}

		private void showEventFilterView()
		{
			if (_eventFilterView.IsVisible)
			{
				return;
			}

			// The view lives in the root pane and is placed with root coordinates taken from the
			// filter button.
			GetRootPane().Controls.Add(_eventFilterView);
			Point filterButtonPoint = this._filterButton.ClientPointToRoot(Point.Empty);
			int maxLabelWith = _eventFilterView.MaxLabelWidth;
			// The view's right edge meets the button's left edge and its top lines up with the
			// button's. Example: button at (400, 700), MaxLabelWidth 120 gives location (250, 700)
			// and size 150×228.
			_eventFilterView.Location = new Point(filterButtonPoint.X - maxLabelWith - 30, filterButtonPoint.Y);
			_eventFilterView.Size = new Size(_eventFilterView.MaxLabelWidth + 30, 228);
			_eventFilterView.IsVisible = true;
		}

		private void hideEventFilterView()
		{
			_eventFilterView.IsVisible = false;
			// Removing it from the root pane lets the next show add it again.
			GetRootPane().Controls.Remove(_eventFilterView);
		}

		/// <summary>
		/// Single point that raises CursorTimeChangeRequested; by default there is no detector data
		/// and the change is not a drag.
		/// </summary>
		private void onCursorTimeChangeRequested(DateTime cursorTimeRequest, DetectorEventArgs data = null, bool byDrag = false)
		{
			CursorTimeChangeRequested.Call(this, Tuple.Create(cursorTimeRequest, data, byDrag));
		}

		void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
		{
			if (!_eventFilterView.IsVisible)
			{
				return;
			}

			// The filter button is excluded because its own click toggles the view: hiding on
			// mouse-down there would make the following click reopen it.
			if ((!_eventFilterView.Bounds.Contains(e.Location)) && (e.ControlWithMouse != _filterButton))
			{
				hideEventFilterView();
			}
		}

		/// <summary>
		/// Subscribes to hot-key commands through the service-located manager;
		/// unsubscribeFromGlobalEvents detaches the same handler.
		/// </summary>
		private void subscribeToGlobalEvents()
		{
			ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
		}

		private void unsubscribeFromGlobalEvents()
		{
			// The manager is looked up again here and detached only when the lookup returns one.
			IHotKeysInputManager hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
			if (hotKeysInputManager != null)
			{
				hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
			}
		}

		private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
		{
			// Commands are ignored unless this panel's root form is the active form, so panels in
			// other windows don't react.
			if (GetRootPane() == null || GetRootPane().PeerContainer.FindForm() != Form.ActiveForm)
			{
				return;
			}

			var openEvPanelCommand = dataEventArgs.Command as Joystick.HotKeyComands.ArchCommands.OpenEventPanel;
			if (openEvPanelCommand != null)
			{
				_eventPanel.IsCollapsed = !_eventPanel.IsCollapsed;
				// The handler is called directly to size the panel after the toggle; it does not
				// read its arguments, so null is passed.
				eventPanel_CollapsedChanged(this, null);
			}

			var showCalendarCommand = dataEventArgs.Command as Joystick.HotKeyComands.ArchCommands.ShowCalendar;
			if (showCalendarCommand != null)
			{
				processShowCalendar();
			}
		}

		private void processShowCalendar()
		{
			// A dialog with no Parent counts as closed and is shown again, which still does
			// nothing when there are no tracks; an open dialog is closed.
			if (ArchivePositionSelectorDialog == null || ArchivePositionSelectorDialog.Parent == null)
			{
				ShowArchivePositionSelectorDialog();
			}
			else
			{
				ArchivePositionSelectorDialog.Close();
			}
		}
		#endregion Private Methods
	}
}
