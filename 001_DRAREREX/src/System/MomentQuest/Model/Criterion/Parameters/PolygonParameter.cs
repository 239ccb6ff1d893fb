using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.MomentQuest.Contract.Factory;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Параметр "Проехавшие через многоугольник"
    /// </summary>
    [Serializable]
    public class PolygonParameter : SerializableParameter, IPolygonParameter
    {
        /// <summary>
        /// Элемент. Многоугольник
        /// </summary>
        private const string ENTRY_POLYGON = "polygon";

        /// <summary>
        /// Многоугольник
        /// </summary>
        [Serialize(ENTRY_POLYGON)]
        private readonly Polygon _polygon;

        ///<summary> Инициализирует экземпляр класса PolygonParameter </summary>
        public PolygonParameter()
        {
            // A new parameter starts with no vertices, so Vertices is empty and ToString prints
            // "Vertices - []".
            _polygon = new Polygon(new List<PointF>());
        }

        ///<summary> Инициализирует экземпляр класса PolygonParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        protected PolygonParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Вершины многоугольника
        /// </summary>
        public IEnumerable<PointF> Vertices
        {
            get => _polygon.Vertexes;
            set
            {
                // A change is reported only when the points differ in value or order; the same
                // points in another order count as a change. A null value makes SequenceEqual
                // throw ArgumentNullException.
                if (!_polygon.Vertexes.SequenceEqual(value))
                {
                    // The list is cleared before value is enumerated, so value must not be a
                    // deferred query over these same vertices.
                    _polygon.Vertexes.Clear();
                    _polygon.Vertexes.AddRange(value);
                    OnPropertyChanged(() => Vertices);
                }
            }
        }

        public override string ToString()
        {
            // Invariant culture with four decimals: the point (1.5, 2) prints as "(1.5000,2.0000)"
            // on any locale.
            var vertices = Vertices.Select(vertex => $"({vertex.X.ToString("f4", CultureInfo.InvariantCulture)},{vertex.Y.ToString("f4", CultureInfo.InvariantCulture)})").ToArray();
            return string.Format("Enabled - {0}, Vertices - [{1}]", Enabled, string.Join(", ", vertices));
        }
    }
}
