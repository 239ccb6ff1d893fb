/*
 * Narrows the base type-and-subject filter for camera arm-state changes to a single target state.
 * Accept first runs the base check, then requires a CameraArmStateSystemEvent carrying that state.
 * Equals, GetHashCode and the query parameters all include the state, so filters for the same
 * camera but different states stay distinct. The display name is picked per state from localized
 * text.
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
    public sealed class CameraArmStateSystemEventFilter : PredefinedEventFilter
    {
        private readonly CameraArmStateEvent.Types.ECameraArmState _state;

        public CameraArmStateSystemEventFilter(ComponentRef subject, CameraArmStateEvent.Types.ECameraArmState state)
            : base(EEventType.CameraArmStateChanged, subject)
        {
            _state = state;
        }

        public override bool Accept(ISystemEvent systemEvent)
        {
            if (!base.Accept(systemEvent)) return false;

            var e = systemEvent as CameraArmStateSystemEvent;
            // An event with the right type but another class fails the cast and is rejected.
            return e != null && e.State == _state;
        }

        public override bool Equals(IEventFilter other) => base.Equals(other) && equals(other as CameraArmStateSystemEventFilter);

        private bool equals(CameraArmStateSystemEventFilter other) => other != null && _state == other._state;

        /// <summary>
        /// Adding _state keeps filters that differ only in state from sharing the base hash.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _state);

        protected override string GetLocalizedName()
        {
            string name = null;
            // A state outside the three cases leaves name null, and the ?. below then returns
            // null.
            switch (_state)
            {
                case CameraArmStateEvent.Types.ECameraArmState.Arm:
                    name = GetLocalizationString("ArmStateChangedEZS_Arm");
                    break;
                case CameraArmStateEvent.Types.ECameraArmState.Disarm:
                    name = GetLocalizationString("ArmStateChangedEZS_Disarm");
                    break;
                case CameraArmStateEvent.Types.ECameraArmState.ArmPrivate:
                    name = GetLocalizationString("ArmStateChangedEZS_ArmPrivate");
                    break;
            }
            return name?.Replace("{ObjectFriendlyName}", Quotes(Subject.FriendlyName));
        }

        /// <summary>
        /// The state is sent under the "state" key as its protobuf original name.
        /// </summary>
        protected override List<KeyValuePair<string, string>> GetFilterParameters() => new List<KeyValuePair<string, string>>
        {
            CreateETypeFilterParameter(PARAMETER_NAME_STATE, _state)
        };
    }
}
