/*
 * An immutable query status holding only an in-progress flag, compared by value against any
 * IQueryResponse.
 */
using DRAREREX.BusinessLayer.Contracts;
using System;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class QueryResponse : IQueryResponse, IEquatable<IQueryResponse>
    {
        public QueryResponse(bool inProgress)
        {
            InProgress = inProgress;
        }

        public bool InProgress { get; }

        public bool Equals(IQueryResponse other)
        {
            if (other is null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Any IQueryResponse with the same InProgress counts as equal, even one of another
            // type.
            return InProgress == other.InProgress;
        }

        public override bool Equals(object obj)
        {
            // Objects that are not IQueryResponse become null and compare unequal.
            return Equals(obj as IQueryResponse);
        }

        public override int GetHashCode()
        {
            return InProgress.GetHashCode();
        }
    }
}
