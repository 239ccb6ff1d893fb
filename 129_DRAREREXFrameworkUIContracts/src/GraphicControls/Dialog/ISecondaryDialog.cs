/*
 * Dialog shown for a widget owner that raises CaptionMouseMove with a point when the mouse moves
 * over its caption.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface ISecondaryDialog : IDialog
    {
        event DataEventHandler<Point> CaptionMouseMove;
        void Show(IWidget owner);
    }
}
