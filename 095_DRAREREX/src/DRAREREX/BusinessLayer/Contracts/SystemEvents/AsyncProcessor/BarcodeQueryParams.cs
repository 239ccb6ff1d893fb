using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// The filter conditions for scanner barcode
    /// </summary>
    public struct BarcodeQueryParams : IQueryParam<BarcodeQueryParams>, IEquatable<BarcodeQueryParams>
    {
        /// <summary>
        /// Barcode string
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// Return the current value of the instance
        /// </summary>
        public override string ToString()
        {
            // A null Barcode is logged as "Barcode - " with nothing after it.
            return $"Barcode - {Barcode}";
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality is an ordinal, case-sensitive comparison of Barcode. Two default instances,
            // both with a null Barcode, are equal.
            return obj is BarcodeQueryParams && Equals((BarcodeQueryParams) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        public override int GetHashCode()
        {
            // The hash uses only Barcode, matching the typed Equals.
            return HashCodeUtility.GetHashForObjects(Barcode);
        }

        /// <summary>
        /// Tests if the instance is equal to other
        /// </summary>
        public bool Equals(BarcodeQueryParams other) => Barcode == other.Barcode;
    }
}
