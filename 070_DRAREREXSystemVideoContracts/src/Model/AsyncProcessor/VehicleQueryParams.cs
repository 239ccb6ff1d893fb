/*
 * Describes a vehicle track search as a value type. It holds text fields for plate, brand, model,
 * region, country and detector, float ranges for hue, saturation and brightness, an int range for
 * speed, and plain int codes for headlights, class and direction. The equality operators, Equals
 * and GetHashCode all read the same fourteen properties, and ToString builds a single line listing
 * them.
 */
using System.Runtime.CompilerServices;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Структура содержающая параметры поиска трека ТС.
    /// </summary>
    public struct VehicleQueryParams
    {
        /// <summary>
        /// Имя подсистемы определения.
        /// </summary>
        public string DetectorTypeName { get; set; }

        /// <summary>
        /// Флаг поиска ТС.
        /// </summary>
        public bool IsLPR { get; set; }

        /// <summary>
        /// Номер ТС.
        /// </summary>
        public string VehicleNumber { get; set; }

        /// <summary>
        /// Модель ТС.
        /// </summary>
        public string VehicleModel { get; set; }

        /// <summary>
        /// Бренд ТС.
        /// </summary>
        public string VehicleBrand { get; set; }

        /// <summary>
        /// Диапазон оттенка.
        /// </summary>
        public ValueRange<float> Hue { get; set; }

        /// <summary>
        /// Диапазон насыщенности.
        /// </summary>
        public ValueRange<float> Saturation { get; set; }

        /// <summary>
        /// Диапазон яркости.
        /// </summary>
        public ValueRange<float> Brightness { get; set; }

        /// <summary>
        /// Статус фар.
        /// </summary>
        public int HeadlightsStatus { get; set; }

        /// <summary>
        /// Класс ТС.
        /// </summary>
        public int VehicleClass { get; set; }

        /// <summary>
        /// Диапазон скорости ТС.
        /// </summary>
        public ValueRange<int> VehicleSpeed { get; set; }

        /// <summary>
        /// Направление движения ТС.
        /// </summary>
        public int VehicleDirection { get; set; }

        /// <summary>
        /// Region of the vehicle as free text; it is compared ordinally and printed as empty when
        /// null.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Страна ТС.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Преобразует в строку с параметрами запроса.
        /// </summary>
        public override string ToString()
        {
            // Null ranges print their bounds as 0 through the ?. and ?? chain; for example, a null
            // Hue gives "HueFrom - 0, HueTo - 0". Null strings print as empty.
            return 
                @"VehicleNumber - " + VehicleNumber + ", " +
                $"IsLPR - {IsLPR}, " +
                @"DetectorTypeName - " + DetectorTypeName + ", " +
                @"VehicleBrand - " + (VehicleBrand ?? string.Empty) + ", " +
                @"VehicleModel - " + (VehicleModel ?? string.Empty) + ", " +
                @"State - " + (State ?? string.Empty) + ", " +
                @"Country - " + (Country ?? string.Empty) + ", " +
                $"HeadlightsStatus - {HeadlightsStatus}, " +
                $"VehicleClass - {VehicleClass} " +
                $"HueFrom - {Hue?.Begin ?? default(float)}, " +
                $"HueTo - {Hue?.End ?? default(float)}, " +
                $"SaturationFrom - {Saturation?.Begin ?? default(float)}, " +
                $"SaturationTo - {Saturation?.End ?? default(float)}, " +
                $"BrightnessFrom - {Brightness?.Begin ?? default(float)}, " +
                $"BrightnessTo - {Brightness?.End ?? default(float)}" +
                $"VehicleSpeedFrom - {VehicleSpeed?.Begin ?? 0}, " +
                $"VehicleSpeedTo - {VehicleSpeed?.End ?? 0}, " +
                $"VehicleDirection - {VehicleDirection}";
        }


        public static bool operator ==(VehicleQueryParams left, VehicleQueryParams right)
        {
            // Strings compare ordinally and case-sensitively, while the ValueRange members use
            // that type's own == operator, so whether two separate ranges with equal bounds match
            // depends on it. Two default instances are equal, since every field is null, false or
            // 0.
            return left.DetectorTypeName == right.DetectorTypeName
                   && left.IsLPR == right.IsLPR
                   && left.VehicleNumber == right.VehicleNumber
                   && left.VehicleBrand == right.VehicleBrand
                   && left.VehicleModel == right.VehicleModel
                   && left.State == right.State
                   && left.Country == right.Country
                   && left.Hue == right.Hue
                   && left.Saturation == right.Saturation
                   && left.Brightness == right.Brightness
                   && left.HeadlightsStatus == right.HeadlightsStatus
                   && left.VehicleClass == right.VehicleClass
                   && left.VehicleSpeed == right.VehicleSpeed
                   && left.VehicleDirection == right.VehicleDirection;
        }

        public static bool operator !=(VehicleQueryParams left, VehicleQueryParams right)
        {
            // Defined through == so that the two operators never disagree.
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // Null and boxed values of any other type give false; a boxed VehicleQueryParams is
            // unboxed and compared with ==.
            if (obj is VehicleQueryParams)
            {
                var other = (VehicleQueryParams)obj;
                return this == other;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Lists the same fourteen properties as ==, in a different order, so the hash draws on
            // exactly the fields that equality reads.
            return HashCodeUtility.GetHashForObjects(
                DetectorTypeName,
                IsLPR,
                VehicleNumber,
                VehicleModel,
                State,
                Country,
                VehicleBrand,
                Hue,
                Saturation,
                Brightness,
                VehicleSpeed,
                HeadlightsStatus,
                VehicleClass,
                VehicleDirection);
        }
    }
}
