using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// The filter conditions for PAR
    /// </summary>
    public struct PARQueryParams: IQueryParam<PARQueryParams>, IEquatable<PARQueryParams>
    {
        /// <summary>
        /// The ages of persons
        /// </summary>
        public int[] Ages { get; set; }

        /// <summary>
        /// genders
        /// </summary>
        public int[] Genders { get; set; }

        /// <summary>
        /// The different clothes
        /// </summary>
        public int[] Clothes { get; set; }

        /// <summary>
        /// orientations of body relative camera
        /// </summary>
        public int[] Orientations { get; set; }

        /// <summary>
        /// Return the current value of the instance
        /// </summary>
        public override string ToString()
        {
            return $"Age - {Ages}, Gender - {Genders}, Clothes - {Clothes}, Orientation - {Orientations}";
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(
            object obj)
        {
            // The pattern match rejects null and every other type, so only a boxed PARQueryParams
            // reaches the typed Equals.
            return obj is PARQueryParams other ? this.Equals(other) : false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(this.Ages, this.Genders, this.Clothes, this.Orientations);

        /// <summary>
        /// Tests if the instance is equal to other
        /// </summary>
        public bool Equals(PARQueryParams other)
        {
            // All four arrays must match for two filters to be equal. GetHashCode covers the same
            // four, so a new array must be added to both.
            return Ages == other.Ages && Genders == other.Genders && Clothes == other.Clothes && Orientations == other.Orientations;
        }
    }
}
