/*
 * Filters IP device state-change events for one subject down to a single device state. Accept
 * applies the base type-and-subject test and then compares the event's State. Equals, GetHashCode
 * and the search parameters all carry the state, so one device can have a distinct filter per
 * state. The display name is the localized text for that state with the quoted device name filled
 * in.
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
    public sealed class IpDeviceStateChangedSystemEventFilter : PredefinedEventFilter
    {
        private readonly IpDeviceStateChangedEvent.Types.State _state;

        public IpDeviceStateChangedSystemEventFilter(ComponentRef subject, IpDeviceStateChangedEvent.Types.State state)
            : base(EEventType.IpDeviceStateChanged, subject)
        {
            _state = state;
        }

        public override bool Accept(ISystemEvent systemEvent)
        {
            if (!base.Accept(systemEvent)) return false;

            // An event with the right type but another class fails the cast and is rejected.
            var e = systemEvent as IpDeviceStateChangedSystemEvent;
            return e != null && e.State == _state;
        }

        /// <summary>
        /// Base equality covers type and subjects; this adds the state.
        /// </summary>
        public override bool Equals(IEventFilter other) => base.Equals(other) && equals(other as IpDeviceStateChangedSystemEventFilter);

        private bool equals(IpDeviceStateChangedSystemEventFilter other) => other != null && _state == other._state;

        /// <summary>
        /// Uses the same fields as Equals, so filters that are equal there hash alike.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _state);

        protected override string GetLocalizedName()
        {
            string name = null;
            // Each state maps to one localization key. GetLocalizationString adds the
            // "SystemMessage_" prefix, and a missing entry logs an error and yields empty text.
            switch (_state)
            {
                case IpDeviceStateChangedEvent.Types.State.Connected:
                    name = GetLocalizationString("IpDeviceConnected");
                    break;
                case IpDeviceStateChangedEvent.Types.State.Disconnected:
                    name = GetLocalizationString("IpDeviceDisconnected");
                    break;
                case IpDeviceStateChangedEvent.Types.State.AcceptSettingsFailure:
                    name = GetLocalizationString("IpDeviceAcceptSettingsFailure");
                    break;
                case IpDeviceStateChangedEvent.Types.State.AuthorizationFailed:
                    name = GetLocalizationString("IpDeviceAuthorizationFailed");
                    break;
                case IpDeviceStateChangedEvent.Types.State.InternalFailure:
                    name = GetLocalizationString("IpDeviceInternalFailure");
                    break;
                case IpDeviceStateChangedEvent.Types.State.NetworkFailure:
                    name = GetLocalizationString("IpDeviceNetworkFailure");
                    break;
                case IpDeviceStateChangedEvent.Types.State.Rebooted:
                    name = GetLocalizationString("IpDeviceRebooted");
                    break;
                case IpDeviceStateChangedEvent.Types.State.SignalLost:
                    name = GetLocalizationString("IpDeviceSignalLost");
                    break;
                case IpDeviceStateChangedEvent.Types.State.SignalRestored:
                    name = GetLocalizationString("IpDeviceSignalRestored");
                    break;
                case IpDeviceStateChangedEvent.Types.State.SerialNumberValidationFailed:
                    name = GetLocalizationString("IpDeviceSerialNumberValidationFailed");
                    break;
                // Unknown is shown with the generic connection-error text, not a key of its own.
                case IpDeviceStateChangedEvent.Types.State.Unknown:
                    name = GetLocalizationString("IpConnectionError");
                    break;
            }
            // A state with no case leaves name null and the result is null. Otherwise only the
            // ObjectFriendlyName token is filled here, and Name later strips any other
            // placeholders.
            return FormatLocalizationString(name, new Dictionary<string, string>
            {
                {"ObjectFriendlyName", Quotes(Subject.FriendlyName)}
            });
        }

        /// <summary>
        /// The state goes out under "state" as its protobuf original name, the name declared in the
        /// .proto file rather than the C# member name.
        /// </summary>
        protected override List<KeyValuePair<string, string>> GetFilterParameters() => new List<KeyValuePair<string, string>>
        {
            CreateETypeFilterParameter(PARAMETER_NAME_STATE, _state)
        };
    }
}
