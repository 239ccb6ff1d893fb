/*
 * Board event filter that passes integrity events only when their state matches the state chosen
 * at construction. Accept narrows the base event-type check with a state comparison. Equals and
 * GetHashCode add the state to the base identity, so filters for different states stay distinct.
 * The state also picks the localized name and is the single serialized filter parameter.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using ComponentRef = Norvivio.Bl.Events.ComponentRef;
using EState = Norvivio.Bl.Events.IntegrityEvent.Types.EState;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class IntegritySystemEventFilter : PredefinedEventFilter
    {
        #region Constructors

        public IntegritySystemEventFilter(EState state)
          : base(Norvivio.Bl.Events.EEventType.IntegrityEvent)
        {
            _state = state;
        }

        #endregion

        #region Public methods

        public override bool Accept(ISystemEvent systemEvent)
        {
            // The base filter's checks run first, and the state is compared only if they pass.
            if (base.Accept(systemEvent) == false)
                return false;

            // An event that is not an IntegritySystemEvent becomes null here and is rejected
            // below.
            var eventObject = systemEvent as IntegritySystemEvent;

            return (eventObject != null) && (eventObject.State == _state);
        }

        public override bool Equals(Framework.UI.Contracts.GraphicControls.BoardEventFilter.IEventFilter other)
        {
            // The other filter must be base-equal and also an IntegritySystemEventFilter with the
            // same state; any other subclass makes the cast null and the result false.
            return base.Equals(other) && equals(other as IntegritySystemEventFilter);
        }

        public override int GetHashCode()
        {
            // The hash mixes the state with the event type and subject access point, so filters
            // that differ only in state usually hash differently.
            return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _state);
        }

        #endregion

        #region Virtuals

        protected override string GetLocalizedName()
        {
            string filterKey = null;

            // Only Compromised and Trusted have a resource key; any other state leaves filterKey
            // null, so the method returns null.
            switch (_state)
            {
                case EState.Compromised:
                    filterKey = GetLocalizationString(@"SystemIntegritySI_COMPROMISED");
                    break;

                case EState.Trusted:
                    filterKey = GetLocalizationString(@"SystemIntegritySI_TRUSTED");
                    break;
            }

            return filterKey;
        }

        protected override List<KeyValuePair<string, string>> GetFilterParameters()
        {
            return new List<KeyValuePair<string, string>>()
      {
        CreateETypeFilterParameter(PARAMETER_NAME_STATE, _state)
      };
        }

        #endregion

        #region Private methods

        private bool equals(IntegritySystemEventFilter other)
        {
            return (other != null) && (_state == other._state);
        }

        #endregion

        #region Constants

        private readonly EState _state;

        #endregion
    }
}
