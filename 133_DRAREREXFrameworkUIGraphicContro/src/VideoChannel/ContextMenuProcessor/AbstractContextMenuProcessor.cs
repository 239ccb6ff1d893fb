/*
 * Builds, shows and positions a drop-down context menu for one video channel view, with subclasses
 * supplying the menu items and their click wiring. Every fill first disposes the old items, then
 * adds the subclass items plus an optional Macros submenu, then asks the subclass to subscribe,
 * and the menu is enabled only if something was added. The menu opens below the view's state
 * button when it fits inside the root pane, otherwise above it. Size and location events from the
 * channel view, and later from the enclosing monitor view, reposition the menu while it is open
 * for this view. Macros are offered when their first action targets this camera or when their
 * camera bindings name it or a group it belongs to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.Layouts;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    /// <summary>
    /// Subclasses implement BuildMenuItems together with the paired SubscribeMenuItemEvent and
    /// UnsubscribeMenuItemEvent, and call ShowContextMenu or RefillContextMenuIfVisible to drive
    /// the menu.
    /// </summary>
    public abstract class AbstractContextMenuProcessor : IDisposable
    {
        private const string MACROS_MENU_ITEM_KEY = "MacrosMenuItem";
        /// <summary>
        /// Stays null until view_ParentChanged finds a monitor view as the channel view's
        /// grandparent; until then only the channel view's events reposition the menu.
        /// </summary>
        private IVideoMonitorView _videoMonitorView;
        private readonly DRAREREX.Framework.UI.GraphicControls.ContextMenu.ContextMenu _menu;

        #region Properties

        /// <summary>
        /// WithContext is called on every access, so each use builds a logger for this instance.
        /// </summary>
        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        protected Contracts.GraphicControls.VideoChannel.IVideoChannelView View { get; }

        protected VideoChannel Channel { get; }

        #endregion

        #region Constructors

        protected AbstractContextMenuProcessor(VideoChannel channel,
                                               DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu.IContextMenu menu)
        {
            _menu = Guard.ArgumentNotNull(menu, nameof(menu)) as DRAREREX.Framework.UI.GraphicControls.ContextMenu.ContextMenu;
            Channel = Guard.ArgumentNotNull(channel, nameof(channel));
            // The view is read once here; the event subscriptions and all positioning use this
            // captured reference.
            View = channel.View;

            subscribeVideoChannelView();
        }

        #endregion

        #region Methods

        #region Public methods

        public virtual void Dispose()
        {
            // Items are torn down even when View is null, but clearing, hiding and unsubscribing
            // happen only with a view, matching the constructor, which subscribes nothing without
            // one.
            destroyMenuItems();

            if (View != null)
            {
                _menu.Clear();
                _menu.Hide();

                unsubscribeVideoChannelView();
                unsubscribeVideoMonitorView();
            }
        }

        #endregion Public methods

        #region Protected methods

        protected abstract void SubscribeMenuItemEvent();

        protected abstract void UnsubscribeMenuItemEvent();

        protected abstract IEnumerable<IMenuItem> BuildMenuItems();

        /// <summary>
        /// GetItemsBy is applied to each top-level item and the results are flattened, so every
        /// matching item at any depth gets the handler.
        /// </summary>
        protected void SubscribeClickMenuItemEvent(string menuName, EventHandler eventHandler)
        {
            foreach (var menuItem in _menu.Items
                .SelectMany(menuItem => menuItem.GetItemsBy(menuName)))
            {
                menuItem.Click += eventHandler;
            }
        }

        /// <summary>
        /// Must receive the same delegate instance that was subscribed, or the removal has no
        /// effect.
        /// </summary>
        protected void UnsubscribeClickMenuItemEvent(string menuName, EventHandler eventHandler)
        {
            foreach (var menuItem in _menu.Items
                .SelectMany(menuItem => menuItem.GetItemsBy(menuName)))
            {
                menuItem.Click -= eventHandler;
            }
        }

        /// <summary>
        /// Does nothing unless the menu is open and owned by this view. Hiding before the refill
        /// lets showContextMenu show it again and recompute bounds for the new content.
        /// </summary>
        protected void RefillContextMenuIfVisible()
        {
            if (isActualVisibleMenu())
            {
                _menu.Hide();
                fillContextMenu();
                showContextMenu();
            }
        }

        /// <summary>
        /// Acts as a toggle: a second call while the menu is visible only closes it, without
        /// rebuilding.
        /// </summary>
        protected void ShowContextMenu()
        {
            if (_menu.IsVisible)
            {
                _menu.Hide();
            }
            else
            {
                fillContextMenu();
                showContextMenu();
            }
        }

        #endregion Protected methods

        #region Private methods

        private void destroyMenuItems()
        {
            // With no items there is nothing to detach or dispose, so the subclass unsubscribe is
            // skipped as well.
            if (_menu.Items.Count == 0)
            {
                return;
            }

            // Handlers are removed while the items still exist and before they are disposed.
            UnsubscribeMenuItemEvent();

            foreach (var menuItem in _menu.Items)
            {
                menuItem.Dispose();
            }

            _menu.Clear();
        }

        private void showContextMenu()
        {
            // IsEnabled is false when the last fill produced no items, so an empty menu is never
            // shown.
            if (_menu.IsEnabled)
            {
                _menu.Show();
                // Setting Owner marks the menu as shown for this view, which isActualVisibleMenu
                // and the reposition handlers rely on.
                _menu.Owner = View;
                setMenuBounds();
            }
        }

        /// <summary>
        /// Used by all the size, location and padding handlers so that layout changes reposition
        /// only a menu that is open for this view.
        /// </summary>
        private void trySetMenuBounds()
        {
            if (!isActualVisibleMenu())
            {
                return;
            }

            setMenuBounds();
        }

        private void setMenuBounds()
        {
            // The anchor is the state button's bottom-left corner in root coordinates.
            var buttonClientLocation = View.ClientPointToRoot(new Point(View.Elements.StateButtonBounds.X,
                                                                        View.Elements.StateButtonBounds.Bottom));

            // Example: the anchor maps to root y 480, MaxHeight is 200 and the root pane bottom is
            // 600; 480 + 200 = 680 is not below 600, so the else branch places the menu above the
            // button.
            if (buttonClientLocation.Y + _menu.MaxHeight < View.GetRootPane().Bounds.Bottom)
            {
                _menu.Location = View.ClientPointToRoot(new Point(View.Elements.StateButtonBounds.X,
                                                                  View.Elements.StateButtonBounds.Bottom));
                _menu.Alignment = ContentAlignment.TopLeft;
                // Below the button the menu may grow only up to the root pane's right and bottom
                // edges from its location.
                _menu.MaximumSize = new Size(View.GetRootPane().Width - _menu.Location.X,
                                             View.GetRootPane().Height - _menu.Location.Y);
            }
            else
            {
                // Above the button the location is shifted up by MaxHeight from the button top,
                // and bottom-left alignment makes the content sit against the button.
                _menu.Location = View.ClientPointToRoot(new Point(View.Elements.StateButtonBounds.X,
                                                                  View.Elements.StateButtonBounds.Top - _menu.MaxHeight));
                _menu.Alignment = ContentAlignment.BottomLeft;
                // MaxHeight is added back because the location was moved up by that amount.
                _menu.MaximumSize = new Size(View.GetRootPane().Width - _menu.Location.X,
                                             View.GetRootPane().Height - _menu.Location.Y + _menu.MaxHeight);
            }

            // Keeps the menu drawn over sibling controls in its parent.
            _menu.Parent.Controls.BringToFront(_menu);
        }

        private void fillContextMenu()
        {
            destroyMenuItems();

            // The Macros entry, when present, always comes after the subclass items.
            var menuItems = BuildMenuItems().Concat(updateMacroRunMenu());

            foreach (var menuItem in menuItems)
            {
                _menu.Add(menuItem);
            }

            // Subscription happens after the items are in _menu, because the Subscribe and
            // Unsubscribe click helpers search _menu.Items.
            SubscribeMenuItemEvent();

            // An empty result disables the menu, which makes showContextMenu a no-op.
            _menu.IsEnabled = menuItems.Any();
        }

        private IEnumerable<IMenuItem> updateMacroRunMenu()
        {
            var adapter = Channel.Camera;
            var blp = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator
                        .GetInstance<IBusinessLayerProvider>();
            // Takes the first folder in the camera's domain as the root for group lookups; it may
            // be null, and then only direct group membership counts.
            var rootFolder = blp.Folders.Items
                .FirstOrDefault(f => f.Domain == adapter.Domain);

            var macros = MacroExtensions.GetMacros(blp.RootCollection.MainRoot, false, false, true)
                .Where(m =>
                {
                    // Only the first rule is examined for a targeted action; the camera's
                    // telemetry is fetched for each such macro.
                    if (m.Rules.Any() && m.Rules[0].TypeCase == Norvivio.Bl.Logic.MacroRule.TypeOneofCase.Action)
                    {
                        var telemetry = adapter.GetAvailableTelemetry();

                        // PTZ goto and tour actions match on telemetry name; GUI actions match on
                        // the first '|'-separated field of their data; export and replication
                        // match on camera name.
                        if (telemetry != null
                            && (m.Rules[0].Action.Action.GotoPtz?.Telemetry == telemetry.Name ||
                                m.Rules[0].Action.Action.GotoPtzTour?.Telemetry == telemetry.Name ||
                                m.Rules[0].Action.Action.Gui?.Data.Split('|').FirstOrDefault() == adapter.Name ||
                                m.Rules[0].Action.Action.Export?.Camera == adapter.Name ||
                                m.Rules[0].Action.Action.Replication?.Camera == adapter.Name))
                        {
                            return true;
                        }
                    }

                    // Macros that have rules but no matching action still qualify through their
                    // camera bindings.
                    return m.Rules.Any() && cameraMatchesBindings(adapter, m.CameraBindings, rootFolder);
                })
                .ToList();

            if (!macros.Any())
            {
                // No macros means no Macros menu item at all.
                return Enumerable.Empty<IMenuItem>();
            }

            var macrosMenuItem = Channel.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30",
                                                                        MACROS_MENU_ITEM_KEY,
                                                                        default(IMenuItem),
                                                                        StringResources.MenuItem_Macros);
            macrosMenuItem.AddSubMenu(createMacroPopupMenu(macros));
            
            return new [] { macrosMenuItem };
        }

        private PopupMenu createMacroPopupMenu(IEnumerable<Norvivio.Bl.Logic.MacroConfig> macros)
        {
            var macrosPopup = new PopupMenu
            {
                AutoSize = true
            };
            // Width is capped at 450 while the existing maximum height is kept.
            macrosPopup.MaximumSize = new Size(450, macrosPopup.MaximumSize.Height);
            macrosPopup.Items.BackgroundImage = null;
            // The constructor styles each popup row with a fixed height of 40 and 20-pixel left
            // and right text padding.
            macrosPopup.SetItemConstructor(o =>
            {
                var listItem = new ListItem(false);
                listItem.Panel.SetBackgroundImage("Menu.MenuItem3", true, false);
                listItem.Panel.FixedSize = new Size(default, 40);
                listItem.Panel.SetTextStyle(new TextStyle(Styles.Fonts.MENU_TEXT, DRAREREX.Framework.UI.Layouts.Alignment.LEFT, new Padding(20, 0, 20, 0)), 0, null);
                return listItem;
            });

            foreach (var macro in macros)
            {
                // Each foreach iteration captures its own macro, so every row runs its own macro
                // and then closes the main menu.
                macrosPopup.Items.Add(macro.GetName(), new Action(() =>
                {
                    macro.Run();
                    _menu.Hide();
                }));
            }

            return macrosPopup;
        }

        /// <summary>
        /// A binding matches if it equals the camera name exactly, or if it parses as a GUID and
        /// names a group the camera belongs to directly or through a descendant folder.
        /// </summary>
        private static bool cameraMatchesBindings(ICameraAdapter adapter,
                                                  IEnumerable<string> cameraBindings,
                                                  IFolder rootFolder)
        {
            if (adapter == null || cameraBindings.IsNullOrEmpty())
            {
                return false;
            }

            foreach (var binding in cameraBindings)
            {
                if (binding == adapter.Name)
                {
                    return true;
                }

                if (Guid.TryParse(binding, out _) && cameraBelongsToGroup(adapter, binding, rootFolder))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool cameraBelongsToGroup(ICameraAdapter adapter, string groupId, IFolder rootFolder)
        {
            // Without a group id or any camera groups there is nothing to compare, so the result
            // is false.
            if (string.IsNullOrEmpty(groupId) || adapter?.GroupIds == null || !adapter.GroupIds.Any())
            {
                return false;
            }

            // Fast path: direct membership
            if (adapter.GroupIds.Contains(groupId))
            {
                return true;
            }

            if (rootFolder == null)
            {
                return false;
            }

            // Example: the camera lists folder B, B's parent is A and the binding is A; B is found
            // under the root, and the walk up from B reaches A.
            foreach (var folderId in adapter.GroupIds)
            {
                var folder = findFolderById(rootFolder, folderId);

                if (folder != null && isGroupOrAncestor(folder, groupId))
                {
                    return true;
                }
            }

            return false;
        }

        private static IFolder findFolderById(IFolder rootFolder, string groupId)
        {
            // Linear search over the folder tree from rootFolder, repeated once per group of the
            // camera.
            return rootFolder.Traverse()
                .FirstOrDefault(folder => folder.Id == groupId);
        }

        /// <summary>
        /// The walk starts at the folder itself, so a folder counts as its own ancestor, and it
        /// stops when Parent has no value.
        /// </summary>
        private static bool isGroupOrAncestor(IFolder folder, string targetGroupId)
        {
            var current = folder;

            while (current != null)
            {
                if (current.Id == targetGroupId)
                {
                    return true;
                }

                current = current.Parent.HasValue ? current.Parent.Value : null;
            }

            return false;
        }

        private void subscribeVideoMonitorView()
        {
            if (_videoMonitorView == null)
            {
                return;
            }

            _videoMonitorView.LocationChanged += videoMonitorView_LocationChanged;
            _videoMonitorView.SizeChanged += videoMonitorView_SizeChanged;
        }

        private void unsubscribeVideoMonitorView()
        {
            if (_videoMonitorView == null)
            {
                return;
            }

            _videoMonitorView.LocationChanged -= videoMonitorView_LocationChanged;
            _videoMonitorView.SizeChanged -= videoMonitorView_SizeChanged;
        }

        private void subscribeVideoChannelView()
        {
            if (View == null)
            {
                return;
            }

            View.LocationChanged += view_LocationChanged;
            View.SizeChanged += view_SizeChanged;
            View.PaddingChanged += view_PaddingChanged;
            View.ParentChanged += view_ParentChanged;
        }

        private void unsubscribeVideoChannelView()
        {
            if (View == null)
            {
                return;
            }

            View.LocationChanged -= view_LocationChanged;
            View.SizeChanged -= view_SizeChanged;
            View.PaddingChanged -= view_PaddingChanged;
            View.ParentChanged -= view_ParentChanged;
        }

        #endregion Private methods

        #region Event handlers

        /// <summary>
        /// Runs until a monitor view is found as the channel view's grandparent; it then subscribes
        /// to that monitor view and unsubscribes itself, so the lookup happens at most once.
        /// </summary>
        private void view_ParentChanged(object sender, DataEventArgs<Contracts.GraphicControls.Widget.IWidget> dataEventArgs)
        {
            if (_videoMonitorView == null)
            {
                var videoChannelViewParent = View.Parent;

                if (videoChannelViewParent != null && videoChannelViewParent.Parent is IVideoMonitorView)
                {
                    _videoMonitorView = View.Parent.Parent as IVideoMonitorView;
                    subscribeVideoMonitorView();
                    View.ParentChanged -= view_ParentChanged;
                }
            }
        }

        private void videoMonitorView_SizeChanged(object sender, EventArgs eventArgs)
        {
            trySetMenuBounds();
        }

        private void videoMonitorView_LocationChanged(object sender, EventArgs eventArgs)
        {
            trySetMenuBounds();
        }

        private void view_SizeChanged(object sender, EventArgs eventArgs)
        {
            trySetMenuBounds();
        }

        private void view_LocationChanged(object sender, EventArgs e)
        {
            trySetMenuBounds();
        }

        private void view_PaddingChanged(object sender, EventArgs eventArgs)
        {
            trySetMenuBounds();
        }

        #endregion Event handlers

        /// <summary>
        /// True only while the menu is visible and its Owner is this processor's view.
        /// </summary>
        private bool isActualVisibleMenu()
        {
            return _menu.IsVisible && _menu.Owner == View;
        }

        #endregion Methods
    }
}
