/*
 * Board thumbnail that combines the thumbnail, composite background button and selectable item
 * contracts. Each thumbnail is identified by its BoardType.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector
{
    public interface IBoardThumbnail : IThumbnail, ICompositeBackgroundButton, ISelectableItem
    {
        BoardType BoardType { get; }
    }
}
