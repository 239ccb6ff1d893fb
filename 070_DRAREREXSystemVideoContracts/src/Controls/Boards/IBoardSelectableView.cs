/*
 * Declares a board widget with settable hover, selection and IsOdd flags.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.System.Video.Contracts.Controls.Boards
{
    public interface IBoardSelectableView : IWidget
    {
        bool IsHovered { get; set; }
        bool IsSelected { get; set; }
        bool IsOdd { get; set; }
    }
}
