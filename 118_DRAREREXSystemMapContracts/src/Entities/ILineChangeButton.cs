/*
 * Draggable button tied to a line that is placed from a direction vector and exposes a Windows
 * Forms cursor.
 */
using System.Windows.Forms;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface ILineChangeButton : IButton, IMouseCapture, IDraggable
    {
        Cursor Cursor { get; }
        void SetPosition(Vector3 direction);
        Vector3 CalculateRelativePosition(Vector3 direction);
    }
}
