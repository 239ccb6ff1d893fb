/*
 * Progress snapshot of a search request that compares by value: its state, face counts, elapsed
 * duration and the time of the last checked face. Equals, GetHashCode and both operators use the
 * same six properties, so two equal statuses also hash equal. The operators go through the static
 * object.Equals, which makes two nulls equal and a null and a non-null unequal.
 */
using System;
using DRAREREX.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Reporting.FacePlugin.Contract
{
    public class RequestStatus : IEquatable<RequestStatus>
    {
        public RequestState State { get; set; }
        public int TotalFoundFaces { get; set; }
        public int CheckedFaces { get; set; }
        public int TotalFaces { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime LastCheckedFaceTime { get; set; }

        /// <summary>
        /// A new status reports DateTime.MaxValue as its last checked face time until something
        /// sets it; equality treats that value like any other.
        /// </summary>
        public RequestStatus()
        {
            LastCheckedFaceTime = DateTime.MaxValue;
        }

        public bool IsInProgress
        {
            get
            {
                return State == RequestState.InProgress;
            }
        }

        public bool Equals(RequestStatus other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.State, State) && Equals(other.TotalFoundFaces, TotalFoundFaces) && Equals(other.CheckedFaces, CheckedFaces) && Equals(other.TotalFaces, TotalFaces) && Equals(other.Duration, Duration) && Equals(other.LastCheckedFaceTime, LastCheckedFaceTime);
        }

        /// <summary>
        /// Any object that is not a RequestStatus becomes null here and so compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as RequestStatus);
        }

        public override int GetHashCode()
        {
            int result = HashCodeUtility.Hash(HashCodeUtility.SEED, State);
            result = HashCodeUtility.Hash(result, TotalFoundFaces);
            result = HashCodeUtility.Hash(result, CheckedFaces);
            result = HashCodeUtility.Hash(result, TotalFaces);
            result = HashCodeUtility.Hash(result, Duration);
            result = HashCodeUtility.Hash(result, LastCheckedFaceTime);
            return result;
        }

        public static bool operator ==(RequestStatus left, RequestStatus right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(RequestStatus left, RequestStatus right)
        {
            return !Equals(left, right);
        }
    }
}
