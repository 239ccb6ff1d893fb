/*
 * Graphic control for a point identified by a string Guid. It raises drag and removal events and
 * can be switched to editable.
 */
using System;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint {
    public interface IImmersionModeVideoPoint : IGraphicControl {
        string Guid { get; set; }
        event EventHandler RequestToRemove;
        event EventHandler DragStart;
        event EventHandler DragFinish;
        bool IsEditable { get; set; }
        bool IsDeleteButtonHovered { get; }
    }
}
