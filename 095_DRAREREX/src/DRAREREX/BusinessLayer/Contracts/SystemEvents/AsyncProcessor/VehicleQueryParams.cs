using System;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// The filter conditions for vehicle recognition
    /// </summary>
    public struct VehicleQueryParams : IQueryParam<VehicleQueryParams>, IEquatable<VehicleQueryParams>
    {
        /// <summary>
        /// Vehicle detector type name
        /// </summary>
        public string DetectorTypeName { get; set; }

        /// <summary>
        /// True if LPR else false
        /// </summary>
        public bool IsLPR { get; set; }

        /// <summary>
        /// Vehicle number from License plate
        /// </summary>
        public string VehicleNumber { get; set; }

        /// <summary>
        /// Vehicle model
        /// </summary>

        public string VehicleModel { get; set; }

        /// <summary>
        /// Vehicle brand
        /// </summary>
        public string VehicleBrand { get; set; }

        /// <summary>
        /// Vehicle colors
        /// </summary>
        public string[] Colors { get; set; }

        /// <summary>
        /// Vehicle headlights
        /// </summary>
        public int HeadlightsStatus { get; set; }

        /// <summary>
        /// Vehicle class
        /// </summary>
        public int VehicleClass { get; set; }

        /// <summary>
        /// Vehicle purpose
        /// </summary>
        public int VehiclePurpose { get; set; }

        /// <summary>
        /// Vehicle speed
        /// </summary>
        public ValueRange<int> VehicleSpeed { get; set; }

        /// <summary>
        /// Vehicle direction
        /// </summary>
        public int VehicleDirection { get; set; }

        /// <summary>
        /// Vehicle number of axles
        /// </summary>
        public int? VehicleAxleCount { get; set; }

        /// <summary>
        /// Optional. Null is logged as empty text and equals only another null.
        /// </summary>
        public string State { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// Return the current value of the instance
        /// </summary>
        public override string ToString()
        {
            // Null text fields, a null or empty Colors and a null VehicleAxleCount all print as
            // empty text, and a null VehicleSpeed prints 0 for both bounds. For example, Colors
            // {"red", "white"} gives "VehicleColors - red, white".
            return "VehicleNumber - " + VehicleNumber
                   + ", " + $"IsLPR - {IsLPR}, "
                   + "DetectorTypeName - " + DetectorTypeName
                   + ", VehicleBrand - " + (VehicleBrand ?? string.Empty)
                   + ", VehicleModel - " + (VehicleModel ?? string.Empty)
                   + ", State - " + (State ?? string.Empty)
                   + ", Country - " + (Country ?? string.Empty)
                   + ", " + $"HeadlightsStatus - {HeadlightsStatus}, "
                   + $"VehicleClass - {VehicleClass} "
                   + $"VehiclePurpose - {VehiclePurpose} "
                   + "VehicleColors - " + (Colors.IsNullOrEmpty() ? string.Empty : string.Join(", ", Colors.Select(c => c).ToArray()))
                   + " " + $"VehicleSpeedFrom - {VehicleSpeed?.Begin ?? 0}, "
                   + $"VehicleSpeedTo - {VehicleSpeed?.End ?? 0}, "
                   + $"VehicleDirection - {VehicleDirection}"
                   + "VehicleAxleCount - " + (VehicleAxleCount.HasValue ? VehicleAxleCount.Value.ToString() : string.Empty);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null or any other type gives false. A boxed VehicleQueryParams is unboxed into a
            // copy and compared field by field.
            return obj is VehicleQueryParams && Equals((VehicleQueryParams) obj);
        }

        /// <summary>
        /// Tests if the instance is equal to other
        /// </summary>
        public bool Equals(VehicleQueryParams other)
        {
            // Colors match when they are the same reference (including both null), or when both
            // are non-null with the same items in the same order. {"red","white"} does not equal
            // {"white","red"}, and null does not equal an empty array. A null VehicleAxleCount
            // equals only null.
            return DetectorTypeName == other.DetectorTypeName
                   && IsLPR == other.IsLPR
                   && VehicleNumber == other.VehicleNumber
                   && VehicleBrand == other.VehicleBrand
                   && VehicleModel == other.VehicleModel
                   && State == other.State
                   && Country == other.Country
                   && (Colors == other.Colors || (Colors != null && other.Colors != null && Colors.SequenceEqual(other.Colors)))
                   && HeadlightsStatus == other.HeadlightsStatus
                   && VehicleClass == other.VehicleClass
                   && VehiclePurpose == other.VehiclePurpose
                   && VehicleSpeed == other.VehicleSpeed
                   && VehicleDirection == other.VehicleDirection
                   && VehicleAxleCount == other.VehicleAxleCount;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(DetectorTypeName, IsLPR, VehicleNumber, VehicleModel, State, Country, VehicleBrand, Colors, VehicleSpeed, HeadlightsStatus, VehicleClass, VehiclePurpose, VehicleDirection, VehicleAxleCount);
        }
    }
}
