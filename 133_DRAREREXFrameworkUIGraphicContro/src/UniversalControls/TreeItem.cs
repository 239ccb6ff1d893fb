/*
 * Builds a tree node control on top of ListItem: the node's own button, a child ItemTreeView
 * indented beneath it, an expand button and two link lines drawn to connect nodes. InitLayout must
 * run first, because it creates ChildItems and wires child events, and CreateAreas and
 * ValidateLayout read ChildItems to place the links. The expand button's checked state is the
 * expand state: onExpandChanged shows or hides the children and re-lays out the node. Click, check
 * and Expanded events from descendants are forwarded upward. In-place renaming runs from BeginEdit
 * to EndEdit and reports its outcome through TextChanged.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    using DRAREREX.Framework.UI.GraphicControls.Images;
    using global::System.Drawing;
    using global::System.Linq;

    public partial class TreeItem : ListItem
    {
        private IRectangularArea _horizontalLink;
        private IRectangularArea _verticalLink;
        private readonly Button _expandButton = new Button("TreeView.Expand", false, false, false, true);
        private IGlobalEvents _globalEvents;
        private TextBox _editBox;
        private string _originalEditText;
        /// <summary>
        /// Lets the expand button show before any child item exists, for children that will be
        /// loaded later.
        /// </summary>
        private bool _hasUnrealizedChildren;

        public TreeItem(bool isChild) : base(false)
        {
            IsChild = isChild;
        }

        protected bool IsChild { get; }

        protected virtual ItemTreeView CreateChildItems(bool isChild)
        {
            return new ItemTreeView(isChild);
        }

        protected ItemTreeView ChildItems { get; private set; }

        protected Button ExpandButton => _expandButton;

        public void BeginEdit()
        {
            // The edit box is null outside an edit, because EndEdit clears it, so each edit
            // creates a fresh box and subscribes to global mouse-down again.
            if (_editBox == null)
            {
                _editBox = new TextBox(true);
                _editBox.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == global::System.Windows.Forms.Keys.Return)
                    {
                        EndEdit(true);
                    }
                    else if (e.KeyCode == global::System.Windows.Forms.Keys.Escape)
                    {
                        EndEdit(false);
                    }
                };
                _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
                _globalEvents.GlobalMouseDown += OnGlobalMouseDown;
            }

            _originalEditText = Text;
            _editBox.Text = Text;
            var itemButtonBounds = ItemButton.Bounds;
            // Centres the edit box on the item button; for example, a button 24 high and a box 20
            // high give an offset of 2.
            var heightOffset = (itemButtonBounds.Height - _editBox.Height) / 2;
            _editBox.Bounds = new Rectangle(
                itemButtonBounds.X,
                itemButtonBounds.Y + heightOffset,
                itemButtonBounds.Width,
                _editBox.Height
            );
            _editBox.IsVisible = true;
            // The button text is cleared so it does not show behind the edit box; EndEdit restores
            // it.
            ItemButton.Text = string.Empty;
            Controls.Add(_editBox);
            _editBox.RequestFocus();
        }

        public void EndEdit(bool save)
        {
            if (_editBox == null)
            {
                return;
            }

            var newText = _editBox.Text;
            // The button always gets the original text back; the edited text leaves only in the
            // event data, even when saved.
            ItemButton.Text = _originalEditText;
            if (Controls.Contains(_editBox))
            {
                Controls.Remove(_editBox);
            }

            _editBox = null;
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseDown -= OnGlobalMouseDown;
                _globalEvents = null;
            }

            // Cancelling, or saving unchanged text, still raises TextChanged, but with null data,
            // so listeners can tell that no rename happened.
            if (save && newText != _originalEditText)
            {
                CallHelper.Call(this, TextChanged, new DataEventArgs<string>(newText));
            }
            else
            {
                CallHelper.Call(this, TextChanged, new DataEventArgs<string>(null));
            }
        }

        private void OnGlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // Clicks on the edit box or its children keep the edit open; any other mouse-down
            // commits it.
            if (_editBox == null || !_editBox.IsVisible || e.ControlWithMouse == _editBox ||
                e.ControlWithMouse.IsAncestor(_editBox))
            {
                return;
            }

            EndEdit(true);
        }

        public override void InitLayout(IItem itemDescription)
        {
            base.InitLayout(itemDescription);
            // ChildItems stays null until this point, so the child-related members below need
            // InitLayout to have run.
            ChildItems = CreateChildItems(true);
            ChildItems.AutoSize = this.AutoSize;
            ChildItems.ItemClick += CallClick;
            ChildItems.ItemCheckedChanged += CallCheckedChanged;
            // Expanded events from any descendant reach this node's Expanded, so a subscriber at
            // the root hears about expansion anywhere below.
            ChildItems.ItemExpanded += callExpanded;
            // The 20-pixel left margin indents every child level relative to its parent.
            ChildItems.Margin = new global::System.Windows.Forms.Padding(20, 0, 0, 0);

            var treeItemDescription = itemDescription as TreeItemDescription;
            _hasUnrealizedChildren = treeItemDescription?.HasUnrealizedChildren ?? false;
            // The expand button and the children's visibility start from the description; a
            // description of any other type starts collapsed.
            ChildItems.IsVisible = _expandButton.IsChecked = treeItemDescription?.Expanded ?? false;
            _expandButton.IsCheckable = true;
            // The top margin centres the expand button vertically on the item button.
            _expandButton.Margin = new global::System.Windows.Forms.Padding(2, (ItemButton.Height - _expandButton.Height) / 2, 2, 2);
            _expandButton.CheckedChanged += onExpandChanged;
            // Runs after the expand button is set up, because the margin depends on its width.
            SetItemButtonMargin();

            var layout = new BoxLayout();
            layout.Items.Add(ItemButton);
            layout.Items.Add(ChildItems);
            Layout = layout;
            Controls.Add(_expandButton);
        }

        public bool IsExpanded
        {
            get { return _expandButton.IsChecked; }
            set { _expandButton.IsChecked = value; }
        }

        public bool HasUnrealizedChildren
        {
            get => _hasUnrealizedChildren;
            set
            {
                if (_hasUnrealizedChildren == value)
                {
                    return;
                }

                _hasUnrealizedChildren = value;
                // Re-layout is needed because hasChildItems, which ValidateLayout uses to decide
                // whether the expand button shows, reads this flag.
                InvalidateLayout();
            }
        }

        private void callExpanded(object sender, EventArgs e)
        {
            // The original sender is kept, so listeners see the node that actually expanded, not
            // this one.
            CallHelper.Call(Expanded, sender, e);
        }

        public event EventHandler Expanded;

        public event EventHandler<DataEventArgs<string>> TextChanged;

        public void Expand()
        {
            _expandButton.IsChecked = true;
        }

        protected virtual void SetItemButtonMargin()
        {
            ItemButton.Margin = new global::System.Windows.Forms.Padding(7 + _expandButton.Width , 0 , 0 , 0);
        }

        protected override void CreateAreas(IGraphics graphics)
        {
            base.CreateAreas(graphics);
            _horizontalLink = graphics.CreateArea<IRectangularArea>();
            _horizontalLink.Images = getLinkImage("TreeView.HorizontalLink");
            _horizontalLink.Bounds = horizontalLinkBounds;
            Areas.Add(_horizontalLink);
            _verticalLink = graphics.CreateArea < IRectangularArea>();
            _verticalLink.Images = getLinkImage("TreeView.VerticalLink");
            _verticalLink.Bounds = verticalLinkBounds;
            Areas.Add(_verticalLink);
        }

        public override IItemCollection Items
        {
            get { return ChildItems; }
        }

        public ListItem Add(string text, object data = null, bool isChecked = false, bool checkable = false)
        {
            return ChildItems.Add(text, data, isChecked, checkable);
        }

        private void onExpandChanged(object sender, EventArgs e)
        {
            // Expanded is raised only when the children become visible; collapsing raises nothing.
            ChildItems.IsVisible = _expandButton.IsChecked;
            InvalidateLayout();
            if (ChildItems.IsVisible)
            {
                CallHelper.Call(this, Expanded);
            }
        }

        /// <summary>
        /// True when there are children still to load or at least one child not hidden by the
        /// filter; filtered-out children alone leave the node looking like a leaf.
        /// </summary>
        private bool hasChildItems => _hasUnrealizedChildren || ChildItems.Any(x => !x.IsHiddenByFilter);

        private RectangleF horizontalLinkBounds
        {
            get
            {
                var maxMarginSize = 10;
                var y = ItemButton.Height / 2;
                var width = 10;
                var widthOffset = (_expandButton.Width / 2) - 2;
                var linkHeight = 1;
                // A leaf that is a child gets a full 10-wide stub from x 10; a root leaf draws no
                // link.
                if (!hasChildItems)
                {
                    return IsChild ? new RectangleF(maxMarginSize, y, width, linkHeight) : RectangleF.Empty;
                }

                // With children, the link starts past the expand button's centre; for example, a
                // button 16 wide gives an offset of 6 and bounds x 16, width 4.
                return new RectangleF(maxMarginSize + widthOffset, y, width - widthOffset, linkHeight);
            }
        }

        private RectangleF verticalLinkBounds
        {
            get
            {
                if (ChildItems.Any(x => !x.IsHiddenByFilter) && _expandButton.IsChecked)
                {
                    // Only the last child that is visible and not filtered decides how far the
                    // vertical line reaches down.
                    var lastChildren = ChildItems.OfType<ListItem>().Where(x => !x.IsHiddenByFilter && x.IsVisible).ToList();
                    if (lastChildren.Any())
                    {
                        var last = lastChildren.Last();
                        var heightOffst = last.Items.Any(x => !x.IsHiddenByFilter) ? (_expandButton.Height / 2) - 2 : 0;
                        // The line drops from near the bottom of the item button to the last
                        // child's row; for example, a last child at Y 40 with no visible children
                        // gives a height of 57, and a 16-high expand button on that child would
                        // reduce it by 6.
                        return new RectangleF(29, ItemButton.Height - 3, 1, last.Location.Y + 17 - heightOffst);
                    }
                }

                return RectangleF.Empty;
            }
        }

        public override void ValidateLayout()
        {
            base.ValidateLayout();
            var value = hasChildItems;
            _expandButton.IsVisible = value;
            if (value)
            {
                _expandButton.Location = new global::System.Drawing.Point(2, (ItemButton.Height - _expandButton.Height) / 2 + 1);
            }

            // The link areas exist only after CreateAreas, so they are null on any layout pass
            // before it.
            if (_verticalLink != null)
            {
                _verticalLink.Bounds = verticalLinkBounds;
            }

            if (_horizontalLink != null)
            {
                _horizontalLink.Bounds = horizontalLinkBounds;
            }
        }

        protected override global::System.Drawing.Size GetPreferredSize(global::System.Drawing.Size proposedSize)
        {
            // The extra width matches the left margin set in SetItemButtonMargin, so the indented
            // item button is not clipped.
            return Panel.PreferredSize + new global::System.Drawing.Size(7 + _expandButton.Width, 0);
        }

        protected override IEnumerable<UniversalWidget> StyleReceivingControls
        {
            get
            {
                yield return ChildItems;
            }
        }

        private WidgetResourceImage getLinkImage(string imageName)
        {
            return new WidgetResourceImage(imageName, stretch: true);
        }
    }
}
