/*
 * Filters state-control change events for one subject by both the new switch state and the media
 * that carries it out. After the base type-and-subject check, Accept needs a
 * StateControlStateChangedSystemEvent that matches both fields. Equals, the hash and the query
 * parameters include both fields. The media selects the family of localized text, and the switch
 * state picks its activated or deactivated form, with the quoted subject name filled in.
 */
using System.Collections.Generic;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class StateControlStateChangedSystemEventFilter : PredefinedEventFilter
    {
        /// <summary>
        /// Naming only compares this with On, so any other value reads as deactivated.
        /// </summary>
        private readonly StateControlStateChangeEvent.Types.SCSwitch _newState;
        private readonly StateControlStateChangeEvent.Types.EMediaImplementor _media;

        public StateControlStateChangedSystemEventFilter(ComponentRef subject, StateControlStateChangeEvent.Types.SCSwitch newState,
                                                         StateControlStateChangeEvent.Types.EMediaImplementor media)
            : base(EEventType.StateControlStateChanged, subject)
        {
            _newState = newState;
            _media = media;
        }

        public override bool Accept(ISystemEvent systemEvent)
        {
            if (!base.Accept(systemEvent)) return false;

            var e = systemEvent as StateControlStateChangedSystemEvent;
            // Both fields must match; a filter for Relay On rejects a Video On event.
            return e != null && e.NewState == _newState && e.Media == _media;
        }

        public override bool Equals(IEventFilter other) => base.Equals(other) && equals(other as StateControlStateChangedSystemEventFilter);

        private bool equals(StateControlStateChangedSystemEventFilter other) => other != null &&
            _newState == other._newState && _media == other._media;

        /// <summary>
        /// Both fields are hashed, matching what Equals compares.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _media, _newState);

        protected override string GetLocalizedName()
        {
            string name = null;
            // Example: Relay with On gives "RelayActivated", and Relay with any other switch value
            // gives "RelayDeactivated". A media outside the three cases leaves name null, and the
            // result is null.
            switch (_media)
            {
                case StateControlStateChangeEvent.Types.EMediaImplementor.Video:
                    name = GetLocalizationString(_newState == StateControlStateChangeEvent.Types.SCSwitch.On ?
                        "CameraRecordActivated" : "CameraRecordDeactivated");
                    break;
                case StateControlStateChangeEvent.Types.EMediaImplementor.Relay:
                    name = GetLocalizationString(_newState == StateControlStateChangeEvent.Types.SCSwitch.On ?
                        "RelayActivated" : "RelayDeactivated");
                    break;
                case StateControlStateChangeEvent.Types.EMediaImplementor.Speaker:
                    name = GetLocalizationString(_newState == StateControlStateChangeEvent.Types.SCSwitch.On ?
                        "VoiceNotificationActivated" : "VoiceNotificationDeactivated");
                    break;
            }
            return FormatLocalizationString(name, new Dictionary<string, string>
            {
                {"ObjectFriendlyName", Quotes(Subject.FriendlyName)}
            });
        }

        /// <summary>
        /// Two pairs, "newState" then "media", each holding the protobuf original name of its enum
        /// value; SearchFilters sends both values.
        /// </summary>
        protected override List<KeyValuePair<string, string>> GetFilterParameters() => new List<KeyValuePair<string, string>>
        {
            CreateETypeFilterParameter(PARAMETER_NAME_NEW_STATE, _newState),
            CreateETypeFilterParameter(PARAMETER_NAME_MEDIA, _media)
        };
    }
}
