/*
 * Shows fragment search results as a grid of thumbnails in a scroll panel. Above the grid sit a
 * progress label and an animated logo; below it sit a thumbnail-size slider, a zoom-on-object
 * toggle and a preview-offset slider. AddThumbnail stores each item in a concurrent dictionary
 * keyed by Identity and pushes the identity into a Reactive buffer; each non-empty 500 ms batch
 * reaches addThumbnailsToPanel, which inserts the items into the panel in SortBy order. Size,
 * clear-button and UI-option changes all lead to setControlToolbarSize, which pins the panel size
 * and then recomputes thumbnail size and ItemCount. Clicks, double clicks and hot-key navigation
 * move or report the selected thumbnail, and thumbnails far from the visible range have their
 * content cleared.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Thumbnails live in two places: _thumbnails holds every added item, and the scroll panel
    /// holds only those already placed. An item can sit in the dictionary while its identity still
    /// waits in the buffer.
    /// </summary>
    public class SearchResultView : Widget.Widget, ISearchResultView
    {
        #region Constants

        public const string ZOOM_ALERT_BUTTON_SKIN_ID = "{15929729-7506-45A8-A5C9-34E114661411}";
        public const string SCROLL_PANEL_SKIN_ID = "{7B908336-5906-4BAA-9F09-5EE4C8A170F0}";
        public const string PROGRESS_LABEL_SKIN_ID = "{024CADE8-40CF-4BFE-84F7-6D3EC7E2A36B}";
        public const string SEARCH_INFORMATION_LABEL_SKIN_ID = "{B48D0BE1-40FB-4044-B8EB-B26DB71B7700}";
        public const string SIZE_CONTROL_SKIN_ID = "{8EF13743-C9E7-4DA7-993F-08BB2F3D8DAF}";

        public const string ZOOM_IN_THUMBNAIL_BUTTON_SKIN_ID = "{19ff96dc-b502-4bdd-b0fa-66b626998b69}";
        public const string ZOOM_OUT_THUMBNAIL_BUTTON_SKIN_ID = "{047731c4-124e-4bb6-9cf8-5d1980438536}";
        public const string ZOOM_IN_TIME_BUTTON_SKIN_ID = "{A8D42DE3-F617-4076-A8C0-523F92E4279D}";
        public const string ZOOM_OUT_TIME_BUTTON_SKIN_ID = "{AB975B37-647E-4C95-95CA-793D0FE3B6A7}";
        
        /// <summary>
        /// Height over width: a 200 px wide thumbnail gets (int)(200 * 0.6923077) = 138 px of
        /// height, and a fixed height of 90 gives a width of 130.
        /// </summary>
        private const float THUMBNAIL_ASPECT_RATIO = 0.6923077f;
        private const float MIN_VISIBLE_VERTICAL_THUMBNAIL_PART_TO_SHOW_RESULTS_ROW = 0.75f;
        /// <summary>
        /// Used in thumbnail_VisibleChanged: content is kept within five visible-counts of the
        /// visible range, and a clearing pass runs only after the hidden index has moved more than
        /// 100 places.
        /// </summary>
        private const int THUMBNAIL_TO_CLEAR_TEXTURE_PAGE = 5;
        private const int THUMBNAIL_TO_CLEAR_TEXTURE_INDEX_DIFF = 100;

        /// <summary>
        /// Буферизуем добавление новых миниатюр для уменьшения нагрузки на UI-поток
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        #endregion Constants

        #region Fields

        private readonly IScrollPanel _scrollPanel;
        private readonly SpringLayout _layout;
        private readonly ILabel _progressLabel;
        private readonly IImageBox _loadingLogo;
        private readonly ILabel _searchInformation;

        private readonly IDiscreteSlider _sizeControl;
        private readonly IDiscreteSlider _previewControl;
        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton.IToggleButton _zoomButton;

        private readonly ISimpleButton _clearButton;

        private readonly ConcurrentDictionary<Guid, ISearchFragmentThumbnail> 
            _thumbnails = new ConcurrentDictionary<Guid, ISearchFragmentThumbnail>();

        /// <summary>
        /// Emits the identity of each newly stored thumbnail; the constructor subscribes a 500 ms
        /// buffer to it and disposes that subscription through _cleanup.
        /// </summary>
        private readonly Subject<Guid> _onThumbnailAdded = new Subject<Guid>();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        
        /// <summary>
        /// Last ItemCount seen by changeThumbnailSize, so that ItemCountChanged fires only when the
        /// count changes.
        /// </summary>
        private int _itemCountOld;
        /// <summary>
        /// When set, each thumbnail is 5 px taller; StartFragmentSearch and Clear change it.
        /// </summary>
        private bool _showThumbnailWithComment;
        /// <summary>
        /// Panel index of the hidden thumbnail that started the last content-clearing pass;
        /// RemoveThumbnails resets it to 0 because indices shift.
        /// </summary>
        private int _lastHiddenThumbnailIndex;

        private ISearchFragmentThumbnail? _selectedThumbnail;
        private readonly IRootCollection _rootCollection;
        private IConfigurationManager _configurationManager;
        /// <summary>
        /// Left margin of the scroll panel: 0 when video-frame buttons dock at the top or the OEM
        /// vendor check is true, otherwise 18.
        /// </summary>
        private int _toolbarButtonsWidth;

        #endregion Fields

        #region Constructor

        public SearchResultView(string skinId,
            IGraphicControlRenderer renderer,
            IGraphicControlsFactory controlsFactory) : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _rootCollection = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().RootCollection;
            _configurationManager = _rootCollection.MainRoot.ConfigurationManager;
            // Worked out here because the scroll panel's left constraint below uses it;
            // setToolbarButtonsWidth repeats the same rule later.
            _toolbarButtonsWidth = _configurationManager.UIOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Top ||
                                  OemSpecialVendors.IsLorrifen ? 0 : 18;
            ControlsFactory = controlsFactory;

            Layout = _layout = new SpringLayout();

            _progressLabel = controlsFactory.CreateLabel(PROGRESS_LABEL_SKIN_ID);
            ((IGraphicControl) _progressLabel).IsEnabled = false;
            _progressLabel.ClientSizeChanged += elements_ClientSizeChanged;
            // The label is centred horizontally and sits 20 px above the vertical centre.
            _layout.SetConstraint(Edge.VerticalCenter, _progressLabel, -20, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.HorizontalCenter, _progressLabel, 0, Edge.HorizontalCenter, this);
            Controls.Add(_progressLabel);

            // The animated logo is placed only on the top layer and stays hidden until
            // ShowProgress.
            _loadingLogo = controlsFactory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}"); 
            ((IGraphicControl) _loadingLogo).IsEnabled = false;
            ((IGraphicControl) _loadingLogo).IsVisible = false;
            ((IGraphicControl) _loadingLogo).Layer = controlsFactory.LayerFactory.GetTopLayer();
            ((IGraphicControl) _loadingLogo).PossibleLayers =
                new List<IGraphicControlLayer> {ControlsFactory.LayerFactory.GetTopLayer()};
            // The logo is anchored to the label's right edge, so it moves as the progress text
            // grows or shrinks.
            _layout.SetConstraint(Edge.Left, _loadingLogo, 0, Edge.Right, _progressLabel);
            _layout.SetConstraint(Edge.VerticalCenter, _loadingLogo, 0, Edge.VerticalCenter, _progressLabel);
            Controls.Add(_loadingLogo);
            
            _scrollPanel = controlsFactory.CreateScrollPanelWithBar(SCROLL_PANEL_SKIN_ID);
            // Visibility changes in the panel are re-raised as VisibleThumbnailsChanged with the
            // controls cast to thumbnails.
            _scrollPanel.ControlVisibilityChanged += scrollPanel_ControlVisibilityChanged;
            _layout.SetConstraint(Edge.Top, _scrollPanel, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _scrollPanel, _toolbarButtonsWidth, Edge.Left, this);
            Controls.Add(_scrollPanel);

            _sizeControl = controlsFactory.CreateDiscreteSlider(SIZE_CONTROL_SKIN_ID,
                StringResources.SizeControl_ControlButton_ToolTipTitle, ZOOM_IN_THUMBNAIL_BUTTON_SKIN_ID, ZOOM_OUT_THUMBNAIL_BUTTON_SKIN_ID, 5, 1, 3, 5);
            // A new slider value resizes the thumbnails, and a change in the slider's own size
            // re-runs the panel sizing.
            _sizeControl.DiscreteValueChanged += sizeControl_DiscreteValueChanged;
            _sizeControl.ClientSizeChanged += elements_ClientSizeChanged;
            Controls.Add(_sizeControl);
            _sizeControl.Reset();

            _previewControl = controlsFactory.CreateDiscreteSlider(SIZE_CONTROL_SKIN_ID,
                StringResources.PlaybackOffset_ControlButton_ToolTipTitle, ZOOM_IN_TIME_BUTTON_SKIN_ID, ZOOM_OUT_TIME_BUTTON_SKIN_ID, 9, 1, 5, 9);
            // Only PreviewSeconds reads this slider.
            Controls.Add(_previewControl);
            _previewControl.Reset();

            _searchInformation = controlsFactory.CreateLabel(SEARCH_INFORMATION_LABEL_SKIN_ID);
            ((IGraphicControl) _searchInformation).IsVisible = true;
            _layout.SetConstraint(Edge.HorizontalCenter, _searchInformation, 0, Edge.HorizontalCenter, this);
            _layout.SetConstraint(Edge.VerticalCenter, _searchInformation, 0, Edge.VerticalCenter, this);
            Controls.Add(_searchInformation);

            _zoomButton = controlsFactory.CreateSimpleToggleButton(ZOOM_ALERT_BUTTON_SKIN_ID);
            _zoomButton.IsToggleOn = false;
            ((IGraphicControl)_zoomButton).AutoSize = true;
            _zoomButton.ToolTipInfo.Title = StringResources.ArchiveSearchModeAlertSwitcher_UseZoomOnAlertObject_ToolTipTitle;
            _zoomButton.Click += zoomButton_Click;
            Controls.Add(_zoomButton);

            // The clear button starts hidden; its VisibleChanged re-runs panel sizing so that the
            // panel height leaves room for it.
            _clearButton = controlsFactory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            _clearButton.Text = StringResources.SystemJournal_Button_Clear;
            ((IGraphicControl)_clearButton).AutoSize = true;
            ((IGraphicControl)_clearButton).IsVisible = false;
            ((IGraphicControl)_clearButton).VisibleChanged += elements_ClientSizeChanged;
            Controls.Add(_clearButton);

            // Sets the bottom-row and clear-button constraints once; OnClientSizeChanged sets them
            // again on every resize.
            setBottomViewElementsConstraints();
            this.ClippingState = true;

            //HACK: оптимизация для больших архивов
            _cleanup.Add(_onThumbnailAdded
                .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(items => items.Count > 0)
                .ObserveOnMain()
                .Subscribe(addThumbnailsToPanel));

            // Hot-key navigation subscription; Dispose removes it.
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;

            Layer = LayerFactory.GetVideoElementsLayer();
            // On a main-root change the configuration subscription is moved to the new root's
            // manager.
            _rootCollection.MainRootChanged += rootCollection_MainRootChanged;
            _configurationManager.ConfigurationChanged += mainConfigurationManager_ConfigurationChanged;
        }

        #endregion Constructor

        #region Events

        public event EventHandler? ZoomOnObjectChanged;

        /// <summary>
        /// Forwards subscriptions straight to the scroll panel, so handlers receive raw controls.
        /// VisibleThumbnailsChanged, by contrast, receives them cast to thumbnails.
        /// </summary>
        public event DataEventHandler<IEnumerable<IGraphicControl>> ScrollPanelControlVisibilityChanged
        {
            add => _scrollPanel.ControlVisibilityChanged += value;
            remove => _scrollPanel.ControlVisibilityChanged -= value;
        }

        #endregion Events

        /// <summary>
        /// The dictionary's Values is a snapshot, so it also holds thumbnails still waiting in the
        /// buffer, and callers may remove items while walking it.
        /// </summary>
        public IEnumerable<ISearchFragmentThumbnail> GetThumbnails()
        {
            return _thumbnails.Values;
        }

        public int MinSize
        {
            // Widths of the bottom row plus two 10 px gaps; for example 150 + 10 + 30 + 10 + 150 =
            // 350. setBottomViewElementsConstraints hides the row when the client width is below
            // this.
            get => _sizeControl.Width + 10 + _zoomButton.Width + 10 + _previewControl.Width;
        }

        public bool IsZoomOnObjectAvailable
        {
            get => _zoomButton.IsVisible;
            set => _zoomButton.IsVisible = value;
        }

        /// <summary>
        /// Unlike InitUseZoomOnObjectCheckbox, setting this property raises ZoomOnObjectChanged.
        /// </summary>
        public bool UseZoomOnObject
        {
            get => _zoomButton.IsToggleOn;
            set
            {
                _zoomButton.IsToggleOn = value;
                this.Call(ZoomOnObjectChanged);
            }
        }
        
        /// <summary>
        /// A positive value switches to fixed-height mode: the panel fills the whole client area
        /// and thumbnails use this height.
        /// </summary>
        public int FixedHeight { get; set; }

        #region ClearButton

        public event EventHandler? ClearButtonClicked
        {
            add => _clearButton.Click += value;
            remove => _clearButton.Click -= value;
        }

        public bool IsClearButtonVisible
        {
            get => _clearButton.IsVisible;
            set
            {
                _clearButton.IsVisible = value;
                // The panel's top moves down by the button height while the button is shown, so
                // the two do not overlap.
                _layout.SetConstraint(Edge.Top, _scrollPanel, value ? _clearButton.Height : 0, Edge.Top, this);
            }
        }

        #endregion ClearButton

        #region ISearchResultView Members

        public event DataEventHandler<ISearchFragmentThumbnail>? ThumbnailSelected;

        public event DataEventHandler<Pair<ISearchFragmentThumbnail, ISearchFragmentThumbnail>>? ThumbnailDoubleClick;

        /// <summary>
        /// инфа обее видимых в scrollpanel - не только о полностью
        /// </summary>
        public event DataEventHandler<IEnumerable<ISearchFragmentThumbnail>>? VisibleThumbnailsChanged;

        public event EventHandler? ItemCountChanged;

        public event EventHandler? ThumbnailsChanged;

        public IGraphicControlsFactory ControlsFactory { get; }

        /// <summary>
        /// Offset from 5: a slider value of 3 gives 2, 5 gives 0, and a value above 5 gives a
        /// negative number.
        /// </summary>
        public int PreviewSeconds => 5 - _previewControl.DiscreteValue;

        public int ItemCount
        {
            get
            {
                // Returns 0 while the view or the thumbnail size is zero, which also keeps the
                // divisions below from dividing by zero.
                if (this.Width == 0 || this.Height == 0 || _scrollPanel.ControlSize is {Width: 0} or {Height: 0})
                {
                    return 0;
                }
                
                // строка учитывается, если видно хотя бы 75% высоты thumbnail
                var elementHeightShiftFor75Percent = (int)Math.Round((1 - MIN_VISIBLE_VERTICAL_THUMBNAIL_PART_TO_SHOW_RESULTS_ROW) * _scrollPanel.ControlSize.Height);
                // With a thumbnail height of 100 the shift is 25; a client height of 370 gives
                // (370 + 25) / 100 = 3 rows, because a fourth row shows only 70 % of its height. A
                // container width of 520 with 130 px thumbnails gives 4 columns and an ItemCount
                // of 12.
                var rowCount = (_scrollPanel.ClientSize.Height + elementHeightShiftFor75Percent) / _scrollPanel.ControlSize.Height;
                var columnCount = _scrollPanel.ContainerWidth / _scrollPanel.ControlSize.Width;
                return columnCount * rowCount;
            }
        }
        public ISearchFragmentThumbnail SelectedThumbnail => _selectedThumbnail;

        /// <summary>
        /// Selection always changes; scrolling happens only when the thumbnail is not already
        /// visible in the panel.
        /// </summary>
        public void SelectThumbnail(ISearchFragmentThumbnail? thumbnailToSelect, bool scrollThrottling = false)
        {
            this.changeSelectedThumbnail(thumbnailToSelect);

            if (!_scrollPanel.IsControlVisible(thumbnailToSelect, false))
            {
                // With throttling on, the scroll happens only when the panel's AllowScrollByTime
                // allows it; otherwise it always happens, subject to ScrollTo's own AllowScroll
                // check.
                if (!scrollThrottling || _scrollPanel.AllowScrollByTime)
                {
                    this.ScrollTo(thumbnailToSelect);
                }
            }
        }

        public void InitUseZoomOnObjectCheckbox(bool isToggleOn)
        {
            _zoomButton.IsToggleOn = isToggleOn;
        }

        public void StartFragmentSearch(TimeRange searchRange, bool showThumbnailWithComment = false)
        {
            _searchInformation.Text = string.Empty;
            this.ShowProgress();
            // Thumbnail size is recomputed only when the comment flag changes, because that flag
            // adds 5 px to the height.
            if ( _showThumbnailWithComment != showThumbnailWithComment)
            {
                _showThumbnailWithComment = showThumbnailWithComment;
                this.changeThumbnailSize();
            }
        }

        public void StopFragmentSearch()
        {
            this.HideProgress();

            // The value is true when at least one thumbnail is stored. With thumbnails stored but
            // none yet placed on the panel (they are still buffered), the text stays unchanged;
            // with no thumbnails at all, the empty-result message is shown.
            var isEmptyResult = _thumbnails.Any();

            if (isEmptyResult && _scrollPanel.ScrollableControls.Count == 0)
            {
                return;
            }

            _searchInformation.Text = isEmptyResult ? string.Empty : StringResources.SearchFragments_EmptyResult;
        }

        public void ScrollTo(ISearchFragmentThumbnail thumbnail)
        {
            if (_scrollPanel.AllowScroll)
            {
                _scrollPanel.ScrollToElement(thumbnail, true);
            }
        }

        public void RemoveThumbnails(IEnumerable<ISearchFragmentThumbnail> thumbnails)
        {
            // Removal shifts panel indices, so the last-hidden index restarts at 0.
            _lastHiddenThumbnailIndex = 0;
            // BeginUpdate and EndUpdate wrap the whole removal, and the finally block ends the
            // update even if a step throws.
            _scrollPanel.BeginUpdate();
            try
            {
                _scrollPanel.Remove(thumbnails);
                thumbnails.ForEach(item =>
                {
                    // Only items still in the dictionary are unsubscribed and disposed, so passing
                    // the same item twice disposes it once.
                    if (_thumbnails.TryRemove(item.Identity, out var removedItem))
                    {
                        removedItem.VisibleChanged -= thumbnail_VisibleChanged;
                        removedItem.MouseDoubleClick -= thumbnail_MouseDoubleClick;
                        removedItem.Click -= thumbnail_Click;
                        removedItem.Dispose();
                    }
                });
            }
            finally
            {
                _scrollPanel.EndUpdate();
            }
        }

        public void AddThumbnails(IEnumerable<ISearchFragmentThumbnail> thumbnails)
        {
            thumbnails.ForEach(AddThumbnail);
        }

        public void AddThumbnail(ISearchFragmentThumbnail thumbnail)
        {
            // A duplicate Identity is ignored and is not queued again.
            if (_thumbnails.TryAdd(thumbnail.Identity, thumbnail))
            {
                _onThumbnailAdded.OnNext(thumbnail.Identity);
            }
        }

        /// <summary>
        /// Runs for each non-empty buffer batch delivered through ObserveOnMain.
        /// </summary>
        private void addThumbnailsToPanel(IEnumerable<Guid> identities)
        {
            if (!identities.Any())
            {
                return;
            }

            var thumbnailsToAdd = new List<ISearchFragmentThumbnail>();
            identities.ForEach(identity =>
            {
                // Identities removed before the batch arrived are skipped.
                if (_thumbnails.TryGetValue(identity, out var thumbnail))
                {
                    thumbnailsToAdd.Add(thumbnail);
                }
            });

            // New items get position -1; items already on the panel keep their panel index, so
            // after sorting each new item can find its placed neighbour.
            var existingThumbnails = thumbnailsToAdd
                .Select(t => (t.SortBy, t, -1))
                .ToList();

            var visibleThumbnails = this.getThumbnailsInView()
                .Select((t, i) => (t.SortBy, t, i));

            var hasVisibleThumbnails = visibleThumbnails.Any();
            existingThumbnails.AddRange(visibleThumbnails.ToList());

            // OrderBy is stable and the new items come first in the list, so on an equal SortBy a
            // new item goes before a placed one.
            var sortedThumbnails = existingThumbnails
                .OrderBy(item => item.SortBy)
                .ToList();

            _scrollPanel.BeginUpdate();
            try
            {
                // Walks from the highest SortBy down. Each insert lands after the saved indices of
                // all earlier placed items, so those indices stay valid. Example: placed A(10) at
                // 0 and B(30) at 1, new Z(5), X(20), Y(40). Y goes in at 2, X at 1 and Z at 0,
                // giving Z, A, X, B, Y.
                for (var t = sortedThumbnails.Count - 1; t >= 0; t--)
                {
                    var thumbAndIndex = sortedThumbnails[t];
                    if (thumbAndIndex.Item3 == -1)
                    {
                        var insertIndex = 0;
                        if (hasVisibleThumbnails)
                        {
                            // The nearest placed item before this one in sorted order gives the
                            // insert position just after it; with none, the item goes first.
                            for (var i = t - 1; i >= 0; i--)
                            {
                                var item = sortedThumbnails[i];
                                if (item.Item3 != -1)
                                {
                                    insertIndex = item.Item3 + 1;
                                    break;
                                }
                            }
                        }

                        var thumbnail = thumbAndIndex.Item2;
                        thumbnail.Click += thumbnail_Click;
                        thumbnail.VisibleChanged += thumbnail_VisibleChanged;
                        thumbnail.MouseDoubleClick += thumbnail_MouseDoubleClick;
                        // Thumbnails take this view's layer, then join the panel with their click,
                        // visibility and double-click handlers.
                        thumbnail.Layer = Layer;
                        _scrollPanel.Insert(insertIndex, thumbnail);
                    }
                }
            }
            finally
            {
                _scrollPanel.EndUpdate();
            }

            this.Call(ThumbnailsChanged);
        }

        public void ShowProgress()
        {
            ((IGraphicControl) _loadingLogo).IsVisible = true;
        }

        public void UpdateProgress(int progress)
        {
            // A negative progress value clears the text.
            _progressLabel.Text = progress >= 0
                ? $"{StringResources.ArchiveFragmentsSearch_SearchProgress} {progress}%"
                : string.Empty;
        }

        public void HideProgress()
        {
            ((IGraphicControl) _loadingLogo).IsVisible = false;
            _progressLabel.Text = string.Empty;
        }

        public void Clear()
        {
            _showThumbnailWithComment = false;
            _selectedThumbnail = null;
            // GetThumbnails returns a snapshot, so RemoveThumbnails can empty the dictionary while
            // walking it.
            RemoveThumbnails(GetThumbnails());
        }

        #endregion ISearchResultView Members

        #region Protected members

        /// <summary>
        /// The configuration handler acts only while the view is visible, so the toolbar width is
        /// refreshed each time the view is shown.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            if (IsVisible)
            {
                this.setToolbarButtonsWidth(_configurationManager.UIOptions);
            }
        }

        #endregion Protected members

        #region Private methods

        /// <summary>
        /// The old selection is cleared before the new one is marked; null leaves nothing selected.
        /// </summary>
        private void changeSelectedThumbnail(ISearchFragmentThumbnail foundThumbnail)
        {
            if (_selectedThumbnail != null)
            {
                _selectedThumbnail.IsSelected = false;
            }

            _selectedThumbnail = foundThumbnail;

            if (_selectedThumbnail != null)
            {
                _selectedThumbnail.IsSelected = true;
            }
        }

        private void setControlToolbarSize()
        {
            Size controlToolbarSize;
            // In fixed-height mode the panel keeps the full client height, because the bottom
            // controls are not subtracted.
            if (FixedHeight > 0)
            {
                controlToolbarSize = new Size(
                    ClientSize.Width - _toolbarButtonsWidth,
                    ClientSize.Height);
            }
            else
            {
                // Otherwise the panel loses 5 px of width, the height of the taller of the size
                // slider and zoom button, and the clear button's height while it is visible.
                controlToolbarSize = new Size(
                    ClientSize.Width - _toolbarButtonsWidth - 5,
                    ClientSize.Height - Math.Max(_sizeControl.Bounds.Height, _zoomButton.Bounds.Height) -
                    (_clearButton.IsVisible ? _clearButton.Height : 0));
            }

            // Setting the same minimum and maximum pins the panel to exactly this size.
            _scrollPanel.MaximumSize = controlToolbarSize;
            _scrollPanel.MinimumSize = controlToolbarSize;

            // Layout runs first so that ContainerWidth is current when thumbnail size is
            // recomputed.
            PerformLayout();
            this.changeThumbnailSize();
        }

        private void setToolbarButtonsWidth(IUIOptions uiOptions)
        {
            _toolbarButtonsWidth = uiOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Top ||
                                  OemSpecialVendors.IsLorrifen ? 0 : 18;
            // The left margin is updated in the layout before the panel is resized with it.
            _layout.SetConstraint(Edge.Left, _scrollPanel, _toolbarButtonsWidth, Edge.Left, this);
            this.setControlToolbarSize();
        }

        private void setBottomViewElementsConstraints()
        {
            // Centres the bottom row: a width of 600 with widths 150 + 150 + 30 + 20 gives (600 −
            // 350) / 2 = 125; a negative result becomes 0.
            var left = (Width - (_sizeControl.Width + _previewControl.Width + _zoomButton.Width + 20)) / 2;
            if (left < 0)
            {
                left = 0;
            }

            // Old constraints of these controls are removed before new ones are set.
            _layout.RemoveLayoutControl(_clearButton);
            _layout.RemoveLayoutControl(_zoomButton);
            _layout.RemoveLayoutControl(_sizeControl);
            _layout.RemoveLayoutControl(_previewControl);

            _layout.SetConstraint(Edge.Top, _clearButton, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.HorizontalCenter, _clearButton,  0, Edge.HorizontalCenter, this);

            // The bottom row is hidden while the client width is below MinSize.
            var visibility = ClientSize.Width >= MinSize;
            _sizeControl.IsVisible = visibility;
            _zoomButton.IsVisible = visibility;
            _previewControl.IsVisible = visibility;

            _layout.SetConstraint(Edge.Bottom, _sizeControl, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _sizeControl, left, Edge.Left, this);

            _layout.SetConstraint(Edge.Bottom, _zoomButton, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _zoomButton, 10, Edge.Right, _sizeControl);
            _layout.SetConstraint(Edge.Bottom, _previewControl, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _previewControl, 10, Edge.Right, _zoomButton);
        }

        private IEnumerable<ISearchFragmentThumbnail> getThumbnailsInView()
        {
            return _scrollPanel.ScrollableControls.OfType<ISearchFragmentThumbnail>();
        }

        /// <summary>
        /// Runs only when a thumbnail becomes hidden.
        /// </summary>
        private void thumbnail_VisibleChanged(object sender, EventArgs e)
        {
            if (!(sender is ISearchFragmentThumbnail thumbnail))
            {
                return;
            }

            if (thumbnail.IsVisible)
            {
                return;
            }

            var index = _scrollPanel.IndexOf(thumbnail);

            // Skips the pass unless the hidden index is more than 100 places from the one that
            // last started a pass.
            if (Math.Abs(index - _lastHiddenThumbnailIndex) <= THUMBNAIL_TO_CLEAR_TEXTURE_INDEX_DIFF)
            {
                return;
            }

            _lastHiddenThumbnailIndex = index;

            var thumbnailsInView = this.getThumbnailsInView();
            var visibleThumbnails = thumbnailsInView.Where(t => t.IsVisible);

            var visibleCount = visibleThumbnails.Count();
            // The kept range reaches five visible-counts beyond the visible range. With 12 visible
            // thumbnails, first at 300 and last at 311, it runs from 240 to 371, and thumbnails
            // with a texture at or beyond those bounds are cleared.
            var distance = visibleCount * THUMBNAIL_TO_CLEAR_TEXTURE_PAGE;

            var first = visibleThumbnails.FirstOrDefault();
            var last = visibleThumbnails.LastOrDefault();

            var minIndex = first != null ? _scrollPanel.IndexOf(first) - distance : 0;
            var maxIndex = last != null ? _scrollPanel.IndexOf(last) + distance : 0;

            thumbnailsInView
                .Where((t, index) => t.Texture != null && (index <= minIndex || index >= maxIndex))
                .ForEach(t =>
                {
                    // A failure in one thumbnail is swallowed, so the rest are still cleared.
                    try
                    {
                        t.ClearContent();
                    }
                    catch
                    {
                        // ignored
                    }
                });
        }

        private void thumbnail_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var thumbnail = sender as ISearchFragmentThumbnail;
            var nextControl = _scrollPanel.GetControlBy(_scrollPanel.IndexOf(thumbnail) + 1) as ISearchFragmentThumbnail;
            // Raises the event with the clicked thumbnail and the next one, which may be null at
            // the end of the list; it is not raised when the next thumbnail's FragmentPosition is
            // DateTime.MaxValue.
            if (nextControl == null || nextControl.FragmentPosition != DateTime.MaxValue)
            {
                this.Call(ThumbnailDoubleClick, new Pair<ISearchFragmentThumbnail, ISearchFragmentThumbnail>(thumbnail, nextControl));
            }
        }

        private void thumbnail_Click(object sender, EventArgs e)
        {
            this.Call(ThumbnailSelected, sender.As<ISearchFragmentThumbnail>());
        }

        protected override void OnClientSizeChanged()
        {
            base.OnClientSizeChanged();
            // The panel is resized first and the bottom row is placed afterwards.
            this.setControlToolbarSize();
            this.setBottomViewElementsConstraints();
        }

        private void changeThumbnailSize()
        {
            // A slider value of 0 or below leaves the size unchanged.
            if (_sizeControl.DiscreteValue <= 0)
            {
                return;
            }

            if (FixedHeight > 0)
            {
                _scrollPanel.ControlSize = new Size((int)(FixedHeight / THUMBNAIL_ASPECT_RATIO), FixedHeight);
            }
            else
            {
                // Width is the container width split by the slider value: 600 / 3 = 200 gives 200
                // × 138, or 200 × 143 with comments shown.
                var elementWidth = _scrollPanel.ContainerWidth / (float)_sizeControl.DiscreteValue;
                var elementHeight = (int)(elementWidth * THUMBNAIL_ASPECT_RATIO) + (_showThumbnailWithComment ? 5 : 0);
                _scrollPanel.ControlSize = new Size((int)elementWidth, elementHeight);
            }

            // The stored count updates on any change, but the event fires only when the new count
            // is positive.
            if (ItemCount != _itemCountOld)
            {
                _itemCountOld = ItemCount;
                if (ItemCount > 0)
                {
                    this.Call(ItemCountChanged);
                }
            }
        }

        private void elements_ClientSizeChanged(object sender, EventArgs e)
        {
            this.setControlToolbarSize();
        }

        private void sizeControl_DiscreteValueChanged(object sender, EventArgs e)
        {
            this.changeThumbnailSize();
        }

        private void zoomButton_Click(object sender, EventArgs e)
        {
            this.Call(ZoomOnObjectChanged);
        }

        private void scrollPanel_ControlVisibilityChanged(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
        {
            this.Call(VisibleThumbnailsChanged, e.Data.Cast<ISearchFragmentThumbnail>());
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Keys are ignored while the panel is empty or nothing is selected.
            if (_scrollPanel.Count == 0 || _selectedThumbnail == null)
            {
                return;
            }

            if (dataEventArgs.Command is NavigateLeft)
            {
                this.processNavigateLeft();
            }
            else if (dataEventArgs.Command is NavigateRight)
            {
                this.processNavigateRight();
            }
            else if (dataEventArgs.Command is NavigateUp)
            {
                this.processNavigateUp();
            }
            else if (dataEventArgs.Command is NavigateDown)
            {
                this.processNavigateDown();
            }
            else if (dataEventArgs.Command is SelectGlobal && !dataEventArgs.IsHandled && _selectedThumbnail != null)
            {
                // A select key re-raises ThumbnailSelected for the current thumbnail, but only if
                // no other handler has handled it.
                this.Call(ThumbnailSelected, _selectedThumbnail);
            }
        }
        
        private void processNavigateDown()
        {
            var index = _scrollPanel.IndexOf(_selectedThumbnail);
            _scrollPanel.GetTableDimensions(out var columns, out var rows);

            // With at most one row, down acts like right.
            if (rows <= 1)
            {
                this.processNavigateRight();
            }
            else
            {
                var cell = _scrollPanel.GetCell(_selectedThumbnail);
                // Below the last row it wraps to the same column in the first row. With 4 columns,
                // index 5 goes to 9; past the end, selectThumbnail clamps the index to the last
                // item.
                var nextIndex = cell.Row < rows - 1 ? index + columns : cell.Column;
                selectThumbnail(nextIndex);
            }
        }

        private void processNavigateUp()
        {
            var index = _scrollPanel.IndexOf(_selectedThumbnail);
            _scrollPanel.GetTableDimensions(out var columns, out var rows);
            if (rows <= 1)
            {
                this.processNavigateLeft();
            }
            else
            {
                var cell = _scrollPanel.GetCell(_selectedThumbnail);

                // Above the first row it wraps to the same column in the last row: with 3 rows and
                // 4 columns, column 1 goes to 9.
                var nextIndex = cell.Row > 0 ? index - columns : (rows - 1) * columns + cell.Column;
                selectThumbnail(nextIndex);
            }
        }
        private void processNavigateRight()
        {
            var index = _scrollPanel.IndexOf(_selectedThumbnail);
            // Right wraps from the last item to the first; left wraps from the first to the last.
            var nextIndex = index < _scrollPanel.Count - 1 ? index + 1 : 0;
            selectThumbnail(nextIndex);
        }

        private void processNavigateLeft()
        {
            var index = _scrollPanel.IndexOf(_selectedThumbnail);
            var nextIndex = index > 0 ? index - 1 : _scrollPanel.Count - 1;
            selectThumbnail(nextIndex);
        }
        
        private void selectThumbnail(int index)
        {
            // The index is clamped into 0..Count−1 before the lookup, so an index past a partly
            // filled last row selects the last item.
            var thumbnail = _scrollPanel.GetControlAt(MathHelper.FitToInterval(index, 0, _scrollPanel.Count - 1)) as ISearchFragmentThumbnail;
            SelectThumbnail(thumbnail);
        }
        
        private void mainConfigurationManager_ConfigurationChanged(object? sender, DataEventArgs<ConfigurationSettingsGroup> e)
        {
            var uiOptions = this._configurationManager?.UIOptions;
            // Acts only on UI-option changes, and only while the view is visible; OnVisibleChanged
            // covers the rest.
            if (uiOptions != null && e.Data == ConfigurationSettingsGroup.UIOptions && IsVisible)
            {
                this.setToolbarButtonsWidth(uiOptions);
            }
        }
        
        private void rootCollection_MainRootChanged(object? sender, EventArgs e)
        {
            // The subscription moves to the new root's manager, so that Dispose later removes it
            // from the manager in use.
            _configurationManager.ConfigurationChanged -= mainConfigurationManager_ConfigurationChanged;
            _configurationManager = _rootCollection.MainRoot.ConfigurationManager;
            _configurationManager.ConfigurationChanged += mainConfigurationManager_ConfigurationChanged;
        }
        
        public override void Dispose()
        {
            var hotKey = ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (hotKey != null)
            {
                hotKey.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }

            _rootCollection.MainRootChanged -= rootCollection_MainRootChanged;
            _configurationManager.ConfigurationChanged -= mainConfigurationManager_ConfigurationChanged;
            // Disposing _cleanup ends the buffered thumbnail subscription.
            _cleanup.Dispose();
            base.Dispose();
        }

        #endregion Private methods
    }
}
