/*
 * Board event filter for object-activated events about one component. It keeps either activation
 * or deactivation events, depending on the flag given at construction. The flag narrows Accept,
 * takes part in Equals and GetHashCode, and is written as the only filter parameter.
 */
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using ComponentRef = Norvivio.Bl.Events.ComponentRef;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class ObjectActivatedSystemEventFilter : PredefinedEventFilter
    {
        #region Constructors

        public ObjectActivatedSystemEventFilter(ComponentRef subject, bool isActivated)
          : base(Norvivio.Bl.Events.EEventType.ObjectActivatedEvent, subject)
        {
            _isActivated = isActivated;
        }

        #endregion

        #region Public methods

        public override bool Accept(DRAREREX.BusinessLayer.Contracts.SystemEvents.ISystemEvent systemEvent)
        {
            if (base.Accept(systemEvent) == false)
                return false;

            // Events of any other class become null and are rejected; matching events must carry
            // the same IsActivated value as the filter.
            var eventObject = systemEvent as ObjectActivatedSystemEvent;

            return (eventObject != null) && (eventObject.IsActivated == _isActivated);
        }

        public override bool Equals(Framework.UI.Contracts.GraphicControls.BoardEventFilter.IEventFilter other)
        {
            return base.Equals(other) && equals(other as ObjectActivatedSystemEventFilter);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _isActivated);
        }

        #endregion

        #region Virtuals

        protected override List<KeyValuePair<string, string>> GetFilterParameters()
        {
            // Unlike the sibling filters, the key here is a literal and the value is
            // bool.ToString(), which gives "True" or "False".
            return new List<KeyValuePair<string, string>>()
      {
        new KeyValuePair<string, string>("isActivated", _isActivated.ToString())
      };
        }

        #endregion

        #region Private methods

        private bool equals(ObjectActivatedSystemEventFilter other)
        {
            // A null or differently typed other filter makes this false.
            return (other != null) && (_isActivated == other._isActivated);
        }

        #endregion

        #region Constants

        private readonly bool _isActivated;

        #endregion
    }
}
