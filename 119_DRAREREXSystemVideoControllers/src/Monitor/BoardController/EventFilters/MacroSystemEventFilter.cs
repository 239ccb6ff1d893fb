/*
 * Board event filter for macro events about one component that also requires the event's initiator
 * type to match the type given at construction. The initiator type is checked in Accept, joins the
 * base identity in Equals and GetHashCode, and is written out as the filter's only parameter.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using ComponentRef = Norvivio.Bl.Events.ComponentRef;
using EMacroInitiatorType = Norvivio.Bl.Events.MacroEvent.Types.EMacroInitiatorType;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class MacroSystemEventFilter : PredefinedEventFilter
    {
        #region Constructors

        public MacroSystemEventFilter(ComponentRef subject, EMacroInitiatorType initiatorType)
          : base(Norvivio.Bl.Events.EEventType.MacroEvent, subject)
        {
            _initiatorType = initiatorType;
        }

        #endregion

        #region Public methods

        public override bool Accept(ISystemEvent systemEvent)
        {
            if (base.Accept(systemEvent) == false)
                return false;

            // A non-macro event casts to null and is rejected; otherwise the two initiator types
            // must be equal.
            var eventObject = systemEvent as MacroSystemEvent;

            return (eventObject != null) && (eventObject.InitiatorType == _initiatorType);
        }

        public override bool Equals(Framework.UI.Contracts.GraphicControls.BoardEventFilter.IEventFilter other)
        {
            // Equality needs both base equality and a MacroSystemEventFilter with the same
            // initiator type.
            return base.Equals(other) && equals(other as MacroSystemEventFilter);
        }

        public override int GetHashCode()
        {
            // The initiator type is part of the hash, so filters that differ only in initiator
            // type usually land in different buckets.
            return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _initiatorType);
        }

        #endregion

        #region Virtuals

        protected override List<KeyValuePair<string, string>> GetFilterParameters()
        {
            return new List<KeyValuePair<string, string>>()
      {
        CreateETypeFilterParameter(PARAMETER_NAME_INITIATOR_TYPE, _initiatorType)
      };
        }

        #endregion

        #region Private methods

        private bool equals(MacroSystemEventFilter other)
        {
            // A null argument, which is what any other filter class becomes after the cast, gives
            // false.
            return (other != null) && (_initiatorType == other._initiatorType);
        }

        #endregion

        #region Constants

        private readonly EMacroInitiatorType _initiatorType;

        #endregion
    }
}
