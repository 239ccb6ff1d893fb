/*
 * Builds a fixed-size burger drop-down button and fills its menu with a user row, a hidden
 * change-password sub-row, client settings, system journal and exit entries, split by separators.
 * Item clicks raise the public events, except the user row, which toggles the change-password
 * sub-row. Each time the menu is about to show, access is checked again: this decides whether the
 * sub-row can be expanded and whether the journal entry is visible. Every click subscription is
 * recorded in a list so that Dispose can detach exactly those handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.GraphicControls.DropDownMenu;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.Security;

namespace DRAREREX.Application.Common.Controllers
{
	public class SystemMenuController : IDisposable
	{
		public const string MENU_BUTTON_SKIN_ID = "{8F2C7A14-6B9D-4E3F-A1C5-2D7E9B4F1A6C}";
		public const string MENU_SKIN_ID = "{C4A91E27-3F8B-4D62-9E15-7A6C2B8F3D40}";
		public const string MENU_ITEM_SKIN_ID = "{1D6B3F94-2A7C-4E81-B5D9-8C4F2E7A1B63}";
		public const string MENU_SUB_ITEM_SKIN_ID = "{2F9B6C43-8E15-4A7D-93C6-5B1E7D4A8F92}";
		public const string MENU_ITEM_TEXT_SKIN_ID = "{7E2A4C18-9B3D-4F65-8A1C-3D6E9B2F7C84}";
		public const string MENU_ITEM_EXIT_SKIN_ID = "{3A8D5F21-7C4B-4E96-B2D8-1F5A9C3E7B40}";
		public const string MENU_ITEM_EXIT_TEXT_SKIN_ID = "{B6F3C28A-4D71-4E59-9A2C-7B8E1F4D3A65}";
		public const string MENU_ICON_SKIN_ID = "{D1E84F37-5A2C-4B69-9F18-6C3A7E2D5B40}";
		public const string MENU_SEPARATOR_SKIN_ID = "{5C7E1A93-4F26-4B8D-A3E1-6D9F2C4B78E5}";

		public const int MenuItemTextLeftMargin = 34;
		public const int MenuSubItemIndent = 20;

		private const string ICON_BURGER = "SystemMenu.SystemMenu_Burger";
		private const string ICON_USER = "SystemMenu.SystemMenu_User";
		private const string ICON_SETTINGS = "SystemMenu.SystemMenu_Settings";
		private const string ICON_JOURNAL = "SystemMenu.SystemMenu_Journal";
		private const string ICON_EXIT = "SystemMenu.SystemMenu_Exit";
		private const string ICON_ARROW_DOWN = "SystemMenu.SystemMenu_ArrowDown";
		private const string ICON_ARROW_UP = "SystemMenu.SystemMenu_ArrowUp";
		private const string ICON_CHANGE_PASSWORD = "SystemMenu.SystemMenu_ChangePassword";

		private const int BurgerWidth = 32;
		private const int BurgerIconWidth = 16;
		private const int BurgerIconHeight = 10;
		private const int ArrowSize = 18;
		private const int IconSize = 26;
		private const int MenuWidth = 226;

		private readonly IUIControlsFactory _controlsFactory;
		private readonly IDropDownButton _menuButton;
		/// <summary>
		/// Pairs each subscribed item with the handler attached to it. Separators are never
		/// subscribed, so they never appear here.
		/// </summary>
		private readonly List<KeyValuePair<IMenuItem, EventHandler>> _menuItems = new List<KeyValuePair<IMenuItem, EventHandler>>();

		private IMenuItem _userItem;
		private IMenuItem _changePasswordItem;
		private IMenuItem _systemJournalItem;
		private SvgImageBox _collapsedArrow;
		private SvgImageBox _expandedArrow;
		/// <summary>
		/// Stays false until the first MenuShowing, so before the menu has opened once the user row
		/// cannot expand the sub-row.
		/// </summary>
		private bool _canChangePassword;

		public SystemMenuController(IUIControlsFactory controlsFactory)
		{
			_controlsFactory = DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

			_menuButton = _controlsFactory.CreateDropDownButton(MENU_BUTTON_SKIN_ID);
			// The factory builds the menu with its own skin, and the button owns that menu as its
			// drop-down.
			_menuButton.MenuDropDirection = MenuDropDirection.MenuLeftTopLeft;
			// Left edge -= 194.
			_menuButton.DropDownOffset = new Point(-(MenuWidth - BurgerWidth), 0);
			_menuButton.DropDownMenu = _controlsFactory.CreateDropDownMenu(MENU_SKIN_ID);
			_menuButton.MenuShowing += menuButton_MenuShowing;

			setBurgerIcon();
			fillMenu();
		}

		public IDropDownButton MenuButton
		{
			get { return _menuButton; }
		}

		public event EventHandler ChangePasswordSelected;
		public event EventHandler ClientSettingsSelected;
		public event EventHandler SystemJournalSelected;
		public event EventHandler ExitSelected;

		public void Dispose()
		{
			// Only unsubscribes. A second call is harmless, because removing a handler that is
			// already gone does nothing and the list is empty by then.
			_menuButton.MenuShowing -= menuButton_MenuShowing;
			foreach (var item in _menuItems)
				item.Key.Click -= item.Value;
			_menuItems.Clear();
		}

		public void SetUserName(string userName)
		{
			// _userItem is always created in the constructor through fillMenu, so it is never null
			// here. A null name is shown as an empty caption.
			_userItem.Text = userName ?? string.Empty;
		}

		/// <summary>
		/// Задаёт кнопке фиксированный размер и помещает в её центр иконку из SVG-ресурса.
		/// </summary>
		private void setBurgerIcon()
		{
			// The factory must return the concrete DropDownButton, otherwise this cast throws and
			// the constructor fails.
			DropDownButton button = (DropDownButton)_menuButton;

			button.AutoSize = false;
			button.Size = new Size(BurgerWidth, BurgerWidth);
			// The minimum width is pinned to 32 while the minimum height is left at 0.
			button.MinimumSize = new Size(BurgerWidth, 0);

			// Беру готовый SVG-иконку и вкладываю в центр кнопки контейнером.
			SvgImageBox icon = createIcon(ICON_BURGER, BurgerIconWidth, BurgerIconHeight);
			button.Controls.Add(icon);
			SpringLayout layout = (SpringLayout)button.Layout;
			// An offset of 0 on both centre edges keeps the 16x10 icon centred in the 32x32
			// button.
			layout.SetConstraint(Edge.HorizontalCenter, icon, 0, Edge.HorizontalCenter, button);
			layout.SetConstraint(Edge.VerticalCenter, icon, 0, Edge.VerticalCenter, button);
		}

		private void fillMenu()
		{
			IContextMenu menu = _menuButton.DropDownMenu;

			// Created with an empty caption. The visible text comes only from SetUserName.
			_userItem = _controlsFactory.CreateDropDownMenuItem(MENU_ITEM_SKIN_ID, MENU_ITEM_TEXT_SKIN_ID, string.Empty);
			((DropDownMenuItem)_userItem).IsNotCloseOnClick = true;
			subscribeClick(_userItem, userItem_Click);
			setItemIcon(_userItem, ICON_USER, 0);
			setItemArrows(_userItem);
			menu.Add(_userItem);

			// Sub-item hidden by default.
			_changePasswordItem = addItem(menu, MENU_SUB_ITEM_SKIN_ID, MENU_ITEM_TEXT_SKIN_ID,
				StringResources.PasswordEditorControl_UserPasswordGroupBoxText, ICON_CHANGE_PASSWORD, MenuSubItemIndent,
				changePasswordItem_Click);
			// Hidden until the user row expands it, and collapsed again every time the menu shows.
			_changePasswordItem.IsVisible = false;
			addSeparator(menu);

			addItem(menu, MENU_ITEM_SKIN_ID, MENU_ITEM_TEXT_SKIN_ID,
				StringResources.SystemMenu_ClientSettings, ICON_SETTINGS, 0, clientSettingsItem_Click);
			_systemJournalItem = addItem(menu, MENU_ITEM_SKIN_ID, MENU_ITEM_TEXT_SKIN_ID,
				StringResources.SystemToolbar_Journal_System_Caption, ICON_JOURNAL, 0, systemJournalItem_Click);
			addSeparator(menu);

			addItem(menu, MENU_ITEM_EXIT_SKIN_ID, MENU_ITEM_EXIT_TEXT_SKIN_ID,
				StringResources.SystemToolbar_Exit_Caption, ICON_EXIT, 0, exitItem_Click);
		}

		private void addSeparator(IContextMenu menu)
		{
			IMenuItem separatorItem = _controlsFactory.CreateDropDownMenuItem(MENU_SEPARATOR_SKIN_ID, MENU_ITEM_TEXT_SKIN_ID, string.Empty);
			((DropDownMenuItem)separatorItem).IsNotCloseOnClick = true;
			menu.Add(separatorItem);
		}

		private IMenuItem addItem(IContextMenu menu, string skinId, string textSkinId,
			string caption, string iconResource, int iconIndent, EventHandler handler)
		{
			IMenuItem item = _controlsFactory.CreateDropDownMenuItem(skinId, textSkinId, caption);
			subscribeClick(item, handler);
			setItemIcon(item, iconResource, iconIndent);
			menu.Add(item);
			return item;
		}

		private void subscribeClick(IMenuItem item, EventHandler handler)
		{
			item.Click += handler;
			_menuItems.Add(new KeyValuePair<IMenuItem, EventHandler>(item, handler));
		}

		private void setItemIcon(IMenuItem menuItem, string resourceName, int indent)
		{
			DropDownMenuItem item = (DropDownMenuItem)menuItem;
			SvgImageBox icon = createIcon(resourceName, IconSize, IconSize);
			item.Controls.Add(icon);
			SpringLayout layout = (SpringLayout)item.Layout;
			// The indent shifts the sub-row icon 20 px right, while top-level icons use 0 and sit
			// flush left.
			layout.SetConstraint(Edge.Left, icon, indent, Edge.Left, item);
			layout.SetConstraint(Edge.VerticalCenter, icon, 0, Edge.VerticalCenter, item);
		}

		private void setItemArrows(IMenuItem menuItem)
		{
			DropDownMenuItem item = (DropDownMenuItem)menuItem;
			SpringLayout layout = (SpringLayout)item.Layout;

			_collapsedArrow = createIcon(ICON_ARROW_DOWN, ArrowSize, ArrowSize);
			_expandedArrow = createIcon(ICON_ARROW_UP, ArrowSize, ArrowSize);

			// Both arrows are pinned to the same right-edge spot and start hidden.
			// setChangePasswordExpanded shows at most one of them.
			foreach (SvgImageBox arrow in new[] { _collapsedArrow, _expandedArrow })
			{
				arrow.IsVisible = false;
				item.Controls.Add(arrow);
				layout.SetConstraint(Edge.Right, arrow, 0, Edge.Right, item);
				layout.SetConstraint(Edge.VerticalCenter, arrow, 0, Edge.VerticalCenter, item);
			}
		}

		private SvgImageBox createIcon(string resourceName, int width, int height)
		{
			// A concrete SvgImageBox is required for the cast. The image is loaded at the same
			// size the control is given.
			SvgImageBox icon = (SvgImageBox)_controlsFactory.CreateSvgImageBox(MENU_ICON_SKIN_ID);
			icon.IsEnabled = false;
			icon.Layer = _controlsFactory.LayerFactory.GetTopLayer();
			icon.MinimumSize = new Size(width, height);
			icon.Size = new Size(width, height);
			icon.LoadImage(resourceName, new Size(width, height));
			return icon;
		}

		private void setChangePasswordExpanded(bool expanded)
		{
			// Permission overrides the request. For example, a request to expand while
			// _canChangePassword is false hides the sub-row and both arrows. If it is true and the
			// request is to expand, the sub-row and the up arrow show. If it is true and the
			// request is to collapse, only the down arrow shows.
			expanded = expanded && _canChangePassword;
			_changePasswordItem.IsVisible = expanded;
			_collapsedArrow.IsVisible = _canChangePassword && !expanded;
			_expandedArrow.IsVisible = _canChangePassword && expanded;
		}

		private void userItem_Click(object sender, EventArgs e)
		{
			// Toggles from the sub-row's current visibility. Without permission, the permission
			// override in setChangePasswordExpanded keeps it hidden.
			setChangePasswordExpanded(!_changePasswordItem.IsVisible);
		}

		private void changePasswordItem_Click(object sender, EventArgs e)
		{
			// Only this handler hides the menu itself before raising its event. The other entries
			// just raise their events.
			_menuButton.DropDownMenu.Hide();
			DRAREREX.Framework.Utility.CallHelper.Call(ChangePasswordSelected, this);
		}

		private void clientSettingsItem_Click(object sender, EventArgs e)
		{
			DRAREREX.Framework.Utility.CallHelper.Call(ClientSettingsSelected, this);
		}

		private void systemJournalItem_Click(object sender, EventArgs e)
		{
			DRAREREX.Framework.Utility.CallHelper.Call(SystemJournalSelected, this);
		}

		private void exitItem_Click(object sender, EventArgs e)
		{
			DRAREREX.Framework.Utility.CallHelper.Call(ExitSelected, this);
		}

		private void menuButton_MenuShowing(object sender, EventArgs e)
		{
			// Checked on every opening rather than once, so a change in access takes effect the
			// next time the menu shows. Collapsing here means the menu always opens with the
			// sub-row hidden.
			_canChangePassword = SecurityPermissionChecker.CheckAccessToPasswordChange();
			setChangePasswordExpanded(false);
			// Whether the journal entry shows depends on access to that feature in any domain. It
			// is re-evaluated on each showing as well.
			_systemJournalItem.IsVisible = SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FaAccessSystemJournal);
		}
	}
}
