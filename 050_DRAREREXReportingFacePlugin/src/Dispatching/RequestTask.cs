/*
 * Describes one paged face query sent to a face service: the request, sort, filter and paging
 * values, plus one wait handle for cancellation and one for completion. Equality and hashing use
 * only the request id, service name, sort and filter, so tasks for different pages of the same
 * query compare equal.
 */
namespace DRAREREX.Reporting.FacePlugin.Dispatching
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using DRAREREX.Reporting.FacePlugin.Contract;
    using DRAREREX.Reporting.FacePlugin.Models.Api;
    using DRAREREX.Utility;
    using DRAREREX.Framework.Utility;

    [DebuggerDisplay("Task:{RequestId} - {Service.Name} - {PageIndex}")]
    internal class RequestTask : IEquatable<RequestTask>
    {
        /// <summary>
        /// Auto-reset, so a successful IsCancelling wait consumes the signal set by Cancel.
        /// </summary>
        private volatile AutoResetEvent _cancel = new AutoResetEvent(false);

        public volatile ManualResetEvent Done = new ManualResetEvent(false);

        public Guid RequestId { get; set; }

        public IFaceServiceProxy Service { get; set; }

        public ProtocolRequest Request { get; set; }

        public FaceSortOptions Sort { get; set; }

        public FaceFilterOptions Filter { get; set; }

        public int CachedFacesCount { get; set; }

        public int PageIndex { get; set; }

        public int MaxPageIndex { get; set; }

        public int PageSize { get; set; }

        public bool Equals(RequestTask other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(other.RequestId, RequestId)
                && Equals(other.Service.Name, Service.Name)
                && Equals(other.Sort, Sort)
                && Equals(other.Filter, Filter);
        }

        public void Cancel()
        {
            _cancel.Set();
        }

        /// <summary>
        /// Returns true if Cancel was signaled within the timeout; zero polls without blocking. A
        /// true result resets the event, so later calls return false until Cancel is called again.
        /// </summary>
        public bool IsCancelling(int millisecondsTimeout)
        {
            return _cancel.WaitOne(millisecondsTimeout);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as RequestTask);
        }

        public override int GetHashCode()
        {
            // Hashes the same four fields Equals compares, so equal tasks get equal hashes.
            int hash = HashCodeUtility.SEED;
            hash = HashCodeUtility.Hash(hash, this.RequestId);
            hash = HashCodeUtility.Hash(hash, this.Service.Name);
            hash = HashCodeUtility.Hash(hash, this.Sort);
            hash = HashCodeUtility.Hash(hash, this.Filter);

            return hash;
        }

        public static bool operator ==(RequestTask left, RequestTask right)
        {
            // The static object.Equals returns true when both are null and false when only one is,
            // otherwise it calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(RequestTask left, RequestTask right)
        {
            return !Equals(left, right);
        }
    }
}
