/*
 * Builds the video state switcher's two buttons as simple toggle buttons with fixed skin ids. Each
 * button is drawn toggled on while its own mode is off. Both buttons size themselves, are hooked
 * to the shared SkinApplied handler and are added to this control's children.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public class MinimizedVideoStateSwitcher : Button.VideoStateSwitcher.VideoStateSwitcher
    {
        public const string SEARCH_MODE_BUTTON_SKIN_ID = "{B95BA847-E0C7-45E4-B79E-032DB9ED5DF6}";
        public const string LIVE_ARCHIVE_BUTTON_SKIN_ID = "{7F13B1CB-7883-4EE3-9982-A2C60D5C849B}";

        public MinimizedVideoStateSwitcher(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory)
        {

        }

        /// <summary>
        /// Inverted state: the live/archive button is toggled on while the channel is not in
        /// archive, and off once archive is active.
        /// </summary>
        protected override void UpdateLiveButton()
        {
            (LiveArchiveButton as ISimpleToggleButton).IsToggleOn = !IsArchive;

            UpdateLiveButtonToolTip();
        }

        /// <summary>
        /// Same inversion: the search button is toggled on while search is off.
        /// </summary>
        protected override void UpdateSearchButton()
        {
            (SearchModeButton as ISimpleToggleButton).IsToggleOn = !IsSearch;

            UpdateSearchButtonToolTip();
        }

        protected override void CreateButtons()
        {
            // The skin ids are the public constants above, so callers can style these buttons by
            // id.
            LiveArchiveButton = Factory.CreateSimpleToggleButton(LIVE_ARCHIVE_BUTTON_SKIN_ID);
            LiveArchiveButton.AutoSize = true;

            LiveArchiveButton.SkinApplied += Button_SkinApplied;

            Controls.Add(LiveArchiveButton);

            SearchModeButton = Factory.CreateSimpleToggleButton(SEARCH_MODE_BUTTON_SKIN_ID);
            SearchModeButton.AutoSize = true;

            // Only the search button gets tooltip text here; the live button's tooltip is left to
            // UpdateLiveButtonToolTip.
            SearchModeButton.ToolTipInfo.Title = StringResources.Global_ArchiveSearch_Title;
            SearchModeButton.ToolTipInfo.Text = StringResources.Global_ArchiveSearch_Text;

            SearchModeButton.SkinApplied += Button_SkinApplied;

            Controls.Add(SearchModeButton);
        }
    }
}
