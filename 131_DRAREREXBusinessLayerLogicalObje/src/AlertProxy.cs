/*
 * Wraps an alert record with a secured zone and exposes it as IAlert. The constructor reads
 * identity, initiator, reason mask and camera and archive names once, then picks the newest state.
 * Later Update calls replace State unless the new state is older than a server-timed current one.
 * Most status properties read State and so follow each accepted update. Alerts order by priority
 * and then raise time, and are equal by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public partial class AlertProxy : IAlert
    {
        private const int ROLLBACK_RANGE_DURATION = 60;

        private readonly Alert _originalAlert;
        private readonly Lazy<DetectorEventArgs> _detectorEvent;

        /// <summary>
        /// Zone is checked before the try block, so a null zone throws; any later read failure is
        /// only logged and leaves the remaining properties at their defaults.
        /// </summary>
        public AlertProxy(Alert originalAlert, ISecuredZoneProxy zone)
        {
            _originalAlert = originalAlert;
            Zone = zone.ArgumentNotNull(nameof(zone));
            try
            {
                Id = originalAlert.Guid.ToGuid();
                onStatesUpdate(originalAlert.States);
                // Access point initiators use the alert's Initiator text, macros use the macro's
                // friendly name, and any other type or a missing macro gives an empty string.
                Initiator = InitiatorType switch
                {
                    Alert.Types.EInitiatorType.AccessPoint => originalAlert.Initiator,
                    Alert.Types.EInitiatorType.Macro => originalAlert.Macro?.Macro?.FriendlyName ?? "",
                    _ => ""
                };
                ReasonMask = (AlertReasonMask)originalAlert.ReasonMask;
                CameraName = originalAlert.Camera.AccessPoint;
                ArchiveName = originalAlert.Archive?.AccessPoint;
                // Detector details are converted on the first read of DetectorEvent and then kept;
                // a missing detector yields null.
                _detectorEvent = new Lazy<DetectorEventArgs>(() => _originalAlert.Detector?.ToDetectorEventArgs());
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error in reading Alert property");
            }
        }

        private void onStatesUpdate(IList<AlertState> states)
        {
            // A single state is taken as is; otherwise the newest by TimeUtc wins, and an empty
            // list gives null, which onStateUpdate ignores.
            onStateUpdate(states.Count == 1
                ? states.First()
                : states
                    .OrderByDescending(state => state.TimeUtc)
                    .FirstOrDefault());
        }

        private void onStateUpdate(AlertState newState, bool forceUpdate = false)
        {
            if (newState is null)
                return;

            // A new state is accepted when there is no current state, when it equals the current
            // one or is not older, when the current one carries client time, or when the update is
            // forced. Example: current 10:00 server time and new 09:59 unforced means the new
            // state is dropped.
            if (((State?.Equals(newState) ?? true) || newState.TimeUtc >= State.TimeUtc || State.IsClientTime) || forceUpdate)
            {
                State = newState;
                // The stamp is written onto the accepted state object itself, not onto a copy.
                State.LastUpdated = DateTime.UtcNow;
            }
        }

        public Guid Id { get; }
        public string SourceAp => _originalAlert.Camera.AccessPoint;
        /// <summary>
        /// For access point initiators the value is the camera access point joined with the enum
        /// name, e.g. cam1_AccessPoint; otherwise it is the macro's Guid, which is null when no
        /// macro is attached.
        /// </summary>
        public string SourceInitiator => _originalAlert.InitiatorType != Alert.Types.EInitiatorType.AccessPoint ? _originalAlert.Macro?.Macro?.Guid : _originalAlert.Camera.AccessPoint + "_" + Alert.Types.EInitiatorType.AccessPoint;
        public EAlertPriority Priority => State.Priority;
        public AlertState State { get; private set; }

        public bool OnReview => State.OnReview;
        public AlertReviewMode ReviewMode => State.ReviewMode;
        public bool Pending => State.Pending;
        public bool Closed => State.Closed;
        public string Initiator { get; }
        public Alert.Types.EInitiatorType InitiatorType => _originalAlert.InitiatorType;
        public DateTime RaisedAt => _originalAlert.LocalTime;
        public DateTime ClassifiedAt => State.LocalTime;
        public string Reviewer => State.Reviewer;
        public DetectorEventArgs DetectorEvent => _detectorEvent.Value;
        public string UserComment => State.Bookmark?.Message ?? string.Empty;
        public MandatoryComment RequiredComment => _originalAlert.RequiredComment;
        public AlertReasonMask ReasonMask { get; }

        /// <summary>
        /// With no archive name on the alert, the camera's default or first archive is used.
        /// Otherwise a source matches by name, or as a storyboard storage whose archive has that
        /// name and holds a source for the detector's storyboard. The result can be empty.
        /// </summary>
        public static IArchiveDataSource[] GetWritingArchives(ICameraAdapter camera, IAlert alert)
        {
            var archiveName = alert.ArchiveName;
            if (archiveName.IsNullOrEmpty())
                return new[] { camera.DefaultOrFirstArchive };

            var detectorName = alert.DetectorEvent?.Detector;
            string storyboard = null;
            if(detectorName != null)
            {
                var detector = camera.Camera.Detectors.FirstOrDefault(d => d.Name == detectorName);
                storyboard = detector?.Storyboard;
            }

            return camera
                .GetAvailableArchiveDataSources(false)
                .Where(archiveSource => (archiveSource.Name == archiveName) ||
                                        ((storyboard != null) && (archiveSource is IStoryBoardStorage storyBoardStorage && storyBoardStorage.Archive.Name == archiveName) && storyBoardStorage.HasSourceFor(storyboard)))
                .ToArray();
        }

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AlertProxy>();

        public void Update(AlertState state, bool forceUpdate = false) => onStateUpdate(state, forceUpdate);

        /// <summary>
        /// Gives the reviewer only while the alert is on review and null otherwise; an empty
        /// reviewer is logged and still returned.
        /// </summary>
        public string GetUserName()
        {
            string username = null;
            if (OnReview)
            {
                username = Reviewer;
                if (string.IsNullOrEmpty(username))
                    Log.Debug("Alert reviewer is null or empty");
            }
            return username;
        }

        /// <summary>
        /// Uses the earlier of detector time and raise time, and falls back to raise time when
        /// there is no detector event.
        /// </summary>
        public DateTime GetAlertPosition() =>
            DetectorEvent == null
                ? RaisedAt
                : MathHelper.Min(DetectorEvent.GetDetectorTime(), RaisedAt);

        public DateTime GetDetectorTime() => DetectorEvent == null ? RaisedAt : DetectorEvent.GetDetectorTime();


        /// <summary>
        /// The 60-second window comes from ROLLBACK_RANGE_DURATION.
        /// </summary>
        public TimeRange GetAlertRange() => TimeRange.OneThirdToEnd(TimeSpan.FromSeconds(ROLLBACK_RANGE_DURATION), GetAlertPosition());

        #region Proxies

        public string ArchiveName { get; }
        public string Domain => Zone.Domain;
        public string CameraName { get; }

        public ISecuredZoneProxy Zone { get; }

        #endregion

        #region Equality & Compare members

        /// <summary>
        /// Orders by priority and then by raise time for equal priorities; any alert sorts after
        /// null.
        /// </summary>
        public int CompareTo(IAlert other)
        {
            if (other is null)
                return 1;

            var result = Priority.CompareTo(other.Priority);
            return result == 0 ? RaisedAt.CompareTo(other.RaisedAt) : result;
        }

        public bool Equals(IAlert other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // This overload requires the exact same runtime type, while Equals(IAlert) accepts any
            // implementation with the same Id.
            if (obj.GetType() != GetType())
                return false;

            return Equals((IAlert)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return $"Id - {Id}, State - {State}, Initiator - '{Initiator}', Reviewer - '{Reviewer}', InitiatorType - {InitiatorType}, RaisedAt - {RaisedAt}, Priority - {Priority}, ClassifiedAt - {ClassifiedAt}.";
        }

        #endregion
    }
}
