/*
 * Parameter holding two polygonal zones and a nullable direction flag between them. A new instance
 * starts with two 0.2-by-0.2 squares side by side (x 0.2 to 0.4 and 0.6 to 0.8, y 0.4 to 0.6) and
 * direction from the first zone; the deserializing constructor sets nothing itself. The zone
 * setters replace vertices in place on the existing polygons and, like the direction setter, raise
 * a change notification only when the value differs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Comparers;
using DRAREREX.Framework.Utility.Geometry;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class RelatedZonesParameter : SerializableParameter
    {
        /// <summary>
        /// Instance fields, not static, so each parameter builds its own default vertex lists.
        /// </summary>
        private readonly List<PointF> DEFAULT_POINTS_FOR_FIRST_ZONE = new List<PointF>
            {
                new PointF(0.2f, 0.4f),
                new PointF(0.4f, 0.4f),
                new PointF(0.4f, 0.6f),
                new PointF(0.2f, 0.6f)
            };

        private readonly List<PointF> DEFAULT_POINTS_FOR_SECOND_ZONE = new List<PointF>
            {
                new PointF(0.6f, 0.4f),
                new PointF(0.8f, 0.4f),
                new PointF(0.8f, 0.6f),
                new PointF(0.6f, 0.6f)
            };

        private const string ENTRY_FIRST_ZONE = "FirstZone";
        private const string ENTRY_SECOND_ZONE = "SecondZone";
        private const string ENTRY_DIRECTION_FROM_FIRST_ZONE = "DirectionFromFirstZone";

        [Serialize(ENTRY_FIRST_ZONE)] private readonly Polygon _firstZone;
        [Serialize(ENTRY_SECOND_ZONE)] private readonly Polygon _secondZone;
        /// <summary>
        /// Nullable, so besides the two directions an unset state can also be held.
        /// </summary>
        [Serialize(ENTRY_DIRECTION_FROM_FIRST_ZONE)] private bool? _isDirectionFromFirstZone;

        public RelatedZonesParameter()
        {
            _firstZone = new Polygon(DEFAULT_POINTS_FOR_FIRST_ZONE);
            _secondZone = new Polygon(DEFAULT_POINTS_FOR_SECOND_ZONE);
            _isDirectionFromFirstZone = true;
        }

        public RelatedZonesParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public bool? IsDirectionFromFirstZone
        {
            get { return _isDirectionFromFirstZone; }
            set
            {
                // Nullable comparison: null to true counts as a change, null to null does not.
                if (_isDirectionFromFirstZone != value)
                {
                    _isDirectionFromFirstZone = value;
                    OnPropertyChanged(() => IsDirectionFromFirstZone);
                }
            }
        }

        public IEnumerable<PointF> FirstZone
        {
            get { return _firstZone.Vertexes; }
            set
            {
                // SequenceEqual compares vertices in order, so the same points starting at another
                // vertex count as a change; a null value makes SequenceEqual throw before anything
                // is cleared.
                if (!_firstZone.Vertexes.SequenceEqual(value))
                {
                    // Clearing and refilling keeps the same Polygon object, as the readonly field
                    // requires.
                    _firstZone.Vertexes.Clear();
                    _firstZone.Vertexes.AddRange(value);
                    OnPropertyChanged(() => FirstZone);
                }
            }
        }

        public IEnumerable<PointF> SecondZone
        {
            get { return _secondZone.Vertexes; }
            set
            {
                if (!_secondZone.Vertexes.SequenceEqual(value))
                {
                    _secondZone.Vertexes.Clear();
                    _secondZone.Vertexes.AddRange(value);
                    OnPropertyChanged(() => SecondZone);
                }
            }
        }
    }
}
