/*
 * Filters board system events down to volume-health events for one subject whose reported health
 * state matches a chosen value. Accept runs the base filter first and then compares the state.
 * Equals and GetHashCode both include that state, so filters that differ only in state stay
 * distinct.
 */
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using static Norvivio.Bl.Events.StorageVolumeHealth.Types;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters {
    public sealed class StorageVolumeHealthSystemEventFilter : PredefinedEventFilter {

        private readonly ESWHealthState _state;

        public StorageVolumeHealthSystemEventFilter( ComponentRef subject, ESWHealthState state ) : base( EEventType.VolumeHealth, subject ) {
            _state = state;
        }

        public override bool Accept( ISystemEvent systemEvent ) {
            if ( !base.Accept( systemEvent ) ) {
                return false;
            }

            // Events that pass the base check but are not StorageVolumeHealthSystemEvent instances
            // fail the null test and are rejected.
            var srwEvent = systemEvent as StorageVolumeHealthSystemEvent;
            return srwEvent != null && srwEvent.State == _state;
        }

        public override bool Equals( IEventFilter other ) {
            return base.Equals( other ) && equals( other as StorageVolumeHealthSystemEventFilter );
        }

        private bool equals( StorageVolumeHealthSystemEventFilter other ) {
            // Null here means other was not this filter type, so it never counts as equal.
            return other != null && _state == other._state;
        }

        public override int GetHashCode() {
            return HashCodeUtility.GetHashForObjects( EventType, Subject.AccessPoint, _state );
        }

    }
}
