/*
 * Represents one camera's timeline track: the archives it reads from, plus separate fragment
 * collections for archive records, alert events, extended alert events and detector triggerings.
 * The constructor subscribes to the camera's ComponentChanged event, whose handler rebinds
 * Archives to the camera's current instances, and Dispose unsubscribes. ChangeArchive swaps the
 * archives and discards cached archive fragments. GetTrackData assembles a snapshot from every
 * collection for a query range.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using DRAREREX.System.Video.OpenGL.TrackData.FragmentCollection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Video.OpenGL.TrackData
{
    public class Track : ITrack, IDisposable
    {
        public Track(Guid id, IEnumerable<IArchiveDataSource> archives, ICameraAdapter camera, DRAREREX.Framework.UI.Contracts.ITrackParams trackParams)
        {
            // Both archives and camera are required; a null argument fails here, before the event
            // subscription is made.
            Archives = archives.ArgumentNotNull(nameof(archives));

            Camera = camera.ArgumentNotNull(nameof(camera));
            Camera.ComponentChanged += camera_ComponentChanged;

            Id = id;
            ArchiveFragments = new ArchiveFragmentCollection();
            // Archive borders are set only when the camera can report them for these archives.
            if (camera.TryGetLastArchiveBorder(archives, out TimeRange archiveBorders))
                ArchiveFragments.ArchiveBorders = archiveBorders;

            AlertEventFragments = new AlertEventFragmentCollection();
            ExtendedAlertEventFragments = new AlertEventFragmentCollection();
            DetectorTriggeringFragments = new DetectorTriggeringFragmentCollection();

            // Position starts at DateTime.MinValue and is reset to that value whenever the
            // archives change.
            Position = DateTime.MinValue;
            LastGetMetadataPositionByViewport = new ConcurrentDictionary<int, DateTime>();
            TrackParams = trackParams;
        }

        private void camera_ComponentChanged(object sender, EventArgs e)
        {
            if (Camera == null || !Archives.Any())
            {
                return;
            }

            var cameraArchives = Camera.GetAvailableArchiveDataSources(false);
            var newArchiveInstances = new List<IArchiveDataSource>();

            // Each archive the camera no longer lists is replaced by the camera's archive with the
            // same Name, or dropped if there is none. For example, if the track holds {A, B} and
            // the camera now lists A and a new instance named B, the result is {A, newB}. If no
            // camera archive matches B's name, the result is {A}.
            Archives.ForEach(oldArchiveInstance =>
                             {
                                 if (!cameraArchives.Contains(oldArchiveInstance))
                                 {
                                     var archive = cameraArchives.FirstOrDefault(cameraArchive => cameraArchive.Name == oldArchiveInstance.Name);
                                     if (archive != null)
                                     {
                                         newArchiveInstances.Add(archive);
                                     }

                                     return;
                                 }

                                 newArchiveInstances.Add(oldArchiveInstance);
                             });

            Archives = newArchiveInstances;
        }

        #region IDisposable

        public void Dispose()
        {
            if (Camera != null)
            {
                Camera.ComponentChanged -= camera_ComponentChanged;
            }
        }
        #endregion

        #region ITrack
        public bool IsVisible { get; set; }

        public ICameraAdapter Camera { get; }
        public IEnumerable<IArchiveDataSource> Archives { get; private set; }

        public DRAREREX.Framework.UI.Contracts.ITrackParams TrackParams { get; }

        internal DateTime Position { get; set; }
        internal ConcurrentDictionary<int, DateTime> LastGetMetadataPositionByViewport { get; }


        public IFragmentCollection<IAlertEventsFragment, DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackAlertEventData> AlertEventFragments { get; }
        public IFragmentCollection<IAlertEventsFragment, DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackAlertEventData> ExtendedAlertEventFragments { get; }
        public IArchiveFragmentCollection<TimeRange> ArchiveFragments { get; }
        public IFragmentCollection<IDetectorTriggeringFragment, DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackDetectorTriggeringData> DetectorTriggeringFragments { get; }
        #endregion

        #region ITimelineTrackKey
        public Guid Id { get; }
        #endregion


        internal bool ChangeArchive(IEnumerable<IArchiveDataSource> archives)
        {
            archives.ArgumentNotNull(nameof(archives));

            // If the counts match and no old archive is missing from the new set, the archives
            // count as unchanged, so nothing is reset and false is returned.
            if (Archives.Count() == archives.Count() &&
                !Archives.Except(archives).Any())
            {
                return false;
            }

            // The change is refused if the camera has no video channel for any one of the new
            // archives.
            if (archives.Any(archiveSource => Camera.GetVideoChannelFor(archiveSource) == null))
            {
                return false;
            }

            // Cached archive fragments belong to the old archives, so they are cleared before the
            // switch.
            ArchiveFragments.Clear();

            if (Camera.TryGetLastArchiveBorder(archives, out TimeRange archiveBorders))
                ArchiveFragments.ArchiveBorders = archiveBorders;

            Archives = archives;
            Position = DateTime.MinValue;
            return true;
        }

        public DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackData GetTrackData(TimeRange timeRange, TrackDataFilter trackDataFilter, bool addExtendedData)
        {
            // Extended alert events are extracted only on request; otherwise the track data
            // receives an empty list.
            IList<DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackAlertEventData> extendedData = new List<DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackAlertEventData>();

            if (addExtendedData)
            {
                extendedData = ExtendedAlertEventFragments.ExtractDataFor(timeRange, trackDataFilter);
            }

            // Each collection is queried with the same range and filter, and the archive borders
            // are passed through unchanged.
            return new TimelineTrackData(
                Id,
                Camera,
                Archives,
                ArchiveFragments.ArchiveBorders,
                ArchiveFragments.ExtractDataFor(timeRange, trackDataFilter),
                AlertEventFragments.ExtractDataFor(timeRange, trackDataFilter),
                DetectorTriggeringFragments.ExtractDataFor(timeRange, trackDataFilter),
                extendedData);
        }

        /// <summary>
        /// Unlike GetTrackData, this method forwards a predicate to the extended alert collection.
        /// </summary>
        public IEnumerable<DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackAlertEventData> GetExtendedTrackData(TimeRange timeRange, TrackDataFilter trackDataFilter, Func<Framework.UI.Contracts.Archive.Data.ITimelineTrackAlertEventData, bool> predicate)
        {
            return ExtendedAlertEventFragments.ExtractDataFor(timeRange, trackDataFilter, predicate);
        }

        public IEnumerable<DRAREREX.Framework.UI.Contracts.Archive.Data.ITimelineTrackDetectorTriggeringData> GetDetectorsTrackData(TimeRange timeRange, ITrackDataFilter trackDataFilter)
        {
            return DetectorTriggeringFragments.ExtractDataFor(timeRange, trackDataFilter);
        }

    }
}
