/*
 * A base event filter that decides which system events reach subscribers and how a filter turns
 * into a query. Incoming events enter through OnNextNewEvent, pass the Accept check and are then
 * pushed to the NewEvent stream. CreateEventFilterQuery packs the event type, subjects and lazily
 * built filter parameters into an EventFilterQuery. Derived filters override the virtual members
 * to narrow acceptance and matching, and two filters are equal when their names are.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;
using EEventType = Norvivio.Bl.Events.EEventType;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public partial class BaseEventFilter : IEventFilter, IEquatable<IEventFilter>
    {
        private readonly Subject<ISystemEvent> _newEventObservable = new Subject<ISystemEvent>();
        private List<KeyValuePair<string, string>> _filterParameters;

        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        public EEventType EventType { get; protected set; }
        public string[] Subjects { get; protected set; }
        public virtual IEnumerable<SearchFilter> SearchFilters => new[]
        {
            new SearchFilter {Type = EEventType.Unknown}
        };
        public virtual string Name => FillEventName();
        public IObservable<ISystemEvent> NewEvent => _newEventObservable;

        /// <summary>
        /// The result is cached on first access, but while GetFilterParameters returns null, as the
        /// base does, every access calls it again.
        /// </summary>
        protected List<KeyValuePair<string, string>> FilterParameters =>
            _filterParameters ?? (_filterParameters = GetFilterParameters());

        protected virtual List<KeyValuePair<string, string>> GetFilterParameters()
        {
            return null;
        }

        public BaseEventFilter()
        {
        }

        public override bool Equals(object obj)
        {
            var other = obj as IEventFilter;
            // Anything that is not an IEventFilter, or is null, is unequal. Otherwise the Name
            // comparison in the typed overload decides.
            return !ReferenceEquals(other, null) && Equals(other);
        }

        public virtual bool Equals(IEventFilter other)
        {
            return string.Equals(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Name);
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual EventFilterQuery CreateEventFilterQuery(string queryString)
        {
            // An Unknown event type becomes a null type argument rather than the text "Unknown".
            return new EventFilterQuery(queryString, (EventType == EEventType.Unknown ? (string) null : EventType.ToString()), (IEnumerable<string>) Subjects, (IEnumerable<KeyValuePair<string, string>>) FilterParameters, 1);
        }

        public void OnNextNewEvent(ISystemEvent systemEvent)
        {
            // With no subscribers, Accept is not even evaluated, so events are dropped silently.
            if (_newEventObservable.HasObservers && Accept(systemEvent))
                _newEventObservable.OnNext(systemEvent);
        }

        /// <summary>
        /// Проверяет, нужно ли отправлять подписчикам уведомление о новом событии
        /// </summary>
        public virtual bool Accept(ISystemEvent systemEvent)
        {
            // Events whose time was never set (DateTime.MinValue) are rejected.
            return systemEvent.EventTime != DateTime.MinValue;
        }

        public virtual bool MatchExact(EventFilterQuery query)
        {
            // The base filter matches only an absent or empty query.
            return query == null || query.IsEmpty;
        }

        public virtual bool Match(EventFilterQuery query)
        {
            return query == null || query.IsEmpty;
        }
    }
}
