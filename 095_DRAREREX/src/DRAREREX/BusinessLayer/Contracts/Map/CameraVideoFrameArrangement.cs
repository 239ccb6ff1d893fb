/*
 * Holds three numeric camera placement settings (incline, distance to the surface and angle) as a
 * serializable object. Each setting is passed through the shared serialization hook under a fixed
 * text key, and two arrangements are compared field by field.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    [Serializable]
    public class CameraVideoFrameArrangement : SerializableObject2, IEquatable<CameraVideoFrameArrangement>
    {
        /// <summary>
        /// These entry keys name the stored values, so renaming one stops that value from matching
        /// data already stored under the old key.
        /// </summary>
        private const string ENTRY_INCLINE = "incline";
        private const string ENTRY_DISTANCE = "distance";
        private const string ENTRY_ANGLE = "angle";

        /// <summary>
        ///  Угол наклона камеры
        /// </summary>
        public double Incline { get; set; }

        /// <summary>
        /// Расстояние до поверхности
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Угол камеры
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public CameraVideoFrameArrangement()
        { }

        /// <summary>
        /// Конструктор
        /// </summary>
        public CameraVideoFrameArrangement(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        protected override void Serialize(StreamingInfo info)
        {
            // The base part is handled before this class adds its own three entries.
            base.Serialize(info);

            // Each property is replaced by what SerializeProperty returns for its key.
            Incline = info.SerializeProperty(ENTRY_INCLINE, Incline);
            Distance = info.SerializeProperty(ENTRY_DISTANCE, Distance);
            Angle = info.SerializeProperty(ENTRY_ANGLE, Angle);
        }

        /// <summary>
        /// Проверка на равенство объектов настроек 
        /// </summary>
        public bool Equals(CameraVideoFrameArrangement other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // All three doubles go through DoubleEqual instead of ==, and all three must match for
            // Equals to return true.
            bool inclineEqual = other.Incline.DoubleEqual(Incline);
            bool distanceEqual = other.Distance.DoubleEqual(Distance);
            bool angleEqual = other.Angle.DoubleEqual(Angle);

            return inclineEqual && distanceEqual && angleEqual;
        }

    }
}
