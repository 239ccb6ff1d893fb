/*
 * Holds five flags telling which kinds of track data apply; they are set only in the constructor,
 * and value equality over all five lets instances be compared against any ITrackParams.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public class TrackParams : ITrackParams
    {
        public bool HasArchive { get; private set; }

        public bool HasAlerts { get; private set; }

        public bool HasJournal { get; private set; }

        public bool HasExtendedData { get; private set; }

        public bool HasDetectorEvents { get; private set; }

        /// <summary>
        /// hasExtended defaults to false, so four-argument calls never report extended data.
        /// </summary>
        public TrackParams(bool hasArchive, bool hasAlerts, bool hasJournal, bool hasDetectorEvents, bool hasExtended = false)
        {
            HasArchive = hasArchive;
            HasAlerts = hasAlerts;
            HasJournal = hasJournal;
            HasDetectorEvents = hasDetectorEvents;
            HasExtendedData = hasExtended;
        }

        /// <summary>
        /// Every flag true, extended data included.
        /// </summary>
        public static TrackParams TrackParamsCommonState()
        {
            return new TrackParams(true, true, true, true, true);
        }

        /// <summary>
        /// Null, or any differing flag, gives false; the other object may be any ITrackParams
        /// implementation.
        /// </summary>
        public bool Equals(ITrackParams other)
        {
            if (other == null || other.HasArchive != HasArchive || other.HasAlerts != HasAlerts ||
                other.HasJournal != HasJournal || other.HasDetectorEvents != HasDetectorEvents ||
                other.HasExtendedData != HasExtendedData)
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            var trackParamsObj = obj as ITrackParams;
            if (trackParamsObj == null)
            {
                return false;
            }
            return Equals(trackParamsObj);
        }

        /// <summary>
        /// Hashes the same five flags Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(HasArchive, HasAlerts, HasJournal, HasDetectorEvents,
                HasExtendedData);
        }

        /// <summary>
        /// Both operators use the static object.Equals: two nulls are equal, one null is not,
        /// otherwise the virtual Equals(object) compares the flags.
        /// </summary>
        public static bool operator !=(TrackParams first, ITrackParams second)
        {
            return !Equals(first, second);
        }

        public static bool operator ==(TrackParams first, ITrackParams second)
        {
            return Equals(first, second);
        }

    }
}
