using global::System.Collections.Generic;
using global::System.Linq;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// The line a marker carries on the map (a device node's cabling), written from its callers (DeviceNodeMarkerEntity,
    /// LineChangeButton, LineChangeByDragging): a line strip through the marker's line points, which stand in the
    /// line's own frame (the line hangs on the marker), drawn in its polyline style's colour. While editable, each
    /// point has a change button: dragging it moves the point, a double or right click removes it.
    /// </summary>
    internal sealed class Line : SceneEntityBase
    {
        private readonly IMarkerWithLine _marker;
        private readonly List<Vector3> _vertices;
        private readonly List<LineChangeButton> _buttons = new List<LineChangeButton>();
        private PolylineVisualization _style;
        private bool _isEditable;

        public Line(MapScene scene, IMarkerWithLine marker) : base(scene)
        {
            _marker = marker;
            _vertices = (marker.LinePoints?.Points ?? new Vector3[0]).ToList();
            CreateEntity(RenderQueueGroupID.One);
        }

        public IReadOnlyList<Vector3> Vertices => _vertices;

        /// <summary>
        /// The polyline style of the node's state: its colour draws the line; none draws nothing.
        /// </summary>
        public PolylineVisualization Style
        {
            get => _style;
            set
            {
                if (ReferenceEquals(_style, value))
                    return;
                _style = value;
                rebuild();
            }
        }

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                if (_isEditable == value)
                    return;
                _isEditable = value;
                updateButtons();
            }
        }

        /// <summary>
        /// Moves the point (in the line's frame) while its button is dragged; ApplyCenterOffset keeps the result.
        /// </summary>
        public void SetVertex(int index, Vector3 position)
        {
            _vertices[index] = position;
            rebuild();
        }

        public void RemoveVertex(int index)
        {
            _vertices.RemoveAt(index);
            ApplyCenterOffset();
            updateButtons();
            rebuild();
        }

        /// <summary>
        /// Keeps the edited points in the marker's line points, relative to the marker's point as the line hangs on it.
        /// </summary>
        public void ApplyCenterOffset()
        {
            _marker.LinePoints = new PolylineData { Points = _vertices.ToArray(), Closed = _marker.LinePoints?.Closed ?? false };
        }

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Points", _vertices.Count);
                helpText.AddValue("Style", _style?.HelpText);
                return helpText;
            }
        }

        protected override void CreateBuffers(Mesh mesh)
        {
            mesh.SetupVertexData(true, false, false, false);
            mesh.SetVertices(_vertices);
            if (_style != null && _vertices.Count > 1)
            {
                var pen = MaterialManager.Instance.CreateMaterial(new ColorEx(_style.Color.A / 255f, _style.Color.R / 255f, _style.Color.G / 255f, _style.Color.B / 255f));
                mesh.SetSubmesh(0, Enumerable.Range(0, _vertices.Count), OperationType.LineStrip, pen);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            _buttons.ForEach(button => button.AttachTo(this));
        }

        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed && disposeManagedResources)
                removeButtons();
            base.dispose(disposeManagedResources);
        }

        private void rebuild()
        {
            if (Entity != null)
                Entity.Mesh = CreateMesh();
            for (int i = 0; i < _buttons.Count && i < _vertices.Count; i++)
                _buttons[i].LocalPosition = _vertices[i];
        }

        private void updateButtons()
        {
            removeButtons();
            if (!_isEditable)
                return;
            for (int i = 0; i < _vertices.Count; i++)
            {
                var button = new LineChangeButton(Scene, i);
                button.DragBehavior = new LineChangeByDragging(button);
                button.AttachTo(this);
                button.LocalPosition = _vertices[i];
                _buttons.Add(button);
            }
        }

        private void removeButtons()
        {
            _buttons.ForEach(button => button.Dispose());
            _buttons.Clear();
        }
    }
}
