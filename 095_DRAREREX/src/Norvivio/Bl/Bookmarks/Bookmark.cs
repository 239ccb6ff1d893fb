using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace Norvivio.Bl.Bookmarks
{
    /// <summary>
    /// The bookmark message as the client reads it: its times in local time, and when its
    /// protection runs out.
    /// </summary>
    public sealed partial class Bookmark
    {
        /// <summary>
        /// Name of the domain the bookmark was read from. It is not a field of the message, so a
        /// copy made with the message's copy constructor takes it over by hand.
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Marks the bookmark as read from the given domain.
        /// </summary>
        public void Update(string domain)
        {
            Domain = domain;
        }

        /// <summary>
        /// When the bookmark was made (CreationTime).
        /// </summary>
        public Google.Protobuf.WellKnownTypes.Timestamp Created => CreationTime;

        /// <summary>
        /// Range in local time; TimeRange.Empty without a range. Setting an empty range clears it.
        /// </summary>
        public TimeRange LocalTimeRange
        {
            get => Range?.BeginTime == null || Range.EndTime == null
                ? TimeRange.Empty
                : new TimeRange(Range.BeginTime.ToDateTime().ToLocalTime(), Range.EndTime.ToDateTime().ToLocalTime());
            set => Range = value.IsEmpty()
                ? null
                : new Norvivio.Bl.Primitive.TimeRangeTS
                {
                    BeginTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(value.Begin.ToUniversalTime()),
                    EndTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(value.End.ToUniversalTime())
                };
        }

        /// <summary>
        /// The local moment the protection ends: the creation time cut to whole seconds plus the
        /// whole seconds of StoragePeriod (as the bookmark dialog shows it); DateTime.MinValue
        /// without a storage period or creation time.
        /// </summary>
        public DateTime ExpiresDate
        {
            get
            {
                if (StoragePeriod == null || CreationTime == null)
                    return DateTime.MinValue;
                var created = CreationTime.ToDateTime().ToLocalTime();
                return created.AddTicks(-(created.Ticks % TimeSpan.TicksPerSecond)).AddSeconds(StoragePeriod.Seconds);
            }
        }

        /// <summary>
        /// Whole days left until ExpiresDate; null when it has none.
        /// </summary>
        public int? ExpiresDays => ExpiresDate == DateTime.MinValue ? null : (ExpiresDate - DateTime.Now).Days;

        /// <summary>
        /// Whether the bookmark was made on the camera (its access point is the camera's name).
        /// </summary>
        public bool IsMatch(ICameraAdapter camera)
        {
            return camera != null && CameraDescriptions != null
                   && CameraDescriptions.Descriptions.Any(description => description.CameraAccessPoint == camera.Name);
        }
    }
}
