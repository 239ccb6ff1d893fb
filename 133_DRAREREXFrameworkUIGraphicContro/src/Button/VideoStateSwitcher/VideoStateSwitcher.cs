using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.Button.VideoStateSwitcher
{
    /// <summary>
    /// Two buttons stacked one over the other: the upper switches between live and archive, the
    /// lower between archive and search. Their look follows the state set through SetLiveOrArchive
    /// and SetSearchOrArchive; the substrate listens to their clicks.
    /// </summary>
    public class VideoStateSwitcher : Widget.Widget, IVideoStateSwitcher
    {
        /// <summary>
        /// The substrate's own mode tabs use this skin; the full switcher's buttons look like them.
        /// </summary>
        public const string MODE_BUTTON_SKIN_ID = "{F00E83EA-1AFE-43C5-A7EA-37B241799F02}";

        public VideoStateSwitcher(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Factory = factory;
            // A new channel is live and not searching.
            IsSearch = true;
            Layout = new SpringLayout();

            CreateButtons();

            var layout = (SpringLayout)Layout;
            layout.SetConstraint(Edge.Top, LiveArchiveButton, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Right, LiveArchiveButton, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, SearchModeButton, 0, Edge.Bottom, LiveArchiveButton);
            layout.SetConstraint(Edge.Right, SearchModeButton, 0, Edge.Right, this);

            UpdateLiveButton();
            UpdateSearchButton();
        }

        protected IGraphicControlsFactory Factory { get; private set; }

        /// <summary>True while the channel shows archive, false while it shows live.</summary>
        protected bool IsArchive { get; private set; }

        /// <summary>True while the lower button offers search, false while search is on.</summary>
        protected bool IsSearch { get; private set; }

        public ISimpleButton LiveArchiveButton { get; protected set; }

        public ISimpleButton SearchModeButton { get; protected set; }

        public bool IsArchiveState
        {
            get { return IsArchive; }
        }

        public bool IsSearchOrArchive
        {
            get { return IsSearch; }
        }

        public void SetLiveOrArchive(bool live)
        {
            // Callers pass whether the channel is out of live, i.e. in archive.
            IsArchive = live;
            UpdateLiveButton();
        }

        public void SetSearchOrArchive(bool search)
        {
            IsSearch = search;
            UpdateSearchButton();
        }

        protected virtual void CreateButtons()
        {
            LiveArchiveButton = Factory.CreateSimpleButton(MODE_BUTTON_SKIN_ID);
            LiveArchiveButton.AutoSize = true;
            LiveArchiveButton.SkinApplied += Button_SkinApplied;
            Controls.Add(LiveArchiveButton);

            SearchModeButton = Factory.CreateSimpleButton(MODE_BUTTON_SKIN_ID);
            SearchModeButton.AutoSize = true;
            SearchModeButton.SkinApplied += Button_SkinApplied;
            Controls.Add(SearchModeButton);
        }

        /// <summary>
        /// The live button names the state a click leads to.
        /// </summary>
        protected virtual void UpdateLiveButton()
        {
            LiveArchiveButton.Text = IsArchive ? StringResources.VideoChannelSubstrate_LiveTab_Text : StringResources.MenuItem_SelectChannelMode_Archive;
            UpdateLiveButtonToolTip();
        }

        protected virtual void UpdateSearchButton()
        {
            SearchModeButton.Text = IsSearch ? StringResources.DiscoveredIpDeviceManager_Search : StringResources.MenuItem_SelectChannelMode_Archive;
            UpdateSearchButtonToolTip();
        }

        protected void UpdateLiveButtonToolTip()
        {
            LiveArchiveButton.ToolTipInfo.Title = IsArchive
                ? StringResources.VideoChannelSubstrate_LiveTab_ToolTipTitle
                : StringResources.VideoChannelSubstrate_ArchiveTab_ToolTipTitle;
        }

        protected void UpdateSearchButtonToolTip()
        {
            if (IsSearch)
            {
                SearchModeButton.ToolTipInfo.Title = StringResources.Global_ArchiveSearch_Title;
                SearchModeButton.ToolTipInfo.Text = StringResources.Global_ArchiveSearch_Text;
            }
            else
            {
                SearchModeButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_ArchiveTab_ToolTipTitle;
                SearchModeButton.ToolTipInfo.Text = string.Empty;
            }
        }

        /// <summary>
        /// The switcher is as wide as its wider button and as high as both together.
        /// </summary>
        protected void Button_SkinApplied(object sender, EventArgs e)
        {
            Size = new Size(Math.Max(LiveArchiveButton.Width, SearchModeButton.Width), LiveArchiveButton.Height + SearchModeButton.Height);
            InvalidateLayout();
        }
    }
}
