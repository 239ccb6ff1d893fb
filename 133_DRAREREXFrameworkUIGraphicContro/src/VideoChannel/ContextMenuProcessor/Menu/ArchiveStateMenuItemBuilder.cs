/*
 * Supplies the archive-mode video channel context menu to the shared base builder. It fixes which
 * menu keys are listed and in what order, and lets every microphone through the display filter.
 * All actual menu building is left to BaseMenuItemsBuilder.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu
{
    using global::System.Collections.Generic;

    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

    /// <summary>
    /// Строитель меню видеоканала для режима архива
    /// </summary>
    internal class ArchiveStateMenuItemBuilder : BaseMenuItemsBuilder
    {
        #region Constants

        private const string ARCHIVE_SELECTION_MENU_KEY = "archiveSelectionMenu";

        public const string SUB_ARCHIVE_SELECTION_MENU_KEY = "subArchiveSelectionMenu";

        private const string EXPORT_MENU_ITEM = "exportMenuItem";

        #endregion Constants

        #region Constructors and Destructor

        public ArchiveStateMenuItemBuilder(IVideoChannel videoChannel)
            : base(videoChannel)
        {
        }

        #endregion Constructors and Destructor

        #region Methods

        /// <summary>
        /// Archive mode does not filter microphones: any microphone passed in is reported as
        /// displayed.
        /// </summary>
        protected override bool IsMicDisplayed(IMicrophone mic)
        {
            return true;
        }

        #endregion Methods

        protected override IEnumerable<string> GetMenuItemsOrder()
        {
            // Returns the same static array on each call, so every archive builder instance shares
            // one key order.
            return _menuItemsOrder;
        }

        /// <summary>
        /// Menu keys in display order: archive selection comes first, and export sits between
        /// microphone selection and visualization. The public sub-archive key is not part of this
        /// list.
        /// </summary>
        private static readonly IEnumerable<string> _menuItemsOrder = new[] {
                                                                ARCHIVE_SELECTION_MENU_KEY,
                                                                "detectorTrackingItem",
                                                                "detectorMaskingItem",
                                                                "autoTrackingItem",
                                                                "DigitalZoomMenuItem",
                                                                "MicrophoneSelectionMenuItem",
                                                                EXPORT_MENU_ITEM,
                                                                "VisualizationMenuItem",
                                                                "AddToMapItemKey",
                                                                "TextSourceMenuItem"};
    }
}
