/*
 * One layout thumbnail: a selectable button with editable text that shows a layout's grid, owner,
 * display names, state flags and optional map link, styled through ILayoutThumbnailStyle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector {
    public interface ILayoutThumbnail : IThumbnail, ISelectableItem, IButtonWithEditableText {
        event DataEventHandler<Guid> DeleteLayoutClicked;

        bool IsShared { get; set; }
        bool IsForAlarm { get; set; }
        bool IsDeleteLayoutMode { get; set; }
        bool IsDefault { get; set; }
        ILayoutThumbnailStyle LayoutThumbnailStyle { get; }
        Guid LayoutId { get; }
        MapLinkInfo MapLink { get; set; }
        /// <summary>
        /// Stored as an array, so changing its elements does not pass through this setter.
        /// </summary>
        RectangleF[] Grid { get; set; }
        void UpdateLayoutImage();
        string DisplayID { get; set; }
        string DisplayName { get; set; }
        string OwnerName { get; set; }
    }

    public interface ILayoutThumbnailStyle {
        Color GridLineColor { get; }
        string LayoutImage { get; set; }
        Rectangle LayoutGridBounds { get; set; }
        string MapAndLayoutViewModeImage { get; }
        Padding TextEditorMargin { get; }
    }

    /// <summary>
    /// A mutable value type: reading MapLink yields a copy, so changing a field on that copy leaves
    /// the thumbnail's value unchanged until it is set again.
    /// </summary>
    public struct MapLinkInfo {
        public Guid MapId;
        public string MapName;
        public MapViewMode MapViewMode;
    }

}
