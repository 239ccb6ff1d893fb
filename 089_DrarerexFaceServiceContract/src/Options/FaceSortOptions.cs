/*
 * Serializable sort settings for faces: the order of groups, the order of faces and the sort
 * criterion. Instances compare by value over those three fields through Equals, == and !=.
 * GetHashCode feeds the same three fields in turn to HashCodeUtility.
 */
using System;
using System.Runtime.Serialization;
using Drarerex.FaceService.Utils;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public class FaceSortOptions : IEquatable<FaceSortOptions>
    {
        [DataMember]
        public SortOrder GroupOrder { get; set; }

        [DataMember]
        public SortOrder FaceOrder { get; set; }

        [DataMember]
        public FaceSortCriteria Criteria { get; set; }

        /// <summary>
        /// Descending for both orders with Time as criterion; this is one shared instance whose
        /// setters remain public, so any change to it is seen by every reader.
        /// </summary>
        public static readonly FaceSortOptions Default = 
            new FaceSortOptions { GroupOrder = SortOrder.Descending, FaceOrder = SortOrder.Descending, Criteria = FaceSortCriteria.Time };

        #region IEquatable implementation

        public bool Equals(FaceSortOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.GroupOrder, GroupOrder) && Equals(other.FaceOrder, FaceOrder) && Equals(other.Criteria, Criteria);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FaceSortOptions);
        }

        public override int GetHashCode()
        {
            var hash = HashCodeUtility.SEED;
            hash = HashCodeUtility.Hash(hash, GroupOrder);
            hash = HashCodeUtility.Hash(hash, FaceOrder);
            return HashCodeUtility.Hash(hash, Criteria);
        }

        /// <summary>
        /// Static object.Equals returns true for two nulls and false for one null, and otherwise
        /// calls the override, so == never throws on null operands.
        /// </summary>
        public static bool operator ==(FaceSortOptions left, FaceSortOptions right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(FaceSortOptions left, FaceSortOptions right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
