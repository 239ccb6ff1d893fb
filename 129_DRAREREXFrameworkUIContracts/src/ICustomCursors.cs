using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Supplies the custom Windows Forms cursors for dragging, copying, pointing and rotating.
    /// </summary>
    public interface ICustomCursors
    {
        Cursor DragHand { get; }
        Cursor DragCopy { get; }
        Cursor Hand { get; }
        Cursor Rotate { get; }
    }
}
