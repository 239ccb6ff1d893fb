/*
 * Builds the static header of a configuration page, laid out left to right by a spring layout: a
 * fixed-size back button, an optional page icon and an auto-sized title. SelectTab records the
 * tab, fills in the title and icon for it, and then raises TabSelected. Selecting the tab that is
 * already selected is ignored. Clicking the back button raises BackRequested, and TabOpened raises
 * Opened. Most other ISystemToolbar members have empty bodies, and the Exit and
 * ChangePasswordClicked events throw away their handlers.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.SystemToolbar
{
    /// <summary>
    /// Static header of the configuration page toolbar: a back button for nested pages,
    /// an optional page icon and the page title.
    /// </summary>
    public class SystemPageToolbar : Widget.Widget, ISystemToolbar
    {
        #region Fields and consts

        /// <summary>
        /// Public skin ids for the title and back buttons, passed unchanged to the factory.
        /// </summary>
        public const string TITLE_SKIN_ID = "{838708A6-CA22-46E1-8974-621D238256AF}";
        public const string BACK_SKIN_ID = "{1B893F30-1E8C-471C-8161-85397131E5DC}";

        /// <summary>
        /// Resource names passed to SvgImageBox.LoadImage.
        /// </summary>
        private const string SETTINGS_ICON = "SystemMenu.SystemMenu_Settings";
        private const string JOURNAL_ICON = "SystemMenu.SystemMenu_Journal";
        private const string BACK_ICON = "SystemMenu.SystemMenu_Back";

        /// <summary>
        /// The 28-pixel back icon is centred in the 36-pixel button, which leaves 4 pixels on each
        /// side.
        /// </summary>
        private const int PAGE_ICON_SIZE = 32;
        private const int BACK_ICON_SIZE = 28;
        private const int BACK_BUTTON_SIZE = 36;
        private const int LEFT_MARGIN = 16;
        private const int GAP = 12;

        private readonly IUIControlsFactory _factory;
        private readonly SpringLayout _springLayout;

        private ISimpleButton _back;
        private SvgImageBox _icon;
        private ISimpleButton _title;

        /// <summary>
        /// _isTabSelected tells a real selection apart from the enum's default value, so the first
        /// SelectTab always applies, even for that default value.
        /// </summary>
        private ConfigurationTabs _selectedTab;
        private bool _isTabSelected;

        #endregion

        #region Events

        public event DataEventHandler<ConfigurationTabs> TabSelected;

        public event EventHandler Opened;

        /// <summary>
        /// The accessors are empty, so attached handlers are dropped and never called.
        /// </summary>
        public event EventHandler Exit { add { } remove { } }

        public event EventHandler ChangePasswordClicked { add { } remove { } }

        public event EventHandler BackRequested;

        #endregion

        #region Construction

        public SystemPageToolbar(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(string.Empty, renderer, ((IGraphicControlsFactory)factory).LayerFactory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
            _springLayout = new SpringLayout();
            // createControls then adds its constraints to this same layout object.
            Layout = _springLayout;

            createControls();
        }

        #endregion

        #region Header

        /// <summary>
        /// The title is always replaced. The icon is hidden when the tab has no icon resource, and
        /// the layout is invalidated so that the new text and visibility take effect.
        /// </summary>
        private void applyHeader(ConfigurationTabs tabId)
        {
            string iconResource = getPageIcon(tabId);

            _title.Text = getPageTitle(tabId);
            _icon.IsVisible = iconResource != null;
            if (iconResource != null)
                loadIcon(_icon, iconResource, PAGE_ICON_SIZE);

            InvalidateLayout();
        }

        /// <summary>
        /// Only ClientSettings and Journal have titles; any other tab gets an empty string.
        /// </summary>
        private static string getPageTitle(ConfigurationTabs tabId)
        {
            switch (tabId)
            {
                case ConfigurationTabs.ClientSettings:
                    return StringResources.SystemMenu_ClientSettings;
                case ConfigurationTabs.Journal:
                    return StringResources.SystemToolbar_Journal_System_Caption;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Null for any other tab, and applyHeader treats null as no icon.
        /// </summary>
        private static string getPageIcon(ConfigurationTabs tabId)
        {
            switch (tabId)
            {
                case ConfigurationTabs.ClientSettings:
                    return SETTINGS_ICON;
                case ConfigurationTabs.Journal:
                    return JOURNAL_ICON;
                default:
                    return null;
            }
        }

        #endregion

        #region Controls building

        /// <summary>
        /// Chains the parts from the left: the back button at 16, the icon at 16 + 36 + 12 = 64 and
        /// the title at 64 + 32 + 12 = 108, all centred vertically.
        /// </summary>
        private void createControls()
        {
            _back = _factory.CreateCompositeBackgroundButton(BACK_SKIN_ID);
            _back.AutoSize = false;
            _back.MinimumSize = new Size(BACK_BUTTON_SIZE, BACK_BUTTON_SIZE);
            _back.Size = new Size(BACK_BUTTON_SIZE, BACK_BUTTON_SIZE);

            // The back button has its own spring layout so that its icon stays centred whatever
            // size the button is.
            var backLayout = new SpringLayout();
            _back.Layout = backLayout;

            var backIcon = createIcon(BACK_ICON_SIZE);
            loadIcon(backIcon, BACK_ICON, BACK_ICON_SIZE);
            _back.Controls.Add(backIcon);
            backLayout.SetConstraint(Edge.Horizontal, backIcon, 0, Edge.Horizontal, _back);
            backLayout.SetConstraint(Edge.Vertical, backIcon, 0, Edge.Vertical, _back);

            _back.Click += back_Click;
            Controls.Add(_back);

            _icon = createIcon(PAGE_ICON_SIZE);
            Controls.Add(_icon);

            _title = _factory.CreateCompositeBackgroundButton(TITLE_SKIN_ID);
            _title.AutoSize = true;
            Controls.Add(_title);

            _springLayout.SetConstraint(Edge.Left, _back, LEFT_MARGIN, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Vertical, _back, 0, Edge.Vertical, this);
            _springLayout.SetConstraint(Edge.Left, _icon, GAP, Edge.Right, _back);
            _springLayout.SetConstraint(Edge.Vertical, _icon, 0, Edge.Vertical, this);
            _springLayout.SetConstraint(Edge.Left, _title, GAP, Edge.Right, _icon);
            _springLayout.SetConstraint(Edge.Vertical, _title, 0, Edge.Vertical, this);
        }

        private void back_Click(object sender, EventArgs e)
        {
            CallHelper.Call(BackRequested, this);
        }

        private SvgImageBox createIcon(int size)
        {
            // The factory result is cast to SvgImageBox so that LoadImage can be called; the box
            // is disabled and placed on the top layer.
            var icon = (SvgImageBox)_factory.CreateSvgImageBox(string.Empty);
            icon.IsEnabled = false;
            icon.Layer = _factory.LayerFactory.GetTopLayer();
            icon.MinimumSize = new Size(size, size);
            icon.Size = new Size(size, size);
            return icon;
        }

        private static void loadIcon(SvgImageBox icon, string resource, int size)
        {
            // Loads the SVG resource at a square size of the given edge, passing Color.White.
            icon.LoadImage(resource, new Size(size, size), Color.White);
        }

        #endregion

        /// <summary>
        /// These interface members have empty bodies and change nothing in this toolbar.
        /// </summary>
        public void SetUserName(string userName) { }

        public void SetNodeStatistics(string nodeName = null, string text = null) { }

        public void SetTabAvailability(bool isAvailable) { }

        public void SetLoadingState(bool isLoading) { }

        public void SetJournalWaiting(bool isWaiting) { }

        public void InitAvailableTabButtons(ConfigurationTabs availableTabs) { }

        public void SetStatusForTab(ConfigurationTabs tabId, EditingStatus editingStatus) { }

        public void SelectTab(ConfigurationTabs tabId)
        {
            // Re-selecting the current tab skips the header update and raises no TabSelected.
            if (_isTabSelected && _selectedTab == tabId)
                return;

            _selectedTab = tabId;
            _isTabSelected = true;
            applyHeader(tabId);
            // Raised only after the header shows the new tab.
            CallHelper.Call(TabSelected, this, tabId);
        }

        /// <summary>
        /// Returns the enum's default value before any selection, so check IsTabSelected first.
        /// </summary>
        public ConfigurationTabs GetSelectedTab() { return _selectedTab; }

        public bool IsTabSelected { get { return _isTabSelected; } }

        public void UpdateChangePassword() { }

        public void TabOpening() { }

        /// <summary>
        /// Of the lifecycle calls, only TabOpened does anything: it raises Opened.
        /// </summary>
        public void TabOpened()
        {
            CallHelper.Call(Opened, this);
        }

        public void TabClosing() { }

        public void TabClosed() { }
    }
}
