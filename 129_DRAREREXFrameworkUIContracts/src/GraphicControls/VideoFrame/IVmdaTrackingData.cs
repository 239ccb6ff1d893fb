/*
 * Holds the tracking objects of a frame, bound per source and per viewport id. Sources are added
 * with AddSourceVmdaTracking and checked against a new source list. Results are updated from
 * rendering results or detector events. TrackingDataChanged is its event.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVmdaTrackingData : IDisposable
    {
        event EventHandler TrackingDataChanged;

        ICollection<IDetectorTrackingObject> TrackingObjects { get; }
        /// <summary>
        /// Keyed by source, so it holds at most one tracking object per source.
        /// </summary>
        IDictionary<IVmdaSource, IVmdaTrackingObject> VmdaTrackingObjects { get; }

        void AddSourceVmdaTracking(IVmdaSource vmdaSource, int trackingViewportId);
        IEnumerable<IVmdaSource> GetAbsentVmdaSourcesFrom(IEnumerable<IVmdaSource> newVmdaSources);
        /// <summary>
        /// Takes the new source list and returns int ids, the same type as the trackingViewportId
        /// given to AddSourceVmdaTracking.
        /// </summary>
        IEnumerable<int> RemoveOldVmdaSourceBindings(IEnumerable<IVmdaSource> newVmdaSources);

        bool HasTrackingViewPort(int trackingViewPort);
        IEnumerable<int> TrackingViewPorts();

        void UpdateTrackingData(SAppDataRenderingResults appData);
        void UpdateTrackingData(SAppDataRenderingResults appData, DateTime videoFrameUtc);

        void FlushTrackingDataToVideoTime(DateTime videoFrameUtc);

        void UpdateTrackingData(DetectorEventArgs detectorArgs);

        void CleanOrphanObjects();
        void RefreshObjects();
        void ClearResults();
    }
}
