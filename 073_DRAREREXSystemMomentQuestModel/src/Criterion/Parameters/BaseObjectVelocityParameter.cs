/*
 * Abstract velocity parameter defined by a begin point and an end point, both serialized and
 * raising PropertyChanged on change. SetPoints updates both at once. MinObjectVelocityParameter
 * and MaxObjectVelocityParameter differ only in their default points.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public abstract class BaseObjectVelocityParameter : SerializableParameter
    {
        private const string ENTRY_BEGIN_POINT = "begin_point";

        private const string ENTRY_END_POINT = "end_point";

        [Serialize(ENTRY_BEGIN_POINT)]
        private PointF _beginPoint;

        [Serialize(ENTRY_END_POINT)]
        private PointF _endPoint;

        public PointF BeginPoint
        {
            get { return _beginPoint; }
            set
            {
                // The setter raises the event only when the value actually differs, like EndPoint
                // below.
                if (_beginPoint != value)
                {
                    _beginPoint = value;
                    OnPropertyChanged(() => BeginPoint);
                }
            }
        }

        public PointF EndPoint
        {
            get { return _endPoint; }
            set
            {
                if (_endPoint != value)
                {
                    _endPoint = value;
                    OnPropertyChanged(() => EndPoint);
                }
            }
        }

        protected BaseObjectVelocityParameter()
        {
        }

        protected BaseObjectVelocityParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// This key names the version entry for this class's serialized data, separate from the
        /// size parameter's key.
        /// </summary>
        protected override String GetVersionEntry()
        {
            return "BaseObjectVelocityParameter.version";
        }

        public void SetPoints(PointF beginPoint, PointF endPoint)
        {
            // The update is skipped only when both points are unchanged. If just one differs, both
            // fields are assigned and both events are raised.
            if (_beginPoint == beginPoint && _endPoint == endPoint)
                return;

            _beginPoint = beginPoint;
            _endPoint = endPoint;
            // Both fields are set before either event fires, so a handler reading BeginPoint or
            // EndPoint sees the final pair.
            OnPropertyChanged(() => BeginPoint);
            OnPropertyChanged(() => EndPoint);
        }

        public override string ToString()
        {
            return String.Format("Enabled - {0}, Begin Point - {1}: End Point - {2}", Enabled, BeginPoint, EndPoint);
        }
    }
}
