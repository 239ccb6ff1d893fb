using System;
using DRAREREX.Framework.Utility;
using System.Reactive.Disposables;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Class to describe a base query request.
    /// </summary>
    /// <seealso cref="ITrackRequest" />
    /// <seealso cref="IEquatable{ITrackRequest}" />
    public abstract class BaseQueryRequest : ITrackRequest
    {
        /// <summary>
        /// Gets trace id.
        /// </summary>
        public string TraceId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this request is working.
        /// </summary>
        public bool IsWorking { get; set; }

        /// <summary>
        /// Gets track id.
        /// </summary>
        public Guid TrackId { get; }

        /// <summary>
        /// Gets the range.
        /// </summary>
        public TimeRange Range { get; }

        /// <summary>
        /// Gets the camera.
        /// </summary>
        public ICameraAdapter Camera { get; }

        /// <summary>
        /// Gets cancellation disposable.
        /// </summary>
        public CancellationDisposable Cancellation { get; }

        /// <summary>
        /// Gets or sets whether query must be forced despite operation in progress.
        /// </summary>
        public bool Force { get; set; }

        /// <summary>
        /// Constructor of the BaseQueryRequest.
        /// </summary>
        protected BaseQueryRequest(Guid trackId, TimeRange range, ICameraAdapter camera)
        {
            // Every request gets its own CancellationDisposable. Disposing it cancels the token
            // and marks the request as cancelled for the processor.
            TrackId = trackId;
            Range = range;
            Camera = camera;
            Cancellation = new CancellationDisposable();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current
        /// object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Query type is not compared here. Equality by track id and range alone is what
            // AddRequest uses unless a subclass narrows it.
            if (ReferenceEquals(this, obj))
                return true;

            if (!(obj is ITrackRequest other))
                return false;

            return TrackId == other.TrackId && Range.Equals(other.Range);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        ///  A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares.
            return HashCodeUtility.GetHashForObjects(TrackId, Range);
        }

    }
}
