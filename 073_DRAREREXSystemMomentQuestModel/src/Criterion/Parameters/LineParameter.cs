/*
 * Describes a line as two points plus a line direction for a serializable criterion parameter. The
 * points and the direction carry Serialize keys. The transformed points do not, and they act as
 * optional overrides: each transformed getter falls back to its stored point while the override is
 * empty. Points can be set one at a time with a notification, together without any notification,
 * or together with the direction followed by three notifications.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Drawing;
    using global::System.Runtime.Serialization;
    using BusinessLayer.Contracts.LogicalObjects;
    using Framework.Utility;

    [Serializable]
    public class LineParameter : SerializableParameter
    {
        private const string ENTRY_FIRST_POINT = "FirstPoint";
        private const string ENTRY_SECOND_POINT = "SecondPoint";
        private const string ENTRY_DIRECTION = "Direction";

        [Serialize(ENTRY_FIRST_POINT)]
        private PointF _firstPoint;

        [Serialize(ENTRY_SECOND_POINT)]
        private PointF _secondPoint;

        [Serialize(ENTRY_DIRECTION)]
        private LineDirection _lineDirection;

        /// <summary>
        /// These are not serialized and change only through the transformed setters, which raise no
        /// notification.
        /// </summary>
        private PointF _transformedFirstPoint;
        private PointF _transformedSecondPoint;

        public LineParameter()
        {
        }

        public LineParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public PointF FirstPoint
        {
            get => _firstPoint;
            set
            {
                if (_firstPoint != value)
                {
                    _firstPoint = value;
                    OnPropertyChanged(() => FirstPoint);
                }
            }
        }

        public PointF SecondPoint
        {
            get => _secondPoint;
            set
            {
                if (_secondPoint != value)
                {
                    _secondPoint = value;
                    OnPropertyChanged(() => SecondPoint);
                }
            }
        }

        /// <summary>
        /// No listener learns of the new points, and the direction is left as it was.
        /// </summary>
        public void SetPointsWithoutNotification(PointF firstPoint, PointF secondPoint)
        {
            _firstPoint = firstPoint;
            _secondPoint = secondPoint;
        }

        /// <summary>
        /// All three fields are assigned before any notification, so every handler sees the
        /// complete new state. The notifications fire even when the values are unchanged.
        /// </summary>
        public void SetPointsWithDirection(PointF firstPoint, PointF secondPoint, LineDirection direction)
        {
            _firstPoint = firstPoint;
            _secondPoint = secondPoint;
            _lineDirection = direction;

            OnPropertyChanged(() => FirstPoint);
            OnPropertyChanged(() => SecondPoint);
            OnPropertyChanged(() => LineDirection);
        }

        public LineDirection LineDirection
        {
            get => _lineDirection;
            set
            {
                if (_lineDirection != value)
                {
                    _lineDirection = value;
                    OnPropertyChanged(() => LineDirection);
                }
            }
        }

        public PointF TransformedFirstPoint
        {
            // PointF.IsEmpty is true only at (0,0), so an override at the origin reads as no
            // override and the stored first point is returned.
            get => _transformedFirstPoint.IsEmpty
                ? FirstPoint
                : _transformedFirstPoint;
            set => _transformedFirstPoint = value;
        }

        public PointF TransformedSecondPoint
        {
            // The same origin rule applies here, so a transformed second point of (0,0) yields
            // SecondPoint.
            get => _transformedSecondPoint.IsEmpty
                ? SecondPoint
                : _transformedSecondPoint;
            set => _transformedSecondPoint = value;
        }
    }
}
