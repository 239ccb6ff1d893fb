/*
 * Serializable camera viewing sector made of an angle and a direction vector. Angle and Direction
 * are stored under the "angle" and "direction" keys through the SerializableObject2 Serialize
 * override, and equality uses the DoubleEqual and PointEqual helpers.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    [Serializable]
    public class VideoCameraFieldOfView : SerializableObject2, IEquatable<VideoCameraFieldOfView>
    {
        private const string ENTRY_ANGLE = "angle";
        private const string ENTRY_DIRECTION = "direction";

        public const int SECTOR_RELATIVE_DIRECTION_FACTOR = 100000;

        /// <summary>
        /// Creates default camera field of view
        /// </summary>
        public VideoCameraFieldOfView()
        {
        }
        /// <summary>
        /// Deserialization constructor; the base class handles the incoming data.
        /// </summary>
        public VideoCameraFieldOfView(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// Calls base first, then assigns each SerializeProperty result back to its property.
        /// Renaming either key string breaks the match with data already stored under the old name.
        /// </summary>
        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            Angle = info.SerializeProperty(ENTRY_ANGLE, Angle);
            Direction = info.SerializeProperty(ENTRY_DIRECTION, Direction);
        }

        /// <summary>
        /// Сектор видимости.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Направление сектора в координатах вектора.
        /// </summary>
        public PointF Direction { get; set; }
        
        /// <summary>
        /// Proceed camera field of view equality test
        /// </summary>
        public bool Equals(VideoCameraFieldOfView other)
        {
            // Compares through the DoubleEqual and PointEqual helpers rather than the == operator.
            var angleEqual = other.Angle.DoubleEqual(Angle);
            var directionEqual = other.Direction.PointEqual(Direction);
            return angleEqual && directionEqual;
        }

        /// <summary>
        /// Default value for Angle; new instances still start with Angle at 0.
        /// </summary>
        public const double DEFAULT_SECTOR_ANGLE = 60;
    }
}
