/*
 * Serializable sort choice for requests, made of an order and a criterion. Value equality makes
 * two instances holding the same pair compare equal through Equals, == and !=.
 */
using System;
using System.Runtime.Serialization;
using Drarerex.FaceService.Utils;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public class RequestSortOptions : IEquatable<RequestSortOptions>
    {
        [DataMember]
        public SortOrder Order { get; set; }

        [DataMember]
        public RequestSortCriteria Criteria { get; set; }

        /// <summary>
        /// Sorts by StartTime descending; this is one shared instance with public setters, so
        /// assigning its properties affects every reader of Default.
        /// </summary>
        public static readonly RequestSortOptions Default = new RequestSortOptions { Order = SortOrder.Descending, Criteria = RequestSortCriteria.StartTime };

        #region IEquatable implementation

        public bool Equals(RequestSortOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.Order, Order) && Equals(other.Criteria, Criteria);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RequestSortOptions);
        }

        public override int GetHashCode()
        {
            // Chains the hash from SEED through Order and then Criteria, the same fields Equals
            // compares.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, Order), Criteria);
        }

        public static bool operator ==(RequestSortOptions left, RequestSortOptions right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(RequestSortOptions left, RequestSortOptions right)
        {
            return !Equals(left, right);
        }
        #endregion
    }

}
