/*
 * Shared contract for map marker entities: a sprite that can be edited, dragged, faded and can
 * capture the mouse. It carries its business marker, title label, delete button and overall size.
 * Selection, hover, title and title-position changes are raised as events, as are requests to
 * remove the entity or show its context menu, for owners to handle.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// The out modifier makes the interface covariant, so an IMarkerEntity of a derived marker
    /// type, such as IMarkerEntity&lt;IDeviceNodeMarker&gt;, satisfies the
    /// IMarkerEntity&lt;IMarker&gt; constraint used by the style interfaces.
    /// </summary>
    public interface IMarkerEntity<out T> : ISprite, IEditable, IMouseSupport, IDraggable, IMouseCapture , IFadeable where T: class, IMarker
    {
        bool CanAddToLayout { get; set; }

        /// <summary>
        /// Write-only, so label visibility can be switched through this contract but not read back.
        /// </summary>
        bool IsTitleLabelVisible { set; }

        string Name { get; }

        bool IsSelected { get; set; }

        bool IsHovered { get; set; }

        string Title { get; set; }

        event EventHandler SelectedChanged;

        event EventHandler HoveredChanged;

        event EventHandler TitleChanged;

        event EventHandler TitlePositionChanged;
        
        event EventHandler RequestToRemove;

        event DataEventHandler<Point> RequestToShowContextMenu;

        ILabel TitleLabel { get; }

        T Marker { get; }

        IButton DeleteButton { get; }

        float TopEdgeViewportPosition { get; }

        float TotalHeight { get; }

        float TotalWidth { get; }

        event EventHandler TopEdgeViewportPositionChanged;
    }
}
