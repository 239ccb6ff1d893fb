/*
 * Shows one bookmark as a card that can be dragged within its parent. The card has a header, a
 * title, category chips wrapped into rows, a message text and, when it is collapsible, a popup of
 * action buttons. The constructor builds the child controls and then watches the bookmark's
 * suspend flag. Parent resizes, skin changes, header toggles and Update all lead to
 * UpdateControlsState. That method swaps collapsed and expanded content, caps MaximumSize from the
 * parent, and assigns Size = PreferredSize. Measuring the preferred size gives each category a row
 * and then rebuilds the SpringLayout constraints from those rows. The action buttons only close
 * the popup and raise events for a listener.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.CustomUIA;
using Norvivio.Bl.Security;
using System.Reactive.Disposables;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    public class BookmarkView : Button.CompositeBackgroundButton.CompositeBackgroundButton, IBookmarkView
    {
        #region Construction

        /// <summary>
        /// Skin identifiers handed to the factory (and to the base constructor for the card itself)
        /// to select the look of each kind of child control.
        /// </summary>
        public const string SKIN_ID = "{34F1A33B-310F-49F0-AFF2-0F3264E235A2}";
        public const string TITLE_SKIN_ID = "{8C7DC31E-37E8-428B-8218-E08462490D3B}";
        public const string TEXT_SKIN_ID = "{D4D4C13F-58EE-4ECA-A344-8A85CAC0A472}";
        public const string HEADER_SKIN_ID = "{7F1CDFBE-7647-4101-95B4-5880B9228CE5}";
        public const string HEADER_COLLAPSIBLE_BUTTON_SKIN_ID = "{0F182B5C-2108-4550-8149-93607C0560D6}";
        public const string HEADER_MORE_ACTION_BUTTON_SKIN_ID = "{85DAB092-5C67-49BF-9AB9-E3FAC10E163E}";
        public const string MORE_ACTION_CONTAINER_SKIN_ID = "{52D52544-7037-4274-A4A8-167613589419}";
        public const string OPEN_LIST_BUTTON_SKIN_ID = "{A49E9A3C-853C-4C1A-A059-67FB5EB36EA0}";
        public const string EXPORT_BUTTON_SKIN_ID = "{BDE78C69-F344-4C51-8917-B9F73CC8D859}";
        public const string EDIT_BUTTON_SKIN_ID = "{D6E247BB-C6F3-4444-BE17-DC3307435819}";
        public const string REMOVE_BUTTON_SKIN_ID = "{BECE019B-104A-4FD3-9F67-F37532315958}";
        public const string CATEGORY_SKIN_ID = "{468853BF-42AC-4FC1-B4FA-26568A8BA5A8}";

        /// <summary>
        /// Share of the parent's size used as MaximumSize in UpdateControlsState; a 1000x500 parent
        /// gives an 800x400 cap.
        /// </summary>
        private const float PARENT_SIZE_REDUCE_FACTOR = 0.8f;
        private const int TITLE_VERTICAL_SHIFT = 2;

        private readonly IGraphicControlsFactory _factory;

        private ILabel _titleLabel;
        private ILabel _textLabel;
        private IWidget _titleHeader;
        private IToggleButton _moreActionButton;
        private IVerticalPopupContainer _moreActionPopup;
        private ISimpleButton _openListButton;
        private ISimpleButton _exportButton;
        private ISimpleButton _editButton;
        private ISimpleButton _removeButton;

        private readonly SpringLayout _layout;
        /// <summary>
        /// One entry per category chip, rebuilt by createCategories; GetPreferredSize assigns each
        /// entry's RowNumber, and updateConstraints reads it.
        /// </summary>
        private readonly List<CategoryView> _categories = new List<CategoryView>();
        /// <summary>
        /// Fixed at construction: true gives a collapse toggle header plus the more-action popup,
        /// false gives a disabled plain header and no popup.
        /// </summary>
        private readonly bool _collapsible;
        private readonly Norvivio.Bl.Bookmarks.Bookmark _bookmark;
        /// <summary>
        /// Drag anchors captured on mouse down: the card's Location at the press and the pointer
        /// position in parent coordinates.
        /// </summary>
        private Point _mouseDownLocation;
        private Point _mouseDownPosition;
        /// <summary>
        /// Holds the suspend-flag subscription so that Dispose can end it.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        public BookmarkView(IImageButtonRenderer renderer, IGraphicControlsFactory factory, 
            Norvivio.Bl.Bookmarks.Bookmark bookmark, IBookmarkPrimitive primitive, bool collapsible) : 
            base(SKIN_ID, factory, renderer)
        {
            _factory = factory.ArgumentNotNull(nameof(factory));
            _bookmark = bookmark.ArgumentNotNull(nameof(bookmark));
            _layout = new SpringLayout();
            Layout = _layout;
            _collapsible = collapsible;

            // Must run before the layer assignments below, because it creates _moreActionPopup;
            // the popup exists only for collapsible cards, hence the null check.
            createControls();

            Layer = factory.LayerFactory.GetVideoElementsLayer();
            if(_moreActionPopup != null)
                _moreActionPopup.Layer = factory.LayerFactory.GetDialogLayer();
            // The primitive starts visible; UpdateControlsState later ties its visibility to
            // IsCollapsed for collapsible cards.
            Primitive = primitive;
            if (Primitive != null)
            {
                Primitive.IsVisible = true;
            }

            // Refreshes the controls when the suspend flag really changes, taking at most the
            // latest value per 500 ms window, and routes it through ObserveOnMain before touching
            // controls.
            _cleanup.Add(_bookmark.IsSuspend
                .DistinctUntilChanged().Sample(TimeSpan.FromMilliseconds(500))
                .ObserveOnMain()
                .Subscribe(b => UpdateControlsState())
                );
        }

        #endregion // Construction

        #region Properties

        public override void Dispose()
        {
            // Unhooks the parent resize handler first, so that a later resize no longer calls
            // UpdateControlsState on children being disposed.
            if (Parent != null)
                Parent.SizeChanged -= parent_SizeChanged;
            _cleanup.Dispose();

            Primitive?.Dispose();
            _openListButton?.Dispose();
            _exportButton?.Dispose();
            _editButton?.Dispose();
            _removeButton?.Dispose();
            _moreActionPopup?.Dispose();
            disposeCategories();

            base.Dispose();
        }

        public Norvivio.Bl.Bookmarks.Bookmark Bookmark => _bookmark;
        public IBookmarkPrimitive Primitive { get; set; }

        public IBookmarkViewStyle Style { get; set; }

        /// <summary>
        /// Starts false, which matches the collapse toggle starting on; only the header toggle
        /// handler changes it.
        /// </summary>
        public bool IsCollapsed { get; private set; }

        protected override void OnParentChanged(IWidget prevParent)
        {
            base.OnParentChanged(prevParent);

            // Moves the resize subscription from the old parent to the new one, then refreshes,
            // because MaximumSize and the drag limits depend on the current parent.
            if (prevParent != null)
                prevParent.SizeChanged -= parent_SizeChanged;
            if (Parent != null)
                Parent.SizeChanged += parent_SizeChanged;

            UpdateControlsState();
        }

        private void parent_SizeChanged(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        /// <summary>
        /// Measures the title and text, then packs the categories into rows within MaximumSize,
        /// marking each with its row, and rebuilds the constraints to match. Without a Style it
        /// falls back to the base size and assigns no rows.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            if (Style == null) return base.GetPreferredSize(proposedSize);

            var textSize = TextureManager.MeasureText(_textLabel.Text, _textLabel.Style.FontParams.Font, _textLabel.Style.TextFormat);
            var rowCount = 1; //Basic row

            var horizontalDoubleMargin = Style.HorizontalMargin * 2;
            var verticalDoubleMargin = Style.VerticalMargin * 2;

            var titleSize = TextureManager.MeasureText(_titleLabel.Text, _titleLabel.Style.FontParams.Font, _titleLabel.Style.TextFormat);
            // Width is the wider of text or title+header, plus four horizontal margins and, when
            // collapsible, the more button; e.g. text 100, title 60, header 20, margin 5 gives
            // 100+20 plus the button width. Height adds a margin row only when the text is
            // non-empty.
            var size = new Size(Math.Max(textSize.Width, titleSize.Width + _titleHeader.Width) + horizontalDoubleMargin * 2 + (_collapsible ? _moreActionButton.Width : 0),
                textSize.Height + _titleHeader.Height + verticalDoubleMargin + Style.VerticalMargin * (_textLabel.Text.IsNullOrEmpty() ? 0 : 1));

            // Every chip is first reset to unplaced and hidden; only chips given a row below are
            // shown again by updateConstraints.
            _categories.ForEach(c =>
            {
                c.RowNumber = -1;
                c.View.IsVisible = false;
            });

            // Skips packing when collapsed, when there are no chips, or when the first chip's
            // height times the doubled vertical margin is not positive.
            if (_categories.Any() && !IsCollapsed && _categories.First().View.Height * verticalDoubleMargin > 0)
            {
                // Space left for chips after the header part and the margins, inside the maximum
                // size.
                var availSize = new Size(MaximumSize.Width - horizontalDoubleMargin, MaximumSize.Height - size.Height - verticalDoubleMargin);
                var listSize = Size.Empty;
                var rowSize = Size.Empty;
                foreach (var categoryView in _categories)
                {
                    var viewSize = categoryView.View.PreferredSize;
                    var height = rowCount * (viewSize.Height + verticalDoubleMargin);

                    // Worked trace with available width 200, doubled margin 10 and chips 80 wide:
                    // chip 1 gives row width 90, chip 2 gives 180, and chip 3 (270 is not below
                    // 200) opens row 2, which starts at width 80.
                    if (rowSize.Width + viewSize.Width + horizontalDoubleMargin < availSize.Width)
                    {
                        rowSize.Width += viewSize.Width + horizontalDoubleMargin;
                        rowSize.Height = rowCount * (viewSize.Height + verticalDoubleMargin);
                    }
                    else if (rowSize.Width > 0)
                    {
                        rowCount++;
                        height = rowCount * (viewSize.Height + verticalDoubleMargin);

                        // Chips that would overflow the available height end packing; they and all
                        // later chips keep RowNumber -1 and stay hidden.
                        if (height > availSize.Height) break;

                        rowSize = new Size(viewSize.Width, height);
                    }
                    else
                    {
                        // A first chip wider than the available width still takes row 1 on its own
                        // rather than being dropped.
                        rowSize = new Size(viewSize.Width, height);
                    }

                    categoryView.RowNumber = rowCount;
                    listSize = new Size(Math.Max(listSize.Width, rowSize.Width), rowSize.Height);
                }

                if (listSize != Size.Empty)
                {
                    // The card widens only when the chip rows are wider than the header part, and
                    // then gets one extra doubled margin.
                    size.Width += listSize.Width > size.Width ? listSize.Width - size.Width + horizontalDoubleMargin : 0;
                    size.Height += listSize.Height;
                }
            }

            // Rebuilds the layout from the RowNumbers just assigned.
            updateConstraints();

            return size;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            UpdateControlsState();
            updateConstraints();
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            // Dragging happens only while the mouse is captured after a press on the card.
            if (Capture)
            {
                var offsetX = ClientPointToParent(e.Location).X - _mouseDownPosition.X;
                var offsetY = ClientPointToParent(e.Location).Y - _mouseDownPosition.Y;

                // Keeps the card inside the parent: with a parent 800 wide, a card 200 wide at
                // X=100 and a drag of +650, X is clamped from 750 to 600.
                Location = new Point(
                    Math.Min(Math.Max(0, _mouseDownLocation.X + offsetX), Parent.Size.Width - Size.Width),
                    Math.Min(Math.Max(0, _mouseDownLocation.Y + offsetY), Parent.Size.Height - Size.Height)
                    );
                // Keeps the drawn primitive aligned with the card's new bounds.
                Primitive?.UpdateElementsLocations(Bounds);
            }

            e.Trapped = true;
            base.ProcessMouseMove(e);
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            // Both anchors are taken in parent coordinates so that later offsets are independent
            // of the card's own movement.
            _mouseDownPosition = ClientPointToParent(e.Location);
            _mouseDownLocation = Location;
            Capture = true;

            e.Trapped = true;
            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            Capture = false;

            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        /// <summary>
        /// Writes the new message and categories into the bookmark object itself, then rebuilds the
        /// chips and re-measures the card.
        /// </summary>
        public void Update(string message, string[] categories)
        {
            _bookmark.Message = message;
            _bookmark.Categories.Clear();
            _bookmark.Categories.AddRange(categories);
            createCategories();
            UpdateControlsState();
        }

        #endregion // Properties

        #region Event handlers

        private void moreActionPopup_StateChanged(object sender, EventArgs e)
        {
            // Switches the toggle off when the popup closes by itself, so the button state matches
            // the popup.
            if (_moreActionButton.IsToggleOn && _moreActionPopup.PopupState == PopupPanelState.Collapsed)
            {
                _moreActionButton.IsToggleOn = false;
            }
        }

        private void openListButton_Click(object sender, EventArgs e)
        {
            // Each action closes the popup first, then raises its request event with this card as
            // the sender.
            _moreActionPopup.Collapse();
            OpenListRequest.Call(this);
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            _moreActionPopup.Collapse();
            ExportRequest.Call(this);
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            _moreActionPopup.Collapse();
            EditRequest.Call(this);
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            _moreActionPopup.Collapse();
            RemoveRequest.Call(this);
        }

        private void moreActionButton_CheckedChanged(object sender, EventArgs e)
        {
            updateMoreActionState();
        }

        private void control_SkinApplied(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        private void titleToggleHeader_CheckedChanged(object sender, EventArgs e)
        {
            // Toggle on means expanded; the tooltip offers the opposite action, and
            // CollapsedChanged fires after the card has been resized.
            if (sender is IToggleButton titleHeader)
            {
                IsCollapsed = !titleHeader.IsToggleOn;
                titleHeader.ToolTipInfo.Title = IsCollapsed ? StringResources.BookmarkView_ExpandAction_ToolTipTitle : StringResources.BookmarkView_CollapseAction_ToolTipTitle;
                UpdateControlsState();
                CollapsedChanged.Call(this);
            }
        }

        #endregion // Event handlers

        #region Events

        public event EventHandler OpenListRequest;
        public event EventHandler ExportRequest;
        public event EventHandler EditRequest;
        public event EventHandler RemoveRequest;
        public event EventHandler CollapsedChanged;
        
        #endregion // Events

        #region Implementation

        private void createControls()
        {
            // Builds all child controls from the factory; the title starts with the bookmark title
            // and the text with its message.
            _titleLabel = _factory.CreateLabel(TITLE_SKIN_ID);
            _titleLabel.Text = _bookmark.Title;
            Controls.Add(_titleLabel);

            if (_collapsible)
            {
                var collapsibleButton = _factory.CreateSimpleToggleButton(HEADER_COLLAPSIBLE_BUTTON_SKIN_ID);
                // Starts on, matching IsCollapsed starting false.
                collapsibleButton.IsToggleOn = true;
                collapsibleButton.ToolTipInfo.Title = StringResources.BookmarkView_CollapseAction_ToolTipTitle;
                collapsibleButton.CheckedChanged += titleToggleHeader_CheckedChanged;

                _moreActionButton = _factory.CreateSimpleToggleButton(HEADER_MORE_ACTION_BUTTON_SKIN_ID);
                _moreActionButton.ToolTipInfo.Title = StringResources.BookmarkView_MoreAction_ToolTipTitle;
                _moreActionButton.CheckedChanged += moreActionButton_CheckedChanged;
                Controls.Add(_moreActionButton);

                // The popup's action buttons are created here but added to it only when it opens,
                // in updateMoreActionState.
                _moreActionPopup = _factory.CreateVerticalPopupContainer(MORE_ACTION_CONTAINER_SKIN_ID);
                _moreActionPopup.StateChanged += moreActionPopup_StateChanged;
                _moreActionPopup.WidthConstraint = true;

                _openListButton = _factory.CreateCompositeBackgroundButton(OPEN_LIST_BUTTON_SKIN_ID);
                _openListButton.Text = StringResources.Global_BookmarkList_Title;
                _openListButton.Click += openListButton_Click;
                _exportButton = _factory.CreateCompositeBackgroundButton(EXPORT_BUTTON_SKIN_ID);
                _exportButton.Text = StringResources.BookmarkView_ExportAction_Text;
                _exportButton.Click += exportButton_Click;
                _editButton = _factory.CreateCompositeBackgroundButton(EDIT_BUTTON_SKIN_ID);
                _editButton.Text = StringResources.BookmarkView_EditAction_Text;
                _editButton.Click += editButton_Click;
                _removeButton = _factory.CreateCompositeBackgroundButton(REMOVE_BUTTON_SKIN_ID);
                _removeButton.Text = StringResources.BookmarkView_RemoveAction_Text;
                _removeButton.Click += removeButton_Click;

                _titleHeader = collapsibleButton;
            }
            else
            {
                _titleHeader = _factory.CreateSimpleButton(HEADER_SKIN_ID);
                // A disabled plain button serves only as a visual header for cards that are not
                // collapsible.
                _titleHeader.IsEnabled = false;
            }
            createCategories();
            // Skin changes on the header, the text and each chip all trigger a full refresh,
            // because sizes from the skin feed the measurement.
            _titleHeader.SkinApplied += control_SkinApplied;
            Controls.Add(_titleHeader);

            _textLabel = _factory.CreateLabel(TEXT_SKIN_ID);
            _textLabel.Text = _bookmark.Message;
            _textLabel.SkinApplied += control_SkinApplied;
            Controls.Add(_textLabel);
        }

        private void disposeCategories()
        {
            // Unhooks each chip's handler before disposing it, so that old chips no longer cause
            // refreshes.
            _categories.ForEach(c =>
            {
                c.View.SkinApplied -= control_SkinApplied;
                c.View.Dispose();
            });

            _categories.Clear();
        }

        private void createCategories()
        {
            // Disposes the previous chips first, so repeated Update calls don't pile up controls.
            disposeCategories();

            // One chip per category preview for the primary camera; each label goes through
            // GetLimitedString with 64.
            _bookmark.GetCategoriesPreview(_bookmark.PrimaryCamera).ForEach(categoryName =>
            {
                var categoryView = _factory.CreateCompositeBackgroundButton(CATEGORY_SKIN_ID);
                categoryView.Layer = Layer;
                categoryView.SkinApplied += control_SkinApplied;
                categoryView.Text = categoryName.GetLimitedString(64);
                Controls.Add(categoryView);
                _categories.Add(new CategoryView { View = categoryView, RowNumber = -1 });
            });
        }

        /// <summary>
        /// Central refresh: enables the more button only while the bookmark is not suspended, swaps
        /// collapsed or expanded content, and re-caps sizes from the parent. It ends by assigning
        /// Size, which re-measures and re-lays out the card.
        /// </summary>
        public void UpdateControlsState()
        {
            if (_moreActionButton != null)
            {
                _moreActionButton.IsEnabled = !_bookmark.IsSuspend.Value;
            }

            if (IsCollapsed)
                collapse();
            else
                expand();

            if (Parent != null)
            {
                MaximumSize = new Size((int)(Parent.Size.Width * PARENT_SIZE_REDUCE_FACTOR), (int)(Parent.Size.Height * PARENT_SIZE_REDUCE_FACTOR));
                // Each chip may be three horizontal margins narrower than the card cap (the full
                // cap without a Style), keeping its current height.
                _categories.ForEach(c => c.View.MaximumSize = new Size(MaximumSize.Width - (Style?.HorizontalMargin * 3 ?? 0), c.View.Height));
            }

            if(Primitive != null && _collapsible)
            {
                // Only collapsible cards hide the primitive while collapsed.
                Primitive.IsVisible = !IsCollapsed;
            }

            Size = PreferredSize;
        }

        private void collapse()
        {
            // Collapsed cards show a short preview in the title, while the full details move into
            // the card's tooltip.
            _titleLabel.Text = _bookmark.GetPreviewCollapsedText(_bookmark.PrimaryCamera);
            // An empty text also removes the extra margin row in GetPreferredSize.
            _textLabel.Text = "";
            _categories.ForEach(c => c.View.IsVisible = false);
            ToolTipInfo.Title = StringResources.BookmarkView_Bookmark_Title;
            ToolTipInfo.Text = _bookmark.GetTooltipText(_bookmark.PrimaryCamera);
            updateConstraints();
        }

        private void expand()
        {
            _titleLabel.Text = _bookmark.Title;
            _textLabel.Text = _bookmark.Message;
            // The chips are shown here, but the next measurement hides those that get no row.
            _categories.ForEach(c => c.View.IsVisible = true);

            updateConstraints();
        }

        private void updateMoreActionState()
        {
            // Opens the popup when the toggle goes on while it is closed, and closes it when the
            // toggle goes off while it is open. Opening needs a parent for GetRootPane.
            if (_moreActionPopup.PopupState == PopupPanelState.Collapsed && _moreActionButton.IsToggleOn)
            {
                // Open list is always offered; the other actions are added according to the
                // permission checks, and the popup contents are rebuilt on each opening.
                var buttons = new List<IGraphicControl>(new ISimpleButton[] { _openListButton});
                if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FeatureAccessExport))
                    buttons.Add(_exportButton);
                if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit))
                    buttons.Add(_editButton);
                if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit))
                    buttons.Add(_removeButton);
                _moreActionPopup.RemoveAllControls();
                _moreActionPopup.AddControls(buttons);
                _moreActionPopup.Expand(Parent.GetRootPane(), _moreActionButton);
            }
            else if (_moreActionPopup.PopupState == PopupPanelState.Expanded && !_moreActionButton.IsToggleOn)
            {
                _moreActionPopup.Collapse();
            }
        }

        private void updateConstraints()
        {
            // Without a Style there are no margins, so the constraints wait until a Style is set.
            if (Style == null) return;

            // Clears all constraints and rebuilds them from scratch, so chips dropped from the
            // layout leave no stale constraints.
            _layout.DiscardConstraints();

            _layout.SetConstraint(Edge.North, _titleHeader, Style.HorizontalMargin, Edge.North, this);
            _layout.SetConstraint(Edge.West, _titleHeader, Style.HorizontalMargin, Edge.West, this);

            _layout.SetConstraint(Edge.West,_titleLabel, 0, Edge.East, _titleHeader);
            _layout.SetConstraint(Edge.Top, _titleLabel, -Style.VerticalMargin / 2, Edge.Top, _titleHeader);
            _layout.SetConstraint(Edge.East, _titleLabel, 
                (_collapsible || _moreActionButton == null) ? -Style.HorizontalMargin * 2
                : -Style.HorizontalMargin - _moreActionButton.Width, 
                Edge.East, this);

            // -1 never matches a placed chip, so the first placed chip always starts a new row
            // under the title.
            int rowNumber = -1;
            if (_collapsible)
            {
                _layout.SetConstraint(Edge.North, _moreActionButton, Style.HorizontalMargin, Edge.North, this);
                _layout.SetConstraint(Edge.East, _moreActionButton, -Style.HorizontalMargin, Edge.East, this);
            }

            ILayoutableControl northEdge = _titleLabel;
            ILayoutableControl prevCategory = null;
            // Only chips placed by GetPreferredSize are positioned and made visible.
            _categories.Where(c => c.RowNumber != -1).ForEach(c =>
            {
                var categoryView = c.View;
                categoryView.IsVisible = true;
                if (c.RowNumber != rowNumber)
                {
                    // A new row hangs below the last chip of the previous row, or below the title
                    // for the first row.
                    northEdge = prevCategory ?? _titleLabel;
                    prevCategory = null;
                }

                if (prevCategory == null)
                {
                    _layout.SetConstraint(Edge.North, categoryView, Style.VerticalMargin * 2, Edge.South, northEdge);
                    _layout.SetConstraint(Edge.West, categoryView, Style.HorizontalMargin + Style.HorizontalMargin / 2, Edge.West, this);
                }
                else
                {
                    // Later chips in the same row share the row's top and follow the previous
                    // chip, separated by a vertical-margin gap.
                    _layout.SetConstraint(Edge.Top, categoryView, 0, Edge.Top, prevCategory);
                    _layout.SetConstraint(Edge.West, categoryView, Style.VerticalMargin, Edge.East, prevCategory);
                }

                prevCategory = categoryView;
                northEdge = categoryView;
                rowNumber = c.RowNumber;
            });

            // The text goes under the last placed chip (or the title) and is stretched down to the
            // card's bottom margin.
            _layout.SetConstraint(Edge.North, _textLabel, Style.VerticalMargin * 2, Edge.South, northEdge);
            _layout.SetConstraint(Edge.West, _textLabel, Style.HorizontalMargin + Style.HorizontalMargin / 2, Edge.West, this);
            _layout.SetConstraint(Edge.East, _textLabel, -Style.HorizontalMargin * 2, Edge.East, this);
            _layout.SetConstraint(Edge.South, _textLabel, -Style.VerticalMargin, Edge.South, this);
        }


        #endregion // Implementation

        /// <summary>
        /// Pairs a chip control with the row given to it by GetPreferredSize; -1 means not placed
        /// and hidden.
        /// </summary>
        private class CategoryView
        {
            public ICompositeBackgroundButton View { get; set; }
            public int RowNumber { get; set; }
        }
    }


    
}
