/*
 * Contract for a map marker in the scene that can be edited, faded and dragged, and is tied to an
 * IMarker from the business layer. Selection and hover are settable state, each with a change
 * event. RequestToRemove and RequestToShowContextMenu are events the marker raises to ask whoever
 * listens to act. Position is set through SetRelativePosition or ChangeRelativePosition, and both
 * take a relative vector.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IMarkerEntity : ISceneEntity, IEditable, IFadeable, IDraggable
    {
        bool CanAddToLayout { get; }

        bool IsTitleLabelVisible { set; }

        string Name { get; }

        bool IsSelected { get; set; }

        bool IsHovered { get; set; }

        string Title { get; set; }

        /// <summary>
        /// The tooltip shown over the marker.
        /// </summary>
        DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipInfo ToolTipInfo { get; }

        IMarker Marker { get; }

        PinnedState PinnedToCluster { get; set; }

        event EventHandler SelectedChanged;
        event EventHandler HoveredChanged;
        event EventHandler RequestToRemove;
        event DataEventHandler<Point> RequestToShowContextMenu;

        void Update();

        IEnumerable<Vector3> BoundingPoints();
        bool IsActivated { get; set; }

        void SetRelativePosition(Vector3 relativePosition);
        void ChangeRelativePosition(Vector3 relativePosition);
    }
}
