/*
 * Extends the base substrate with live, archive and search mode tabs plus time compressor enter
 * and exit buttons, each added to Controls hidden. Activate stores the channel before refreshing
 * the buttons, because UpdateButtons reads the channel's state, access and licensing. The Channel
 * setter moves the SelectedArchiveChanged subscription to the new channel. That handler enables
 * the time compressor button only while an archive is among the selected sources.
 * SetTimeCompressorOn reruns the same visibility rules with the compressor flag set.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public abstract partial class BaseSubstrateWithBottomToolbar : BaseCustomSubstrate
    {
        #region Constants

        public const int BOTTOM_TOOLBAR_HEIGHT = 43;

        #endregion

        #region Constructor

        protected BaseSubstrateWithBottomToolbar(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory)
        {
        }

        #endregion

        #region Properties

        public ISimpleButton LiveButton { get; private set; }
        public ISimpleButton ArchiveButton { get; private set; }
        public ISimpleButton SearchButton { get; private set; }
        public ISimpleButton TimeCompressorButton { get; private set; }
        public ISimpleButton TimeCompressorExitButton { get; private set; }
        private IVideoChannel _channel;

        #endregion

        #region Methods

        /// <summary>
        /// Channel is set first so UpdateButtons sees it; base.Activate then attaches the control
        /// and fits the switchers.
        /// </summary>
        public override void Activate(ISelectableControl control, IVideoChannel channel)
        {
            Channel = channel;
            UpdateButtons();
            base.Activate(control, channel);
        }

        /// <summary>
        /// Activate calls this with the default false, so each activation hides the exit button and
        /// allows the enter button again.
        /// </summary>
        protected virtual void UpdateButtons(bool isTimeCompressorOn = false)
        {
            if (Channel == null)
                return;

            // Lorrifen shows the live tab by channel state alone, without the live access check.
            if (OemSpecialVendors.IsLorrifen)
            {
                // Under the OEM vendor flag, the live tab follows channel state alone, with no
                // access check, and the other tabs are left unchanged.
                LiveButton.IsVisible = (Channel.State == VideoChannelStateType.HasVideo || Channel.State == VideoChannelStateType.ConnectionInProgress);
            }
            else if (IsAllowOutsideScreenControls || isTimeCompressorOn)
            {
                // Outside docking or an active time compressor hides the three mode tabs together.
                ArchiveButton.IsVisible = SearchButton.IsVisible = LiveButton.IsVisible = false;
            }
            else
            {
                LiveButton.IsVisible = (Channel.CheckControlAccess(VideoChannelControlAccess.Live) && (Channel.State == VideoChannelStateType.HasVideo || Channel.State == VideoChannelStateType.ConnectionInProgress));
            }

            // With the flag on, the enter button's condition below is false, so the enter and exit
            // buttons are never both visible.
            TimeCompressorExitButton.IsVisible = isTimeCompressorOn;
            TimeCompressorButton.IsVisible = (Channel.State == VideoChannelStateType.HasVideo && ServiceLocator.GetInstance<ILicenseTypeService>().IsTimeCompressorAvailable && !isTimeCompressorOn);
            // Visibility changes alter which controls take space, so the layout is marked for
            // recalculation.
            InvalidateLayout();
        }

        public void SetTimeCompressorOn(bool on)
        {
            UpdateButtons(on);
        }

        protected IVideoChannel Channel
        {
            get { return _channel; }
            private set
            {
                // Assigning the same channel again is a no-op, which prevents a second
                // subscription when the same channel is activated repeatedly.
                if (value != _channel)
                {
                    if (_channel != null)
                        _channel.SelectedArchiveChanged -= channel_SelectedArchiveChanged;
                    _channel = value;
                    if (_channel != null)
                        _channel.SelectedArchiveChanged += channel_SelectedArchiveChanged;
                }
            }
        }
        #endregion

        #region Event handlers

        private void channel_SelectedArchiveChanged(object sender, DRAREREX.Framework.Utility.DataEventArgs<global::System.Collections.Generic.IEnumerable<IArchiveDataSource>> e)
        {
            // An empty selection, or one holding no IArchive, disables the button; the IsVisible
            // rules in UpdateButtons apply on top of this.
            TimeCompressorButton.IsEnabled = (Channel.SelectedArchives.Any(o => o is IArchive));
        }

        #endregion

        #region Overrides of BaseCustomSubstrate

        /// <summary>
        /// Calls base first so the zoom, immersion and switcher elements exist, then adds the mode
        /// tabs and both time compressor buttons, all hidden until UpdateButtons runs.
        /// </summary>
        protected override void CreateToolbarElements()
        {
            base.CreateToolbarElements();

            ArchiveButton = ControlsFactory.CreateSimpleButton(MODE_BUTTON_SKIN_ID);
            ArchiveButton.Text = StringResources.MenuItem_SelectChannelMode_Archive;
            ArchiveButton.IsVisible = false;
            ArchiveButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_ArchiveTab_ToolTipTitle;

            SearchButton = ControlsFactory.CreateSimpleButton(MODE_BUTTON_SKIN_ID);
            SearchButton.Text = StringResources.DiscoveredIpDeviceManager_Search;
            SearchButton.IsVisible = false;
            SearchButton.ToolTipInfo.Title = StringResources.Global_ArchiveSearch_Title;
            SearchButton.ToolTipInfo.Text = StringResources.Global_ArchiveSearch_Text;

            LiveButton = ControlsFactory.CreateSimpleButton(MODE_BUTTON_SKIN_ID);
            LiveButton.Text = StringResources.VideoChannelSubstrate_LiveTab_Text;
            LiveButton.IsVisible = false;
            LiveButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_LiveTab_ToolTipTitle;


            Controls.Add(ArchiveButton);
            Controls.Add(SearchButton);
            Controls.Add(LiveButton);

            TimeCompressorButton = ControlsFactory.CreateSimpleButton(TIME_COMPRESSOR_TAB_SKIN_ID);
            TimeCompressorButton.IsVisible = false;
            TimeCompressorButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_ArchiveModeToolbar_TimeCompressorTab_Tooltip;
            Controls.Add(TimeCompressorButton);

            TimeCompressorExitButton = ControlsFactory.CreateSimpleButton(TIME_COMPRESSOR_EXIT_TAB_SKIN_ID);
            TimeCompressorExitButton.IsVisible = false;
            TimeCompressorExitButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_ArchiveModeToolbar_TimeCompressorTab_Tooltip;
            Controls.Add(TimeCompressorExitButton);
        }

        /// <summary>
        /// Raises the mode tabs and time compressor buttons in the Controls z-order, and the call
        /// order sets how they stack among themselves.
        /// </summary>
        protected virtual void BringControlsToFront()
        {
            Controls.BringToFront(ArchiveButton);
            Controls.BringToFront(SearchButton);
            Controls.BringToFront(LiveButton);
            Controls.BringToFront(TimeCompressorButton);
            Controls.BringToFront(TimeCompressorExitButton);
        }

        #endregion
    }
}
