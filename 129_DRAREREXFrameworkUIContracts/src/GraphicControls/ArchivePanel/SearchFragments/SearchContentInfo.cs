/*
 * Immutable description of one search content entry: a panel, a caption, a tooltip and a default
 * flag.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    public struct SearchContentInfo
    {
        public IScrollableContainer ContentPanel { get; private set; }

        public string Caption { get; private set; }

        public string CaptionToolTip { get; private set; }

        public bool IsDefault { get; private set; }

        /// <summary>
        /// Chains to this() so every backing field is zeroed before the property setters run,
        /// because a struct constructor must assign all fields before it calls members.
        /// default(SearchContentInfo) skips this constructor, leaving ContentPanel and Caption
        /// null.
        /// </summary>
        public SearchContentInfo(IScrollableContainer contentPanel, string caption, string captionToolTip, bool isDefault)
            : this()
        {
            ContentPanel = contentPanel;
            Caption = caption;
            CaptionToolTip = captionToolTip;
            IsDefault = isDefault;
        }
    }
}
