/*
 * Holds a polygon's vertices for a serializable criterion parameter: the stored polygon is saved
 * under a Serialize key, and a second, unsaved polygon holds transformed vertices. Both setters
 * replace the vertex contents in place, and only when the new sequence differs in values or order.
 * The transformed vertices fall back to the stored ones while they are empty.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using Contract.Factory;
    using Framework.Utility;
    using Framework.Utility.Geometry;

    [Serializable]
    public class PolygonParameter : SerializableParameter, IPolygonParameter
    {
        private const string ENTRY_POLYGON = "polygon";

        [Serialize(ENTRY_POLYGON)]
        private readonly Polygon _polygon;
        private readonly Polygon _transformedPolygon;

        public PolygonParameter()
        {
            _polygon = new Polygon(new List<PointF>());
            _transformedPolygon = new Polygon(new List<PointF>());
        }

        protected PolygonParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Built here because this polygon is not serialized. Without it, TransformedVertices
            // would dereference a null polygon after deserialization.
            _transformedPolygon = new Polygon(new List<PointF>());
        }

        public IEnumerable<PointF> Vertices
        {
            get => _polygon.Vertexes;
            set
            {
                // SequenceEqual throws on a null value. When the new sequence equals the current
                // one, nothing is cleared and no notification is raised.
                if (!_polygon.Vertexes.SequenceEqual(value))
                {
                    _polygon.Vertexes.Clear();
                    _polygon.Vertexes.AddRange(value);

                    OnPropertyChanged(() => Vertices);
                }
            }
        }

        public IEnumerable<PointF> TransformedVertices
        {
            get
            {
                return _transformedPolygon.Vertexes.IsNullOrEmpty()
                    ? Vertices
                    : _transformedPolygon.Vertexes;
            }
            set
            {
                // Changes here raise no notification, unlike the Vertices setter.
                if (!_transformedPolygon.Vertexes.SequenceEqual(value))
                {
                    _transformedPolygon.Vertexes.Clear();
                    _transformedPolygon.Vertexes.AddRange(value);
                }
            }
        }

        public override string ToString()
        {
            // The f4 format with the invariant culture turns a vertex of (0.5, 0.25) into
            // "(0.5000,0.2500)".
            string[] vertexText = Vertices.Select(
                    vertex => "(" + vertex.X.ToString("f4", CultureInfo.InvariantCulture) +
                              "," + vertex.Y.ToString("f4", CultureInfo.InvariantCulture) + ")")
                .ToArray();

            return string.Format("Enabled - {0}, Vertices - [{1}]", Enabled, string.Join(", ", vertexText));
        }
    }
}
