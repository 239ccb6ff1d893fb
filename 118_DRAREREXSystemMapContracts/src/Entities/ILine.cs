/*
 * Contract for an editable, draggable line sprite whose colour, width and direction can be set,
 * and which reports when dragging of its change button starts and stops.
 */
using System;
using Axiom.Core;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface ILine : ISprite, ISceneEntity, IMouseSupport, IEditable, IDraggable, IMouseCapture
    {
        ColorEx BackgroundColor { get; set; }
        void SetWidth(float width);
        Vector3 Direction { get; set; }
        event EventHandler ChangeButtonDragStarted;
        event EventHandler ChangeButtonDragStopped;
    }
}
