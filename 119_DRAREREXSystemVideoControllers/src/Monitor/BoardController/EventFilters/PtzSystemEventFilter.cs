/*
 * Filters PTZ movement events for one subject down to a single movement reason. After the base
 * type-and-subject check, Accept requires a PtzSystemEvent carrying that reason. The reason also
 * takes part in Equals, the hash and the "reason" query parameter. The display name is the
 * localized text for that reason with the quoted subject name filled in.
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
    public sealed class PtzSystemEventFilter : PredefinedEventFilter
    {
        private readonly PTZEvent.Types.Reason _reason;

        public PtzSystemEventFilter(ComponentRef subject, PTZEvent.Types.Reason reason) : base(EEventType.PTZMoved, subject)
        {
            _reason = reason;
        }

        public override bool Accept(ISystemEvent systemEvent)
        {
            if (!base.Accept(systemEvent)) return false;

            var e = systemEvent as PtzSystemEvent;
            // Another event class under the same type fails the cast and is rejected.
            return e != null && e.Reason == _reason;
        }

        public override bool Equals(IEventFilter other) => base.Equals(other) && equals(other as PtzSystemEventFilter);

        private bool equals(PtzSystemEventFilter other) => other != null && _reason == other._reason;

        /// <summary>
        /// Uses the same fields as Equals, so equal filters hash alike.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _reason);

        protected override string GetLocalizedName()
        {
            string name = null;
            // A reason with no case leaves name null, so the name comes back null.
            switch (_reason)
            {
                case PTZEvent.Types.Reason.PresetMoved:
                    name = GetLocalizationString("PtzPresetMoved");
                    break;
                case PTZEvent.Types.Reason.ManualMoved:
                    name = GetLocalizationString("PtzManualMoved");
                    break;
                case PTZEvent.Types.Reason.PresetError:
                    name = GetLocalizationString("MovementToPresetCanNotExecuted");
                    break;
            }
            return FormatLocalizationString(name, new Dictionary<string, string>
            {
                {"ObjectFriendlyName", Quotes(Subject.FriendlyName)}
            });
        }

        /// <summary>
        /// The reason is sent under "reason" as its protobuf original name.
        /// </summary>
        protected override List<KeyValuePair<string, string>> GetFilterParameters() => new List<KeyValuePair<string, string>>
        {
            CreateETypeFilterParameter(PARAMETER_NAME_REASON, _reason)
        };
    }
}
