/*
 * Board selector control. InitPanelThumbnails takes the board types to offer, and BoardSelected
 * reports the chosen BoardType.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector
{
    public interface IBoardSelectorView : IGraphicControl
    {
        event DataEventHandler<BoardType> BoardSelected;

        void InitPanelThumbnails(IEnumerable<BoardType> boards);
    }
}
