/*
 * Filters detector-triggered events for one subject down to one detector, one detector event type
 * and one alert state. The constructor adds the detector's access point to Subjects, so base
 * equality and search filters cover both the subject and the detector. Accept runs the base
 * type-and-subject check and then the overridable AcceptDetector, which compares state, detector
 * and type key. The type key and state together pick a localized name, and the subject name and a
 * detector label are filled into it. The state and a detector identifier form the query
 * parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class DetectorSystemEventFilter : PredefinedEventFilter
    {
        protected readonly DetectorEvent.Types.AlertState State;
        private readonly ComponentRef _detector;
        /// <summary>
        /// Optional prefix for the display label; it is used only when DetectorEventType.Value is
        /// non-empty, and Equals ignores it.
        /// </summary>
        private readonly string _additionalId;
        /// <summary>
        /// Key is matched against each event's DetectorEventType and selects the localized name;
        /// Value is only a display label.
        /// </summary>
        protected readonly KeyValuePair<string, string> DetectorEventType;

        public DetectorSystemEventFilter(ComponentRef subject, DetectorEvent.Types.AlertState state, ComponentRef detector, 
                                         KeyValuePair<string, string> detectorEventType, string addDetectorID = null)
            : base(EEventType.DetectorTriggered, subject)
        {
            State = state;
            _detector = detector;
            DetectorEventType = detectorEventType;
            _additionalId = addDetectorID;
            // Example: subject A and detector D give Subjects [A, D]; if D has the same access
            // point as A, Distinct leaves [A].
            Subjects = Subjects.Concat(_detector.AccessPoint).Distinct().ToArray();
        }

        public override bool Accept(ISystemEvent systemEvent)
        {
            if (!base.Accept(systemEvent)) return false;
            
            var e = systemEvent as DetectorSystemEvent;
            return e != null && AcceptDetector(e);
        }

        protected virtual bool AcceptDetector(DetectorSystemEvent detectorSystemEvent)
        {
            // A filter for SignalOn also accepts UserDetectorEvent events; a filter for any other
            // state needs an exact match.
            var stateOk = 
                detectorSystemEvent.State == State ||
                State == DetectorEvent.Types.AlertState.SignalOn && detectorSystemEvent.State == DetectorEvent.Types.AlertState.UserDetectorEvent;

            // The detector is compared by access point, and the event type by the pair's Key
            // alone.
            return stateOk && detectorSystemEvent.Detector == _detector.AccessPoint && 
                detectorSystemEvent.DetectorEventType == DetectorEventType.Key;
        }

        public override bool Equals(IEventFilter other) => base.Equals(other) && equals(other as DetectorSystemEventFilter);

        /// <summary>
        /// Filters that differ only in _additionalId or DetectorEventType.Value count as equal.
        /// </summary>
        private bool equals(DetectorSystemEventFilter other) =>
            other != null && State == other.State
                          && _detector.AccessPoint == other._detector.AccessPoint
                          && DetectorEventType.Key == other.DetectorEventType.Key;

        /// <summary>
        /// State is left out of the hash; filters that are equal by Equals still share every hashed
        /// field, so they hash alike.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, 
            _detector.AccessPoint, DetectorEventType.Key);

        protected override string GetLocalizedName()
        {
            string name = null;
            // People-count and listed-detection keys ignore the state, plate and face keys depend
            // on it, and any other key uses the generic detector texts per state. A state with no
            // case leaves name null, which FormatLocalizationString passes through as null.
            switch (DetectorEventType.Key)
            {
                case "PeopleIn":
                    name = GetLocalizationString("PeopleInCounted");
                    break;
                case "PeopleOut":
                    name = GetLocalizationString("PeopleOutCounted");
                    break;
                case "plateRecognized":
                    switch (State)
                    {
                        case DetectorEvent.Types.AlertState.SignalOn:
                            name = GetLocalizationString("LprDetectorWorked");
                            break;
                        case DetectorEvent.Types.AlertState.UserDetectorEvent:
                            name = GetLocalizationString("LprDetectorSpecified");
                            break;
                    }
                    break;
                case "faceAppeared":
                    switch (State)
                    {
                        case DetectorEvent.Types.AlertState.SignalOn:
                            name = GetLocalizationString("FaceDetectorWorked");
                            break;
                        case DetectorEvent.Types.AlertState.UserDetectorEvent:
                            name = GetLocalizationString("FaceDetectorSpecified");
                            break;
                    }
                    break;
                case "listed_lpr_detected":
                    name = GetLocalizationString("LprDetectorRecognized");
                    break;
                case "listed_face_detected":
                    name = GetLocalizationString("FaceDetectorWorked");
                    break;
                default:
                    switch (State)
                    {
                        case DetectorEvent.Types.AlertState.SignalOn:
                            name = GetLocalizationString("DetectorWorked");
                            break;
                        case DetectorEvent.Types.AlertState.SignalOff:
                            name = GetLocalizationString("DetectorActivated");
                            break;
                        case DetectorEvent.Types.AlertState.IgnoredSignalOn:
                            name = GetLocalizationString("DetectorDeactivated");
                            break;
                        case DetectorEvent.Types.AlertState.UserDetectorEvent:
                            name = GetLocalizationString("DetectorSpecified");
                            break;
                    }
                    break;
            }

            var detectorID = getDetectorIdFriendlyName();
            // Tokens that are absent from the template are skipped, and a null detector label
            // becomes a pair of empty quotes.
            return FormatLocalizationString(name, new Dictionary<string, string>
            {
                {"ObjectFriendlyName", Quotes(Subject.FriendlyName)},
                {"DetectorId", Quotes(detectorID ?? "")}
            });
        }

        /// <summary>
        /// Example: Value "Zone" with _additionalId "2" gives "2. Zone"; an empty Value falls back
        /// to the detector's friendly name and ignores _additionalId.
        /// </summary>
        private string getDetectorIdFriendlyName()
        {
            var detID = DetectorEventType.Value;
            if (!detID.IsNullOrEmpty())
            {
                return !_additionalId.IsNullOrEmpty() ? _additionalId + ". " + detID : detID;
            }
            return _detector.FriendlyName;
        }
        /// <summary>
        /// Falls back to the detector's access point when the type key is empty, so the query still
        /// carries a detector identifier.
        /// </summary>
        private string getDetectorIdValue()
        {
            var detID = DetectorEventType.Key;
            if (detID.IsNullOrEmpty())
                detID = _detector.AccessPoint;
            return detID;
        }

        protected override List<KeyValuePair<string, string>> GetFilterParameters() => new List<KeyValuePair<string, string>>
        {
            CreateETypeFilterParameter(PARAMETER_NAME_STATE, State),
            new KeyValuePair<string, string>("detectorId", getDetectorIdValue())
        };
    }
}
