/*
 * Drag-to-reorder strategy for map tabs. It starts for one tab at a mouse-down point, stops
 * explicitly, and reports whether the order changed.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar
{
    public interface IMapTabPanelRepositionStrategy
    {
        bool IsStarted { get; }
        bool TabsOrderChanged { get; }

        event EventHandler IsStartChanged;

        void StartRepositionFor(IMapTab draggableTab, Point mouseDownPoint);
        void Stop();
    }
}
