/*
 * Board event filter for external notification events about one component that passes only events
 * whose notification type matches the type given at construction. The type is compared in Accept,
 * included in Equals and GetHashCode, and serialized as the filter's single parameter under the
 * type parameter name.
 */
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using ComponentRef = Norvivio.Bl.Events.ComponentRef;
using ENEType = Norvivio.Bl.Events.NotificationExternal.Types.ENEType;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class NotificationExternalSystemEventFilter : PredefinedEventFilter
    {
        #region Constructors

        public NotificationExternalSystemEventFilter(ComponentRef subject, ENEType type)
          : base(Norvivio.Bl.Events.EEventType.NotificationExternalEvent, subject)
        {
            _type = type;
        }

        #endregion

        #region Public methods

        public override bool Accept(DRAREREX.BusinessLayer.Contracts.SystemEvents.ISystemEvent systemEvent)
        {
            // The base checks run first, and the type comparison applies only to events they
            // accept.
            if (base.Accept(systemEvent) == false)
                return false;

            // Events of another class fail this cast and are rejected by the null check below.
            var eventObject = systemEvent as NotificationExternalSystemEvent;

            return (eventObject != null) && (eventObject.Type == _type);
        }

        public override bool Equals(Framework.UI.Contracts.GraphicControls.BoardEventFilter.IEventFilter other)
        {
            // A filter of any other class, or one with a different type, is unequal even when the
            // base parts match.
            return base.Equals(other) && equals(other as NotificationExternalSystemEventFilter);
        }

        public override int GetHashCode()
        {
            // The hash includes the notification type, in line with the extra comparison in
            // Equals.
            return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _type);
        }

        #endregion

        #region Virtuals

        protected override List<KeyValuePair<string, string>> GetFilterParameters()
        {
            return new List<KeyValuePair<string, string>>()
      {
        CreateETypeFilterParameter(PARAMETER_NAME_TYPE, _type)
      };
        }

        #endregion

        #region Private methods

        private bool equals(NotificationExternalSystemEventFilter other)
        {
            return (other != null) && (_type == other._type);
        }

        #endregion

        #region Constants

        private readonly ENEType _type;

        #endregion
    }
}
