/*
 * A vertical archive timeline control: a time scale pinned to the right edge with a slider at the
 * bottom, a tracks area to its left where per-camera track UIs are laid out as narrow columns, and
 * a toggle button that opens a popup of actions. Tracks live in a concurrent dictionary keyed by
 * track id. SetTrackUICollection merges, sizes, titles and repositions them, while
 * UpdateTrackUICollection only refreshes segments and flags of known tracks. Cursor time, range
 * and selection feed the scale; changes recompute the selection rectangle, the tracks area and the
 * visibility of the more-action button, and raise events to the owner. Mouse and key input goes to
 * the selection strategy first and falls back to the base timeline. The strategy only exists after
 * Initialize, and input handling, Dispose and updateExportButton all dereference it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
	public class ArchiveTimeline : AbstractTimeline<IArchiveTimeScale>, IArchiveTimeline
	{
		/// <summary>
		/// Action events raised by the popup buttons; each click handler collapses the popup before
		/// raising. RemoveRequest and ReplicateRequest carry the root-space point at the
		/// bottom-right corner of the more-action button.
		/// </summary>
		public event EventHandler ExportToFileRequest;
		public event EventHandler SwitchToSearchMode;
		public event EventHandler AddBookmarkRequest;
		public event DataEventHandler<Point> RemoveRequest;
		public event DataEventHandler<Point> ReplicateRequest;

		/// <summary>
		/// Raised when the slider is clicked without a drag.
		/// </summary>
		public event EventHandler CursorPositioningRequested;
		/// <summary>
		/// Carries Scale.IsItFinal each time a changed cursor time has been applied to the scale.
		/// </summary>
		public event DataEventHandler<bool> CursorTimeChanged;

		/// <summary>
		/// Skin identifiers handed to the controls factory when each child control is created; the
		/// slider and its two label ids all go to CreateSlider.
		/// </summary>
		public const string MORE_ACTION_BUTTON_SKIN_ID = "{6590D0CF-FC30-44DA-8F49-61D243BAB424}";

		public const string MORE_ACTION_CONTAINER_SKIN_ID = "{8E75F2E2-2740-4CAF-800C-411BD3607A46}";

		public const string MORE_ACTION_SPLITTER_SKIN_ID = "{FD92D249-D280-4B7A-AEF5-8CD3F4A85469}";

		public const string ADDITIONAL_BUTTON_SKIN_ID = "{49681950-59BB-4AFA-BC41-CD5FDED5F397}";

		public const string BOOKMARK_BUTTON_SKIN_ID = "{8D1E0DD8-F2C6-4F63-B71B-135B9712E3BA}";

		public const string EXPORT_BUTTON_SKIN_ID = "{F283F527-571B-40B3-B80B-23A4FE6039CD}";

		public const string REPLICATE_BUTTON_SKIN_ID = "{D61AB03E-EF00-4BF0-B099-F4BB374FDE50}";

		public const string SEARCH_BUTTON_SKIN_ID = "{349C6CC4-BDD4-48C0-97ED-1486A71B1A34}";

		public const string REMOVE_BUTTON_SKIN_ID = "{1FD3858C-265F-4EB9-B451-417DD341DE2C}";

		public const string TIME_SLIDER_LABEL_SKIN_ID = "{4F529FAB-FA7B-4373-95CD-E9C67D3CAF04}";

		public const string DATE_SLIDER_LABEL_SKIN_ID = "{0B079B7D-1A71-4B87-AB1D-06CAD9B4547A}";

		public const string ARCHIVE_TIMELINE_SLIDER_SKIN_ID = "{F49F1AF8-5BBC-47c1-87E1-64BC31ADFE9D}";

		/// <summary>
		/// Upper bound in pixels for the horizontal step between adjacent track columns; the step
		/// shrinks when the tracks area cannot fit all tracks at this spacing.
		/// </summary>
		private const int TRACK_INTERVAL = 22;

		/// <summary>
		/// Used both as DefaultPanelWidth and as the initial width; setSize later resizes to
		/// DefaultPanelWidth.
		/// </summary>
		private const int DEFAULT_TIMELINE_WIDTH = 180;

		/// <summary>
		/// Null until Initialize builds it from a strategy builder.
		/// </summary>
		private ISelectionChangeStrategy _selectionChangeStrategy;

		/// <summary>
		/// Guid.Empty until assigned; it may name an id absent from _tracks, in which case
		/// selecting only repaints.
		/// </summary>
		private Guid _selectedTrackId;

		private IArchiveTimelineStyle _style;

		private readonly IArchiveTimelineRenderer _renderer;

		/// <summary>
		/// Cached result of updateSelectionBounds in client coordinates, spanning the full client
		/// width.
		/// </summary>
		private Rectangle _selectionBounds;

		/// <summary>
		/// Concurrent map from TrackId to track UI; the Title of each entry is added to Controls,
		/// and mergeTracksWith removes it again when the track leaves.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, IArchiveTrackUi> _tracks;

		private readonly ToolTipManager _toolTipManager;

		private TimeRange _selection;

		private readonly IToggleButton _moreActionButton;

		private readonly IVerticalPopupContainer _moreActionPopup;

		private readonly ISimpleButton _bookmarkButton;

		private readonly ISimpleButton _exportButton;

		private readonly ISimpleButton _replicateButton;

		private readonly ISimpleButton _searchButton;

		private readonly ISimpleButton _additionalButton;

		private readonly ISimpleButton _removeButton;

		private readonly IImageBox _moreActionSplitter;

		private readonly Contracts.Factories.IUIControlsFactory _factory;

		/// <summary>
		/// Changed only through UpdateMonitoringMode; updateMoreActionState reads its editing and
		/// searching flags to decide what the popup may show.
		/// </summary>
		private MonitorViewMode _monitorViewMode;

		/// <summary>
		/// Creates every child control through the factory and wires its events. Only the scale,
		/// slider and more-action button become children here; the action buttons and splitter are
		/// placed in the popup later by updateMoreActionState.
		/// </summary>
		public ArchiveTimeline(IArchiveTimelineRenderer renderer, Contracts.Factories.IUIControlsFactory controlsFactory, string skinId)
			: base(skinId, renderer, controlsFactory)
		{
			_factory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
			_renderer = Guard.ArgumentNotNull(renderer, "renderer");
			// Installs a SpringLayout; setConstraints and mergeTracksWith both depend on Layout
			// being a SpringLayout.
			SpringLayout springLayout = (SpringLayout)(Layout = new SpringLayout());
			_tracks = new ConcurrentDictionary<Guid, IArchiveTrackUi>();
			// Slider resizes feed back into the scale width through slider_SizeChanged.
			base.Slider = ((IGraphicControlsFactory)controlsFactory).CreateSlider(ARCHIVE_TIMELINE_SLIDER_SKIN_ID, true, DATE_SLIDER_LABEL_SKIN_ID, TIME_SLIDER_LABEL_SKIN_ID);
			((ILayoutableControl)base.Slider).SizeChanged += slider_SizeChanged;
			Scale = ((IGraphicControlsFactory)controlsFactory).CreateArchiveTimeScale("");
			// Scale bounds changes recompute the tracks area, the selection rectangle and, if
			// needed, the shared scale and slider width.
			Scale.ScaleBoundsChanged += scale_ScaleBoundsChanged;
			_moreActionButton = ((IGraphicControlsFactory)controlsFactory).CreateSimpleToggleButton(MORE_ACTION_BUTTON_SKIN_ID);
			((IMouseSupport)_moreActionButton).ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_MoreAction_ToolTipTitle;
			_moreActionButton.CheckedChanged += moreActionButton_CheckedChanged;
			Controls.Add(_moreActionButton);
			_moreActionPopup = ((IGraphicControlsFactory)controlsFactory).CreateVerticalPopupContainer(MORE_ACTION_CONTAINER_SKIN_ID);
			((IGraphicControl)_moreActionPopup).Layer = ((IGraphicControlsFactory)_factory).LayerFactory.GetDialogLayer();
			_moreActionPopup.StateChanged += moreActionContainer_StateChanged;
			((IVerticalContainer)_moreActionPopup).WidthConstraint = true;
			_bookmarkButton = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(BOOKMARK_BUTTON_SKIN_ID);
			_bookmarkButton.Text = StringResources.TimelinePanel_BookmarkButton_Text;
			_bookmarkButton.Click += bookmarkButton_Click;
			_exportButton = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(EXPORT_BUTTON_SKIN_ID);
			_exportButton.Text = StringResources.TimelinePanel_ExportButton_Text;
			_exportButton.Click += exportButton_Click;
			_replicateButton = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(REPLICATE_BUTTON_SKIN_ID);
			_replicateButton.Text = StringResources.TimelinePanel_ReplicationButton_Text;
			_replicateButton.Click += replicateButton_Click;
			_searchButton = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(SEARCH_BUTTON_SKIN_ID);
			_searchButton.Text = StringResources.Global_ArchiveSearch_Title;
			_searchButton.Click += searchButton_Click;
			_moreActionSplitter = ((IGraphicControlsFactory)controlsFactory).CreateImageBox(MORE_ACTION_SPLITTER_SKIN_ID);
			// Carries no text; clicking it swaps itself for the remove button inside the popup.
			_additionalButton = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(ADDITIONAL_BUTTON_SKIN_ID);
			_additionalButton.Click += expandButton_Click;
			_removeButton = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(REMOVE_BUTTON_SKIN_ID);
			_removeButton.Text = StringResources.TimelinePanel_DeleteButton_Text;
			_removeButton.Click += removeButton_Click;
			Controls.Add(Scale);
			Controls.Add(base.Slider);
			IsFocusable = true;
			DefaultPanelWidth = DEFAULT_TIMELINE_WIDTH;
			Size = new Size(DEFAULT_TIMELINE_WIDTH, 0);
			_toolTipManager = new ToolTipManager(this);
			base.Name = "ArchiveTimeline";
			// The more-action button was added before the scale and slider, so it is raised above
			// them here.
			BringToFrontMoreActionButton();
			setConstraints();
		}

		/// <summary>
		/// Builds the selection strategy from this timeline and the factory. It must run before any
		/// mouse, key or scene processing, before Dispose, and before anything calls
		/// updateExportButton.
		/// </summary>
		public void Initialize(ISelectionChangeStrategyBuilder strategyBuilder)
		{
			_selectionChangeStrategy = strategyBuilder.Build(this, (IGraphicControlsFactory)_factory);
		}

		public IArchiveTimelineStyle Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = Guard.ArgumentNotNull(value, "value");
			}
		}

		/// <summary>
		/// Deselects the old track, selects the new one, then lays tracks out again, because the
		/// layout can show only the selected track and title visibility depends on IsSelected.
		/// </summary>
		public Guid SelectedTrackId
		{
			get
			{
				return _selectedTrackId;
			}
			set
			{
				if (!(_selectedTrackId == value))
				{
					selectTrack(_selectedTrackId, isSelected: false);
					_selectedTrackId = value;
					selectTrack(_selectedTrackId, isSelected: true);
					updateTracksLocation();
				}
			}
		}

		public ShiftRotation ShiftRotation
		{
			get
			{
				return Scale.ShiftRotation;
			}
			set
			{
				if (Scale.ShiftRotation != value)
				{
					Scale.ShiftRotation = value;
				}
			}
		}

		/// <summary>
		/// When true, the slider shows the Selection range; otherwise it shows the cursor date.
		/// </summary>
		public bool ShowSelectionOnSlider { private get; set; }

		public override DateTime CursorTime
		{
			get
			{
				return Scale.CursorTime;
			}
			// The equality test runs on the calling thread, while the scale update, slider refresh
			// and event go through AsyncMarshalToUiIfRequired.
			protected set
			{
				if (Scale.CursorTime != value)
				{
					CallHelper.AsyncMarshalToUiIfRequired(delegate
					{
						Log.Trace("Set CursorTime to new value " + ((DateTime)value).ToShortString());
						Scale.CursorTime = value;
						// The slider is touched only once the scale has a positive laid-out
						// height; before that only the more-action button visibility and the event
						// are updated.
						if (Scale.ScaleBounds.Height > 0)
						{
							if (ShowSelectionOnSlider)
							{
								base.Slider.SetTimeRange(Selection);
							}
							else
							{
								base.Slider.SetDateTime(CursorTime);
							}
							UpdateSliderLocationAndVisibility();
						}
						updateExportButton();
						onCursorTimeChanged();
					});
				}
			}
		}

		/// <summary>
		/// Position of the cursor along the scale axis, which is the Y coordinate used by
		/// OnSliderLocationChanged and updateSelectionBounds.
		/// </summary>
		public override float CursorOffset
		{
			get
			{
				return Scale.GetScaleOffsetForTime(CursorTime);
			}
		}

		public TimeRange Selection
		{
			get
			{
				return _selection;
			}
			// Rebuilds the popup state and the selection rectangle only when the value actually
			// changes.
			set
			{
				if (!(_selection == value))
				{
					_selection = value;
					updateMoreActionState();
					updateSelectionBounds();
				}
			}
		}

		public Rectangle SelectionBounds
		{
			get
			{
				return _selectionBounds;
			}
		}

		public IEnumerable<IArchiveTrackUi> Tracks
		{
			get
			{
				return _tracks.Values;
			}
		}

		public int DefaultPanelWidth { get; set; }

		/// <summary>
		/// Moves the range only when the cursor time is set (not MinValue), lies outside Range and
		/// no layout pass is pending; Range.OneThirdToEnd builds the new range around the cursor
		/// time.
		/// </summary>
		public void UpdateRangeToMakeCursorVisible()
		{
			if (CursorTime != DateTime.MinValue && (CursorTime > Range.End || CursorTime < Range.Begin) && !IsLayoutDirty)
			{
				Range = Range.OneThirdToEnd(CursorTime);
			}
		}

		/// <summary>
		/// Despite its name, this controls the visibility of the more-action button. The button
		/// shows only when the control is enabled, the cursor lies inside Range, and the strategy
		/// permits range selection. Nothing is done while the timeline is hidden, which is why
		/// OnVisibleChanged re-runs it.
		/// </summary>
		private void updateExportButton()
		{
			if (IsVisible)
			{
				((IGraphicControl)_moreActionButton).IsVisible = IsEnabled && Range.IsInRange(CursorTime) && _selectionChangeStrategy.HasPermissionToSelectRange;
			}
		}

		protected override void OnEnabledChanged()
		{
			updateExportButton();
			base.OnEnabledChanged();
		}

		protected override void OnVisibleChanged()
		{
			updateExportButton();
			base.OnVisibleChanged();
		}

		/// <summary>
		/// Merging first makes _tracks hold exactly the ids in update. Titles are added before
		/// updateTracksLocation, which sets their locations and visibility. For ids that already
		/// existed, the stored instance is kept.
		/// </summary>
		public void SetTrackUICollection(IEnumerable<IArchiveTrackUi> update)
		{
			Guard.ArgumentNotNull(update, "update");
			mergeTracksWith(update);
			setSize();
			addTitles(update);
			updateTracksLocation();
			InvalidateControl();
			InvalidateLayout();
		}

		/// <summary>
		/// Refreshes segments and flags only for ids already in _tracks and ignores unknown ids.
		/// There is no relayout, only a repaint.
		/// </summary>
		public void UpdateTrackUICollection(IEnumerable<IArchiveTrackUi> tracks)
		{
			Guard.ArgumentNotNull(tracks, "tracks");
			foreach (IArchiveTrackUi track in tracks)
			{
				if (_tracks.TryGetValue(track.TrackId, out var value))
				{
					value.UpdateSegments(track.Segments);
					value.UpdateFlags(track.Flags);
				}
			}
			InvalidateControl();
		}

		public void BringToFrontMoreActionButton()
		{
			Controls.BringToFront(_moreActionButton);
		}

		/// <summary>
		/// An empty range keeps the current Range. Range and Selection are set before the cursor
		/// time so that the cursor setter's slider refresh sees the new selection.
		/// </summary>
		public void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, TimeRange selection)
		{
			if (range != TimeRange.Empty)
			{
				Range = range;
			}
			Selection = selection;
			SetCursorTime(cursorTime, false);
		}

		public int GetWidth()
		{
			return DefaultPanelWidth;
		}

		public MonitorViewMode ViewMode
		{
			get
			{
				return _monitorViewMode;
			}
		}

		/// <summary>
		/// Re-evaluates the popup against the new mode; for example, the search button is left out
		/// while searching.
		/// </summary>
		public void UpdateMonitoringMode(MonitorViewMode mode)
		{
			_monitorViewMode = mode;
			updateMoreActionState();
		}

		/// <summary>
		/// Places the more-action button at x = 4 and 30 pixels below the cursor offset; an offset
		/// of 120.4 rounds to y = 150.
		/// </summary>
		protected override void OnSliderLocationChanged()
		{
			_moreActionButton.Location = new Point(4, (int)Math.Round(CursorOffset + 30f));
			updateMoreActionState();
			updateExportButton();
			base.OnSliderLocationChanged();
		}

		/// <summary>
		/// Treats the Empty, VoidRange and Eternity sentinels, and any range whose Begin is not
		/// before its End, as no selection.
		/// </summary>
		private bool selectionRangeNotEmpty()
		{
			if (Selection != TimeRange.Empty && Selection != TimeRange.VoidRange && Selection != TimeRange.Eternity)
			{
				return Selection.Begin < Selection.End;
			}
			return false;
		}

		/// <summary>
		/// Fills and expands the popup only when it is collapsed, the toggle is on and no layout or
		/// immersion editing is active. It collapses the popup when it is expanded but the toggle
		/// is off, and leaves the contents untouched in every other state. Constraints are reset in
		/// all cases.
		/// </summary>
		private void updateMoreActionState()
		{
			bool isImmersionEditing = _monitorViewMode.IsImmersionEditing;
			bool isEditing = _monitorViewMode.IsLayoutEditing || isImmersionEditing;
			if (_moreActionPopup.PopupState == PopupPanelState.Collapsed && _moreActionButton.IsToggleOn && !isEditing)
			{
				List<IGraphicControl> popupButtons = new List<IGraphicControl>();
				if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.eBookmarkAccess_manage))
				{
					popupButtons.Add(_bookmarkButton);
				}
				if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.eFeatureAccess_exportVideo))
				{
					popupButtons.Add(_exportButton);
					// Distinct archive names across all tracks; the replicate button appears only
					// if some track's camera reports on-demand replications for them.
					string[] sourceArchives = (from ar in Tracks.SelectMany((IArchiveTrackUi o) => o.Archives)
						select ar.Name).Distinct().ToArray();
					if (Tracks.SelectMany((IArchiveTrackUi track) => track.Camera.GetOnDemandReplications(sourceArchives)).Any())
					{
						popupButtons.Add(_replicateButton);
					}
				}
				if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.eFeatureAccess_ArchiveSearch) && !_monitorViewMode.IsSearching)
				{
					popupButtons.Add(_searchButton);
				}
				// Removal needs an update permission and a non-empty selection. If other buttons
				// are already listed, the splitter and the additional button stand in for remove
				// until the additional button is clicked.
				if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.eFeatureAccess_updateArchive) && selectionRangeNotEmpty())
				{
					if (popupButtons.Any())
					{
						popupButtons.AddRange(new IGraphicControl[2] { _moreActionSplitter, _additionalButton });
					}
					else
					{
						popupButtons.Add(_removeButton);
					}
				}
				_moreActionPopup.RemoveAllControls();
				_moreActionPopup.AddControls(popupButtons);
				_moreActionPopup.Expand(this, _moreActionButton);
			}
			else if (_moreActionPopup.PopupState == PopupPanelState.Expanded && !_moreActionButton.IsToggleOn)
			{
				_moreActionPopup.Collapse();
			}
			setConstraints();
		}

		/// <summary>
		/// Snaps a time to a flag on the selected track that lies within half the alarm flag height
		/// around its offset. With a height of 16 and an offset of 200, flags between 192 and 208
		/// match. The first child flag's date wins, otherwise the time at the flag's offset is
		/// used; with no match, or no selected track in _tracks, the input is returned unchanged.
		/// </summary>
		protected override DateTime CorrectChangePositionWithPrecise(DateTime time)
		{
			if (_tracks.TryGetValue(SelectedTrackId, out var value))
			{
				float scaleOffsetForTime = Scale.GetScaleOffsetForTime(time);
				IFlagUI flagUI = value.HasFlagInOffsetRange(scaleOffsetForTime - Style.FlagAlarm.Height / 2f, scaleOffsetForTime + Style.FlagAlarm.Height / 2f);
				if (flagUI != null)
				{
					if (flagUI.ChildFlagDatas != null && flagUI.ChildFlagDatas.Any())
					{
						return flagUI.ChildFlagDatas.First().Date;
					}
					return Scale.GetTimeForOffset(flagUI.Offset);
				}
			}
			return time;
		}

		/// <summary>
		/// Falls back to 0 while no Style is assigned.
		/// </summary>
		protected override float SliderYOffset
		{
			get
			{
				return Style?.SliderYOffset ?? 0f;
			}
		}

		/// <summary>
		/// The base control draws first, then the renderer draws the background and the timeline
		/// content over it.
		/// </summary>
		protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
			base.OnDraw(graphics, selector);
			_renderer.DrawBackground(this);
			_renderer.Draw(this);
		}

		/// <summary>
		/// Disposes the scale, the strategy, the renderer, the tooltip manager, the popup buttons,
		/// the splitter and the popup before the base control.
		/// </summary>
		public override void Dispose()
		{
			Scale.Dispose();
			_selectionChangeStrategy.Dispose();
			_renderer.Dispose();
			_toolTipManager.Dispose();
			_bookmarkButton?.Dispose();
			_exportButton?.Dispose();
			_replicateButton?.Dispose();
			_searchButton?.Dispose();
			_additionalButton?.Dispose();
			_removeButton?.Dispose();
			_moreActionSplitter?.Dispose();
			_moreActionPopup?.Dispose();
			base.Dispose();
		}

		protected override void OnSkinApplied()
		{
			((IGraphicControlRenderer)_renderer).InvalidateStyle();
			InvalidateControl();
			base.OnSkinApplied();
		}

		/// <summary>
		/// If the strategy consumed the release, the base path that keeps the cursor position is
		/// used instead of the normal one. The event is always trapped.
		/// </summary>
		public override void ProcessMouseUp(ChainedMouseEventArgs e)
		{
			if (!_selectionChangeStrategy.ProcessMouseUp(e))
			{
				base.ProcessMouseUp(e);
			}
			else
			{
				ProcessMouseUpNoChangeCursor(e);
			}
			e.Trapped = true;
		}

		public override void ProcessMouseDown(ChainedMouseEventArgs e)
		{
			// The base handler runs when the strategy did not consume the press, or when the Y
			// position matches the cursor time, so the cursor can still be grabbed there.
			if (!_selectionChangeStrategy.ProcessMouseDown(e) || IsPointAssociateWithTime(CursorTime, e.Y))
			{
				base.ProcessMouseDown(e);
			}
			e.Trapped = true;
		}

		/// <summary>
		/// Returns true when the strategy consumed the key; otherwise the base handler decides.
		/// </summary>
		public override bool ProcessKeyDown(KeyEventArgs e)
		{
			if (!_selectionChangeStrategy.ProcessKeyDown(e))
			{
				return base.ProcessKeyDown(e);
			}
			return true;
		}

		public override void ProcessMouseWheel(ChainedMouseEventArgs e)
		{
			// The scale handles the wheel first, and the event is trapped before the base handler
			// sees it.
			Scale.ProcessMouseWheel(e);
			e.Trapped = true;
			base.ProcessMouseWheel(e);
		}

		protected override void ProcessPrepareScene()
		{
			_selectionChangeStrategy.PrepareScene();
			base.ProcessPrepareScene();
		}

		public override void ProcessMouseMove(ChainedMouseEventArgs e)
		{
			_selectionChangeStrategy.ProcessMouseMove(e);
			base.ProcessMouseMove(e);
			// Only while the mouse is not captured: a vertical-resize cursor shows over the
			// selection's begin or end row, and the default cursor shows elsewhere.
			if (!Capture)
			{
				if (IsPointAssociateWithTime(Selection.Begin, e.Y) || IsPointAssociateWithTime(Selection.End, e.Y))
				{
					this.SetCursor(Cursors.SizeNS);
				}
				else
				{
					this.SetCursor(Cursors.Default);
				}
				e.Trapped = true;
			}
		}

		protected override void OnClientSizeChanged()
		{
			updateBounds();
			base.OnClientSizeChanged();
		}

		/// <summary>
		/// The end of a slider drag does not request cursor positioning.
		/// </summary>
		protected override void OnSliderMouseClick(bool wasDrag = false)
		{
			if (!wasDrag)
			{
				onCursorPositioningRequested();
			}
		}

		/// <summary>
		/// A new scale range moves the selection rectangle and can bring the cursor into or out of
		/// range, which changes the more-action button visibility.
		/// </summary>
		protected override void OnScaleRangeChanged(EventArgs e)
		{
			updateSelectionBounds();
			updateExportButton();
			base.OnScaleRangeChanged(e);
		}

		private void moreActionButton_CheckedChanged(object sender, EventArgs e)
		{
			updateMoreActionState();
		}

		/// <summary>
		/// slider_SizeChanged and scale_ScaleBoundsChanged keep the scale and slider widths equal.
		/// setNewScaleWidth compares again before resizing the slider, so the mutual updates stop
		/// once the widths match.
		/// </summary>
		private void slider_SizeChanged(object sender, EventArgs e)
		{
			if (Scale.Width != base.Slider.Width)
			{
				setNewScaleWidth(base.Slider.Width);
			}
		}

		private void scale_ScaleBoundsChanged(object sender, EventArgs e)
		{
			updateBounds();
			if (Scale.ScaleBounds.Width != base.Slider.Width)
			{
				setNewScaleWidth(Scale.ScaleBounds.Width);
			}
		}

		private void expandButton_Click(object sender, EventArgs e)
		{
			hideExpandButton();
		}

		/// <summary>
		/// When the popup reports that it has collapsed while the toggle is still on, the toggle is
		/// switched off so the button state follows the popup.
		/// </summary>
		private void moreActionContainer_StateChanged(object sender, EventArgs e)
		{
			if (_moreActionButton.IsToggleOn && _moreActionPopup.PopupState == PopupPanelState.Collapsed)
			{
				_moreActionButton.IsToggleOn = false;
			}
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			_moreActionPopup.Collapse();
			CallHelper.Call(this, ExportToFileRequest);
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			_moreActionPopup.Collapse();
			CallHelper.Call(RemoveRequest, this, getMoreActionButtonLocation());
		}

		private void replicateButton_Click(object sender, EventArgs e)
		{
			_moreActionPopup.Collapse();
			CallHelper.Call(ReplicateRequest, this, getMoreActionButtonLocation());
		}

		private void searchButton_Click(object sender, EventArgs e)
		{
			_moreActionPopup.Collapse();
			CallHelper.Call(this, SwitchToSearchMode);
		}

		private void bookmarkButton_Click(object sender, EventArgs e)
		{
			_moreActionPopup.Collapse();
			CallHelper.Call(this, AddBookmarkRequest);
		}

		/// <summary>
		/// The bottom-right corner of the more-action button, converted from client to root
		/// coordinates.
		/// </summary>
		private Point getMoreActionButtonLocation()
		{
			return ((IMouseSupport)this).ClientPointToRoot(new Point(_moreActionButton.Bounds.Right, _moreActionButton.Bounds.Bottom));
		}

		/// <summary>
		/// Swaps the additional button for the remove button and refreshes the popup constraints;
		/// the splitter stays in place.
		/// </summary>
		private void hideExpandButton()
		{
			_moreActionPopup.RemoveControl(_additionalButton);
			_moreActionPopup.AddControl(_removeButton);
			_moreActionPopup.UpdateContainerConstraints();
		}

		/// <summary>
		/// Discards the old constraints and rebuilds them: the slider's bottom is pinned to the
		/// panel's bottom, and the scale is pinned to the right, top and bottom. Does nothing if
		/// Layout is not a SpringLayout.
		/// </summary>
		private void setConstraints()
		{
			if (!(base.Layout is SpringLayout springLayout))
			{
				return;
			}
			springLayout.DiscardConstraints();
			springLayout.SetConstraint(Edge.Bottom, base.Slider, 0, Edge.Bottom, this);
			springLayout.SetConstraint(Edge.Right, Scale, 0, Edge.Right, this);
			springLayout.SetConstraint(Edge.Top, Scale, 0, Edge.Top, this);
			springLayout.SetConstraint(Edge.Bottom, Scale, 0, Edge.Bottom, this);
			InvalidateLayout();
		}

		/// <summary>
		/// Repaints even when the id is not in _tracks.
		/// </summary>
		private void selectTrack(Guid trackId, bool isSelected)
		{
			if (_tracks.TryGetValue(trackId, out var value))
			{
				value.Select(isSelected);
			}
			InvalidateControl();
		}

		/// <summary>
		/// Orders tracks by camera DisplayId, descending. The selected track, or the last one if
		/// none is selected, is the only one drawn while the first monitor view in the root pane
		/// has IsSearchingOn set; otherwise all tracks are drawn.
		/// </summary>
		private void updateTracksLocation()
		{
			IArchiveTrackUi[] orderedTracks = (from o in _tracks.Values
				orderby ((IFriendlyNamedComponent)o.Camera).DisplayId descending
				select o).ToArray();
			if (orderedTracks.Length == 0)
			{
				return;
			}
			List<IArchiveTrackUi> tracksToDraw = new List<IArchiveTrackUi>();
			IArchiveTrackUi selectedTrack = orderedTracks.FirstOrDefault((IArchiveTrackUi t) => t.IsSelected) ?? orderedTracks.Last();
			if (Parent?.GetRootPane().Controls.OfType<IVideoMonitorView>().FirstOrDefault() is IVideoMonitorView { IsSearchingOn: not false })
			{
				tracksToDraw.Add(selectedTrack);
			}
			else
			{
				tracksToDraw.AddRange(orderedTracks);
			}
			// With a 100-pixel area and 3 drawn tracks, the width is min(33, 10) = 10 and the step
			// is min(33, 22) = 22. The first column starts at 100 − 10 − 11 = 79, then 57, then
			// 35, moving leftward.
			int trackWidth = ((orderedTracks.Length != 0) ? Math.Min(TracksAreaBounds.Width / tracksToDraw.Count, 10) : 10);
			int trackStep = ((tracksToDraw.Count != 0) ? Math.Min(TracksAreaBounds.Width / tracksToDraw.Count, TRACK_INTERVAL) : TRACK_INTERVAL);
			int trackLocation = TracksAreaBounds.Right - trackWidth - trackStep / 2;
			foreach (IArchiveTrackUi track in tracksToDraw)
			{
				track.Location = trackLocation;
				track.Width = trackWidth;
				trackLocation -= trackStep;
				// A title shows for the selected track or when the step is at least the title's
				// width. It is centred over its column using the style's title width; with a title
				// width of 40, column 79 gets x = 79 − (20 − 5) = 64.
				track.Title.IsVisible = track.IsSelected || trackStep >= track.Title.Width;
				int x = track.Location - (Style.TrackTitleSize.Width / 2 - trackWidth / 2);
				track.Title.Location = new Point(x, 0);
			}
			// Tracks left out while searching collapse to zero location and width, and their
			// titles are hidden.
			foreach (IArchiveTrackUi hiddenTrack in orderedTracks.Where((IArchiveTrackUi t) => !tracksToDraw.Contains(t)))
			{
				hiddenTrack.Location = (hiddenTrack.Width = 0);
				hiddenTrack.Title.IsVisible = false;
				hiddenTrack.Title.Location = Point.Empty;
			}
		}

		/// <summary>
		/// Adds each title to Controls only once.
		/// </summary>
		private void addTitles(IEnumerable<IArchiveTrackUi> update)
		{
			foreach (IArchiveTrackUi item in update)
			{
				if (!Controls.Contains(item.Title))
				{
					Controls.Add(item.Title);
				}
			}
		}

		/// <summary>
		/// Ids no longer in update are removed: each title is taken out of the layout and Controls,
		/// and the track is disposed. Only ids that were not present before are added, so existing
		/// instances are kept, and TryAdd keeps the first of any duplicate ids.
		/// </summary>
		private void mergeTracksWith(IEnumerable<IArchiveTrackUi> update)
		{
			Dictionary<Guid, bool> oldTracks = _tracks.Values.ToDictionary((IArchiveTrackUi key) => key.TrackId, (IArchiveTrackUi value) => true);
			oldTracks.Keys.Where((Guid oldTrackId) => !update.Any((IArchiveTrackUi newTrack) => newTrack.TrackId == oldTrackId)).ForEach(delegate(Guid oldTrackId)
			{
				if (_tracks.TryRemove(oldTrackId, out var value))
				{
					((SpringLayout)Layout).RemoveLayoutControl(value.Title);
					Controls.Remove(value.Title);
					value.Dispose();
				}
			});
			(from newTrack in update
				where !oldTracks.ContainsKey(newTrack.TrackId)
				select newTrack).ForEach(delegate(IArchiveTrackUi newTrack)
			{
				_tracks.TryAdd(newTrack.TrackId, newTrack);
			});
		}

		/// <summary>
		/// The width always ends up as DefaultPanelWidth, and the current client height is kept.
		/// </summary>
		private void setSize()
		{
			int width = DefaultPanelWidth;
			Size = new Size(Math.Max(width, DefaultPanelWidth), ClientSize.Height);
		}

		/// <summary>
		/// Maps the selection ends to scale offsets and clamps them to the tracks area's vertical
		/// span. With a top of 20, a bottom of 400 and offsets 10 and 450, the rectangle gets y =
		/// 20 and height = 380.
		/// </summary>
		private void updateSelectionBounds()
		{
			int endOffset = (int)Math.Round(Scale.GetScaleOffsetForTime(Selection.End));
			int beginOffset = (int)Math.Round(Scale.GetScaleOffsetForTime(Selection.Begin));
			endOffset = MathHelper.FitToInterval(endOffset, TracksAreaBounds.Top, TracksAreaBounds.Bottom);
			beginOffset = MathHelper.FitToInterval(beginOffset, TracksAreaBounds.Top, TracksAreaBounds.Bottom);
			_selectionBounds = new Rectangle(0, beginOffset, ClientSize.Width, endOffset - beginOffset);
			InvalidateControl();
		}

		/// <summary>
		/// The area is the client width minus the scale width, clamped at 0, and it copies the
		/// scale bounds' vertical span; for example, 180 − 120 gives 60.
		/// </summary>
		private void updateTracksAreaBounds()
		{
			int tracksAreaWidth = ClientSize.Width - Scale.Width;
			if (tracksAreaWidth < 0)
			{
				tracksAreaWidth = 0;
			}
			TracksAreaBounds = new Rectangle(0, Scale.ScaleBounds.Top, tracksAreaWidth, Scale.ScaleBounds.Height);
			InvalidateControl();
		}

		private void updateBounds()
		{
			updateTracksAreaBounds();
			updateSelectionBounds();
		}

		/// <summary>
		/// Resizes the scale, makes the slider match it, then recomputes the tracks area and the
		/// track columns that depend on it.
		/// </summary>
		private void setNewScaleWidth(int width)
		{
			Scale.Size = new Size(width, Scale.Height);
			if (base.Slider.Width != Scale.Width)
			{
				base.Slider.Size = new Size(width, base.Slider.Height);
			}
			updateTracksAreaBounds();
			updateTracksLocation();
			InvalidateControl();
		}

		private void onCursorTimeChanged()
		{
			CallHelper.Call(CursorTimeChanged, this, Scale.IsItFinal);
		}

		private void onCursorPositioningRequested()
		{
			CallHelper.Call(CursorPositioningRequested, this);
		}

		protected override FragmentProvider UIAProviderFabric()
		{
			return new GraphicControl_UIAProvider(this);
		}

		/// <summary>
		/// Adds timeline-specific values to the base diagnostic help text.
		/// </summary>
		public override HelpText HelpText
		{
			get
			{
				HelpText helpText = base.HelpText;
				helpText.AddValue("Range", Range);
				helpText.AddValue("CurrentDateTimeOffset", CurrentDateTimeOffset);
				helpText.AddValue("CursorOffset", CursorOffset);
				helpText.AddValue("TimeScalePrecision", TimeScalePrecision);
				helpText.AddValue("SelectedTrackId", SelectedTrackId);
				helpText.AddValue("Selection", Selection);
				return helpText;
			}
		}

		/// <summary>
		/// Appends every track UI to the base child list for UI Automation.
		/// </summary>
		public override List<IUIAProviderSupport> UIAChildControls
		{
			get
			{
				List<IUIAProviderSupport> uIAChildControls = base.UIAChildControls;
				uIAChildControls.AddRange(Tracks);
				return uIAChildControls;
			}
		}
	}
}
