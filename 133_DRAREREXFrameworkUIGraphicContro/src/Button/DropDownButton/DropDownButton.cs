using System.Linq;
using DRAREREX.Framework.Utility;
using SWF = System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using CM = DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using BU = DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Button.DropDownButton
{
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Button.DropDownButton;
    using Contracts.GraphicControls.ContextMenu;
    using Contracts.GraphicControls.Widget;

    /// <summary>
    /// Object implementing simple button which when pressed displays DropDownMenu.
    /// </summary>
    public class DropDownButton : SimpleButton, IDropDownButton
    {
        private CM.IContextMenu _dropDownMenu;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="skinId">Id of control skin</param>
        /// <param name="factory">Instance of graphic controls factory.</param>
        /// <param name="renderer">Graphic controls renderer</param>
        public DropDownButton(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer)
        {
            // The menu drops down-right unless a caller changes this before the first show.
            MenuDropDirection = MenuDropDirection.DownRight;
        }
    
        /// <summary>
        /// Gets or sets direction of dropdown menu.
        /// Parameter has to be set before showing menu (because it is used to calculate menu position)
        /// </summary>
        public MenuDropDirection MenuDropDirection { get; set; }

        /// <summary>
        /// Gets or sets offset of dropdown menu.
        /// Parameter has to be set before showing menu (because it is used to calculate menu position)
        /// </summary>
        public Point DropDownOffset { get; set; }

        /// <summary>
        /// Alias to DropDownMenu. Getter is required by GraphicControlsSerializer.
        /// </summary>
        public CM.IContextMenu DropDownMenu
        {
            get { return _dropDownMenu; }
            set { setDropDownMenu(value); }
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Description:
        /// This button should have assigned DropDownMenu. As a child of DropDownMenu on a RootPane it is removed.
        /// Then Dispose method is called.
        /// </remarks>
        public override void Dispose()
        {
            if (_dropDownMenu != null)
            {
                var rootPane = GetRootPane();
                if (rootPane != null && rootPane.Controls.Contains(_dropDownMenu))
                {
                    rootPane.Controls.Remove(_dropDownMenu);
                }

                _dropDownMenu.Dispose();
            }

            base.Dispose();
        }

        /// <summary>
        /// Changes visibility of dropdown menu for this button  (alias MenuDropDownItem.Show())
        /// </summary>
        /// <remarks>
        /// Description:
        /// This method shows or hides immediately attached dropdwonList to this button. Then it adds dropdownList as a child of RootPane if needed
        /// and calculates its position.
        /// </remarks>
        public void ShowOrHideMenu()
        {
            var rootPane = GetRootPane();

            // Hiding is checked first, so a visible menu closes even when the button has no root
            // pane; the ClientSizeChanged handler is detached later in
            // dropDownMenu_VisibleChanged.
            if (_dropDownMenu.IsVisible)
            {
                _dropDownMenu.Hide();
                return;
            }

            // Without a root pane there is no surface to host the menu and no coordinate space to
            // place it in, so showing is skipped.
            if (rootPane == null)
            {
                return;
            }

            // The menu is attached to the root pane on first show and reused after that; Contains
            // guards against adding it twice.
            if (!rootPane.Controls.Contains(_dropDownMenu))
            {
                rootPane.Controls.Add(_dropDownMenu);
            }

            // MenuShowing is raised before the position is worked out, so handlers can still
            // change the items and therefore the preferred size used below.
            onMenuShowing();

            // Location is relative to the parent, so it is converted into root-pane coordinates,
            // which the menu needs because it is a child of the root pane.
            var location = Parent.ClientPointToRoot(Location);

            // The enum names and the helpers they call do not match one for one: DownRight uses
            // showDownMenu, UpLeft uses showUpRightMenu, DownLeft uses showDownRightMenu and every
            // other value uses showUpLeftMenu. Check the on-screen result before renaming
            // anything.
            switch (MenuDropDirection)
            {
                case MenuDropDirection.DownRight:
                    showDownMenu(rootPane, ref location);
                    break;
                case MenuDropDirection.UpLeft:
                    showUpRightMenu(ref location);
                    break;
                case MenuDropDirection.DownLeft:
                    showDownRightMenu(rootPane, ref location);
                    break;
                default:
                    showUpLeftMenu(ref location);
                    break;
            }

            // Location is set only after Show, because the up and left variants subtract
            // PreferredSize, which is read after Show.
            _dropDownMenu.Location = location;
            // ReSharper disable once RedundantNameQualifier
            rootPane.ClientSizeChanged += rootPane_ClientSizeChanged;
        }

        /// <inheritdoc />
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            // Only the left button toggles the menu; other buttons still go on to base handling.
            if (e.Button == MouseButtons.Left)
            {
                // ReSharper disable once UseNullPropagation
                if (_dropDownMenu != null)
                {
                    ShowOrHideMenu();
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Called when a MenuShowing should be handled
        /// </summary>
        public event global::System.EventHandler MenuShowing;

        /// <summary>
        /// The menu is anchored at the button's top-left corner plus the offset and grows upward.
        /// Example: with Y=200 and a preferred height of 80, the menu's top ends up at 120.
        /// </summary>
        private void showUpLeftMenu(ref Point point)
        {
            point.X = point.X + DropDownOffset.X;
            point.Y = point.Y + DropDownOffset.Y;

            // Show is passed the last item, and PreferredSize is read after Show, so the size used
            // matches the items being shown.
            _dropDownMenu.Show(DropDownMenu.Items.LastOrDefault());

            point.Y = point.Y - _dropDownMenu.PreferredSize.Height;
        }

        private void showUpRightMenu(ref Point point)
        {
            // The anchor is the button's right edge, so the menu opens to the left of that edge
            // and above the button.
            point.X = point.X + Width + DropDownOffset.X;
            point.Y = point.Y + DropDownOffset.Y;

            // The limits are the space to the left of and above the anchor, so a menu placed
            // up-left cannot cross the root pane's top-left corner.
            _dropDownMenu.MaximumSize = new Size(point.X, point.Y);

            _dropDownMenu.Show(_dropDownMenu.Items.LastOrDefault());
            var prefSize = _dropDownMenu.PreferredSize;

            point.X -= prefSize.Width;
            point.Y -= prefSize.Height;
        }

        private void showDownRightMenu(IBaseRootPane rootPane, ref Point point)
        {
            // The anchor is the bottom-right corner, so the menu opens below the button and is
            // right-aligned with it.
            point.X = point.X + Width + DropDownOffset.X;
            point.Y = point.Y + Height + DropDownOffset.Y;

            // Width is limited to the space left of the anchor and height to the space below it
            // inside the root pane.
            _dropDownMenu.MaximumSize = new Size(point.X, rootPane.ClientSize.Height - point.Y);
            _dropDownMenu.Show(_dropDownMenu.Items.LastOrDefault());

            var prefSize = _dropDownMenu.PreferredSize;
            point.X -= prefSize.Width;
        }
        
        private void showDownMenu(IBaseRootPane rootPane, ref Point point)
        {
            // The menu hangs below the button starting at its left edge. Its maximum size is the
            // rest of the root pane to the right and below, and the location needs no correction
            // after Show.
            point.X = point.X + DropDownOffset.X;
            point.Y = point.Y + Height + DropDownOffset.Y;

            _dropDownMenu.MaximumSize = new Size(rootPane.ClientSize.Width - point.X, rootPane.ClientSize.Height - point.Y);
            _dropDownMenu.Show();
        }

        /// <summary>
        /// The button's checked state mirrors the menu's visibility. Any visibility change detaches
        /// the resize handler, and ShowOrHideMenu attaches it again after every show.
        /// </summary>
        private void dropDownMenu_VisibleChanged(object sender, global::System.EventArgs e)
        {
            SetCheck(_dropDownMenu.IsVisible);
            var rootPane = GetRootPane();
            // ReSharper disable once UseNullPropagation
            if (rootPane != null)
            {
                // ReSharper disable once RedundantNameQualifier
                rootPane.ClientSizeChanged -= rootPane_ClientSizeChanged;
            }
        }

        /// <summary>
        /// On resize, the menu is hidden instead of moved, because its position and maximum size
        /// were worked out for the old client size.
        /// </summary>
        private void rootPane_ClientSizeChanged(object sender, global::System.EventArgs e)
        {
            _dropDownMenu.Hide();
        }

        private void setDropDownMenu(IContextMenu dropDownMenu)
        {
            // Setting the same menu again is ignored, so the handlers are never subscribed twice.
            if (_dropDownMenu == dropDownMenu)
            {
                return;
            }

            // The handlers are detached from the previous menu, so a menu that has been replaced
            // no longer drives this button.
            if (_dropDownMenu != null)
            {
                _dropDownMenu.VisibleChanged -= dropDownMenu_VisibleChanged;
                _dropDownMenu.MenuHide -= dropDownMenu_MenuHide;
            }

            _dropDownMenu = dropDownMenu;

            if (_dropDownMenu != null)
            {
                _dropDownMenu.VisibleChanged += dropDownMenu_VisibleChanged;
                _dropDownMenu.MenuHide += dropDownMenu_MenuHide;
                // The button toggles its menu itself, so the menu's own close-on-mouse-down leaves it alone.
                _dropDownMenu.Owner = this;
            }
        }

        /// <summary>
        /// Hiding is cancelled when the pointer is over this button, so the button's own mouse-down
        /// can toggle the menu; otherwise the click would close it and ShowOrHideMenu would open it
        /// again. It is also cancelled over a control owned by a drop-down item.
        /// </summary>
        private void dropDownMenu_MenuHide(object sender, HideEventArgs e)
        {
            // ReSharper disable once UseIndexedProperty
            e.Cancel = e.Cancel ||
                       e.ControlWithMouse == this ||
                       _dropDownMenu.Items
                           .OfType<DropDownMenu.DropDownMenuItem>()
                           .Any(item => item.OwnsControl(e.ControlWithMouse));
        }

        private void onMenuShowing()
        {
            CallHelper.Call(MenuShowing, this);
        }
    }
}
