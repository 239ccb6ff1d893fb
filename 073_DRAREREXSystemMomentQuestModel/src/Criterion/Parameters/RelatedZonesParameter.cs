/*
 * Defines two polygonal zones plus an optional direction flag for a serializable criterion
 * parameter. A new instance starts with two default squares, one spanning x 0.2 to 0.4 and one
 * spanning x 0.6 to 0.8, both with y 0.4 to 0.6, and with the flag set to true. Both zones and the
 * flag carry Serialize keys. The transformed zones are unsaved overrides whose getters fall back
 * to the stored zone while they are empty. The zone setters replace vertices in place and notify
 * only when the contents really change.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using Framework.Utility;
    using Framework.Utility.Geometry;

    [Serializable]
    public class RelatedZonesParameter : SerializableParameter
    {
        private const string ENTRY_FIRST_ZONE = "FirstZone";
        private const string ENTRY_SECOND_ZONE = "SecondZone";
        private const string ENTRY_DIRECTION_FROM_FIRST_ZONE = "DirectionFromFirstZone";

        [Serialize(ENTRY_FIRST_ZONE)]
        private readonly Polygon _firstZone;

        [Serialize(ENTRY_SECOND_ZONE)]
        private readonly Polygon _secondZone;

        [Serialize(ENTRY_DIRECTION_FROM_FIRST_ZONE)]
        private bool? _isDirectionFromFirstZone;

        private readonly Polygon _transformedFirstZone;
        private readonly Polygon _transformedSecondZone;

        /// <summary>
        /// Instance fields rather than statics, so no two parameters share these default point
        /// lists. They are initialized even when the deserialization constructor runs, although
        /// only the default constructor uses them.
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

        public RelatedZonesParameter()
        {
            // Field initializers run before this body, so the default lists are already filled
            // when the polygons are built.
            _firstZone = new Polygon(DEFAULT_POINTS_FOR_FIRST_ZONE);
            _secondZone = new Polygon(DEFAULT_POINTS_FOR_SECOND_ZONE);

            _transformedFirstZone = new Polygon(new List<PointF>());
            _transformedSecondZone = new Polygon(new List<PointF>());

            _isDirectionFromFirstZone = true;
        }

        /// <summary>
        /// Assigns no defaults here. The transformed zones are not serialized, so they must be
        /// rebuilt empty, or their getters would hit null polygons.
        /// </summary>
        public RelatedZonesParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _transformedFirstZone = new Polygon(new List<PointF>());
            _transformedSecondZone = new Polygon(new List<PointF>());
        }

        public bool? IsDirectionFromFirstZone
        {
            get => _isDirectionFromFirstZone;
            set
            {
                // A lifted comparison, so null compared with true or false counts as a difference.
                if (_isDirectionFromFirstZone != value)
                {
                    _isDirectionFromFirstZone = value;
                    OnPropertyChanged(() => IsDirectionFromFirstZone);
                }
            }
        }

        public IEnumerable<PointF> FirstZone
        {
            get => _firstZone.Vertexes;
            set
            {
                // SequenceEqual throws on a null value. An equal sequence leaves the zone and its
                // listeners untouched.
                if (!_firstZone.Vertexes.SequenceEqual(value))
                {
                    _firstZone.Vertexes.Clear();
                    _firstZone.Vertexes.AddRange(value);

                    OnPropertyChanged(() => FirstZone);
                }
            }
        }

        public IEnumerable<PointF> SecondZone
        {
            get => _secondZone.Vertexes;
            set
            {
                // Same rule as the first zone: the contents are replaced in place and a
                // notification is raised only on a real difference.
                if (!_secondZone.Vertexes.SequenceEqual(value))
                {
                    _secondZone.Vertexes.Clear();
                    _secondZone.Vertexes.AddRange(value);

                    OnPropertyChanged(() => SecondZone);
                }
            }
        }

        public IEnumerable<PointF> TransformedFirstZone
        {
            get
            {
                // An empty override means no transform is set, so the stored first zone is
                // returned instead.
                return _transformedFirstZone.Vertexes.IsNullOrEmpty()
                    ? FirstZone
                    : _transformedFirstZone.Vertexes;
            }
            set
            {
                // This setter raises no notification.
                if (!_transformedFirstZone.Vertexes.SequenceEqual(value))
                {
                    _transformedFirstZone.Vertexes.Clear();
                    _transformedFirstZone.Vertexes.AddRange(value);
                }
            }
        }

        public IEnumerable<PointF> TransformedSecondZone
        {
            get
            {
                return _transformedSecondZone.Vertexes.IsNullOrEmpty()
                    ? SecondZone
                    : _transformedSecondZone.Vertexes;
            }
            set
            {
                // This setter raises no notification either, and a null value makes SequenceEqual
                // throw.
                if (!_transformedSecondZone.Vertexes.SequenceEqual(value))
                {
                    _transformedSecondZone.Vertexes.Clear();
                    _transformedSecondZone.Vertexes.AddRange(value);
                }
            }
        }
    }
}
