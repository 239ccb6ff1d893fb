using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Span is read in Unit. The same bounds with a different unit make a different filter, because
    /// Equals compares both.
    /// </summary>
    public struct TemperatureQueryParams : IQueryParam<TemperatureQueryParams>, IEquatable<TemperatureQueryParams>
    {
        public ValueRange<int> Span { get; set; }

        public ETemperatureUnit Unit { get; set; }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public bool Equals(TemperatureQueryParams other) => this.Span == other.Span && this.Unit == other.Unit;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null or a boxed struct of any other type gives false.
            return obj is TemperatureQueryParams && Equals((TemperatureQueryParams)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(this.Span, this.Unit);
    }
}
