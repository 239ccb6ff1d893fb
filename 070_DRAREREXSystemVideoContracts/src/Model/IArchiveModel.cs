/*
 * Declares the disposable archive playback model. It holds tracks, each tied to a camera and its
 * archives, and addresses them either by track Guid or by viewport id. One position, play speed,
 * range and selection are shared across all tracks. Initialize takes the updater part builders and
 * a video model proxy. Each track is filled by updater parts that request data for time ranges,
 * and the extracted track data feeds the timeline. Position, speed, loading and track changes are
 * reported through events.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IArchiveModel
      : ICommonArchiveModel,
        IDisposable
    {
        /// <summary>
        /// ArchiveBorders, ArchiveRange and the selection from GetArchiveSelection are separate
        /// values. Each has its own method: UpdateArchiveBorders, ChangeArchiveRange and
        /// ChangeArchiveSelection.
        /// </summary>
        TimeRange ArchiveBorders { get; }

        int TrackCount { get; }

        PlaySpeed CurrentPlaySpeed { get; }

        Guid SelectedTrackId { get; }

        /// <summary>
        /// SelectedViewportId is set directly. The selected track, in contrast, changes through
        /// SelectTrack and is reported by SelectedTrackChanged.
        /// </summary>
        int SelectedViewportId { get; set; }

        void SelectTrack(Guid trackId);

        IEnumerable<int> ViewportIdCollection { get; }

        DateTime ArchivePosition { get; }
        TimeRange ArchiveRange { get; }
        bool IsTracksUpdating { get; }
        /// <summary>
        /// Carries an ArchivePositionUpdate payload rather than a bare time.
        /// </summary>
        event DataEventHandler<ArchivePositionUpdate> ArchivePositionUpdated;
        event EventHandler DataLoadStarted;
        event EventHandler DataLoadFinished;
        event DataEventHandler<PlaySpeed> ArchivePlaySpeedChanged;
        /// <summary>
        /// Uses EventHandler with an event args type, unlike the DataEventHandler events around it.
        /// </summary>
        event EventHandler<ArchiveRecordStatusChangedEventArgs> ArchiveRecordUpdateStatusRequested;
        event DataEventHandler<ProgressInfo> UpdaterProgressChanged;
        event DataEventHandler<Guid> SelectedTrackChanged;
        event EventHandler ArchiveChanged;
        /// <summary>
        /// Takes an array of builders. Each builder can build an updater part for a track whose
        /// params it reports as supported.
        /// </summary>
        void Initialize(ITrackDataUpdaterPartBuilder[] trackUpdaterPartBuilders, IVideoMonitorModelProxy videoModel);
        void Stop();
        ITrack GetTrack(ICameraAdapter camera);
        /// <summary>
        /// A viewport track is built from archives under a viewport id, and a camera track from a
        /// camera adapter. Both take track parameters.
        /// </summary>
        void AddViewportTrack(int viewportId, IEnumerable<IArchiveDataSource> archive, ITrackParams trackParams);
        /// <summary>
        /// Needs the old and new viewport ids as well as the track id.
        /// </summary>
        void ReassignTrackToViewport(Guid trackId, int oldViewportId, int newViewportId);
        void AddCameraTrack(ICameraAdapter camera, ITrackParams trackParams);
        void SetCameraTracks(IEnumerable<ICameraAdapter> camera, ITrackParams trackParams);
        void SetUnselectedTrackVisibility(bool isVisible);
        /// <summary>
        /// A limit value also appears in SetArchiveParameters and in
        /// ITrackDataUpdaterPart.SendTrackDataRequests.
        /// </summary>
        void SetToDefaultState(TimeRange range, int limit);
        void ChangeArchive(int viewportId, IEnumerable<IArchiveDataSource> archives);
        bool ContainsTrack(int viewportId);
        bool ContainsTrack(Guid trackId);
        void RemoveTrack(int viewportId, bool stopPlaying);
        void ClearCameraTracks();
        /// <summary>
        /// This overload defaults isBegin to true and byDrag to false. The next overload also takes
        /// explicit archive borders and has no defaults.
        /// </summary>
        void ChangeArchivePosition(DateTime cursorPosition, bool isBegin = true, bool byDrag = false);
        void ChangeArchivePosition(DateTime cursorPosition, TimeRange archiveBorders, bool isBegin, bool byDrag);
        void ChangeArchivePlaySpeed(PlaySpeed archivePlaySpeed);
        void ChangeArchiveRange(TimeRange range);
        void ChangeArchiveSelection(TimeRange selection);
        TimeRange GetArchiveSelection();
        void SetArchiveParameters(int limit);
        void MoveToNextFrame();
        void MoveToPreviousFrame();
        void MoveToBegin();
        void MoveToEnd();
        /// <summary>
        /// The Try methods report through their result whether they moved to a next or previous
        /// fragment.
        /// </summary>
        bool TryMoveToNextFragment();
        bool TryMoveToPreviousFragment();
        void SetEventFilter(BusinessLayer.Contracts.EventFilter eventFilter);
        void SetSearchFilter(ITrackDataFilter searchFilter);
        void UpdateContent(IEnumerable<int> viewportIdCollection);

        /// <summary>
        /// The updater part methods are generic over ITrackDataUpdaterPart and keyed by track id.
        /// InjectUpdater adds an existing part for a given range, and RemoveUpdater drops a part by
        /// its type.
        /// </summary>
        T CreateUpdater<T>(Guid trackId) where T : ITrackDataUpdaterPart;
        T GetUpdaterPartByType<T>(Guid trackId) where T : ITrackDataUpdaterPart;
        void InjectUpdater(Guid trackId, ITrackDataUpdaterPart updaterPart, TimeRange range);
        void RemoveUpdater<T>(Guid trackId) where T : ITrackDataUpdaterPart;
        void ResetExtendedCacheData(Guid trackId);
        void RemoveFromExtendedCacheData(Guid trackId, IEnumerable<Guid> listToRemove);
        void ResetCommand(Guid trackId);
        /// <summary>
        /// Three overloads: by viewport, by track, and by track with the found record range
        /// returned through an out parameter.
        /// </summary>
        bool HasRecord(int viewportId, TimeRange range);
        bool HasRecord(Guid trackId, TimeRange range);
        bool HasRecord(Guid trackId, TimeRange range, out TimeRange recordRange);
        ICameraAdapter GetCameraAdapter(int viewportId);
        ICameraAdapter GetCameraAdapter(Guid trackId);
        IEnumerable<IArchiveDataSource> GetArchives(int viewportId);
        IEnumerable<IArchiveDataSource> GetArchives(Guid trackId);
        /// <summary>
        /// The parameterless overload returns archives keyed by camera adapter.
        /// </summary>
        IDictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>> GetArchives();
        IPositionSearchStrategy CreatePositionSearchStrategy(ITrackDataFilter filter);

        ITimelineTrackData ExtractTrackData(Guid trackId, TimeRange range);
        /// <summary>
        /// The predicate lets the caller choose which alert events come back.
        /// </summary>
        IEnumerable<ITimelineTrackAlertEventData> ExtractExtendedTrackData(Guid trackId, TimeRange range, Func<ITimelineTrackAlertEventData, bool> predicate);
        IEnumerable<ITimelineTrackDetectorTriggeringData> ExtractDetectorsTrackData(Guid trackId, TimeRange range);
        /// <summary>
        /// This overload also applies an ITrackDataFilter to the detector data.
        /// </summary>
        IEnumerable<ITimelineTrackDetectorTriggeringData> ExtractDetectorsTrackData(Guid trackId, TimeRange range, ITrackDataFilter trackDataFilter);
        IVideoData GetVideoData(int viewportId);
        /// <summary>
        /// anyway defaults to false.
        /// </summary>
        void SendTrackDataUpdateRequest(Guid trackId, TimeRange range, bool anyway = false);
        void CancelAllRequests();
        void UpdateArchiveBorders();
        void UpdateTrack(int viewportId, TimeRange range);
        TimeRange GetArchiveBorder(int viewportId);
        void ClearDataInRange(TimeRange range);
    }
}
