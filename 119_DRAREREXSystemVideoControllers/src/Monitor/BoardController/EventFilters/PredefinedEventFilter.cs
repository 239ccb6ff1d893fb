/*
 * Base for the predefined board event filters: it holds an event type and one subject, matches
 * incoming system events on both, and compares itself with URI queries. Subclasses add their own
 * fields by overriding Accept, Equals, GetHashCode, GetLocalizedName and GetFilterParameters. Name
 * is built lazily from GetLocalizedName with leftover {token} placeholders removed, and keyword
 * queries search it. SearchFilters turns the type, subjects and non-empty parameter values into a
 * single SearchFilter. Helpers load prefixed localization strings, fill placeholders, quote values
 * and turn protobuf enum values into their original names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using SystemEvent = DRAREREX.BusinessLayer.Contracts.SystemEvents.ISystemEvent;
using URIQuery = DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.EventFilterQuery;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class PredefinedEventFilter : BaseEventFilter
    {
        protected const string PARAMETER_NAME_STATE = "state";
        protected const string PARAMETER_NAME_PHASE = "phase";
        protected const string PARAMETER_NAME_INITIATOR_TYPE = "initiatorType";
        protected const string PARAMETER_NAME_REASON = "reason";
        protected const string PARAMETER_NAME_NEW_STATE = "newState";
        protected const string PARAMETER_NAME_MEDIA = "media";
        protected const string PARAMETER_NAME_REVIEWER_TYPE = "reviewerType";
        protected const string PARAMETER_NAME_SEVERITY = "severity";
        protected const string PARAMETER_NAME_TYPE = "type";

        /// <summary>
        /// Cache for Name. An empty result is not kept, so GetLocalizedName runs again on the next
        /// read.
        /// </summary>
        private string _name;

        protected ComponentRef Subject { get; }

        /// <summary>
        /// An Undefined type makes Accept pass events of any type for this subject.
        /// </summary>
        public PredefinedEventFilter(ComponentRef subject)
            : this(EEventType.Undefined, subject)
        {
        }

        /// <summary>
        /// A filter of one event type from any subject.
        /// </summary>
        protected PredefinedEventFilter(EEventType eventType)
            : this(eventType, new ComponentRef())
        {
        }

        protected PredefinedEventFilter(EEventType eventType, ComponentRef subject)
        {
            EventType = eventType;
            Subject = subject;

            // With a null access point, Subjects keeps whatever the base class set.
            if (subject.AccessPoint != null)
                Subjects = new[] {subject.AccessPoint};
        }

        public override string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = GetLocalizedName();
                    // Strips placeholders left unfilled; for example, a template "{A} on {B}" with
                    // only A filled as X becomes "X on ".
                    _name = removeEmptyParams(_name);
                }

                return _name;
            }
        }

        public override IEnumerable<SearchFilter> SearchFilters
        {
            get
            {
                var filter = new SearchFilter { Type = EventType };

                if (!Subjects.IsNullOrEmpty())
                {
                    filter.Subjects.AddRange(Subjects);
                }

                // Only the values go into the search filter and the keys are dropped. Pairs with
                // empty values, such as those CreateETypeFilterParameterNotRequired makes for
                // null, are skipped.
                var parameters = FilterParameters?
                    .Where(p => !string.IsNullOrEmpty(p.Value))
                    .Select(p => p.Value)
                    .ToArray();

                if (!parameters.IsNullOrEmpty())
                {
                    filter.Values.AddRange(parameters);
                }

                return new[] {filter};
            }
        }

        private string removeEmptyParams(string name)
        {
            var modifiedName = name;
            // Each pass removes every copy of the first "{...}" token. A '{' with no closing '}'
            // after it is left in place and ends the loop.
            while (modifiedName.Contains('{'))
            {
                //Полагаем, что в строке только один параметр, который не задан. Но потенциально их может быть несколько!
                var paramToRemove = modifiedName.Split('{')[1].Split('}').First();
                // Example: "Camera {X} moved {X}" gives paramToRemove "X", and both copies are
                // removed, leaving "Camera  moved ".
                var paramToken = "{" + paramToRemove + "}";
                if (!modifiedName.Contains(paramToken))
                    break;
                modifiedName = modifiedName.Replace(paramToken, string.Empty);
            }

            return modifiedName;
        }

        protected virtual string GetLocalizedName()
        {
            // The default name is the subject's friendly name, or empty for a filter without a
            // subject.
            return Subject.AccessPoint == null ? string.Empty : Subject.FriendlyName;
        }

        protected string GetLocalizationString(string localizationKey)
        {
            // Example: "PtzManualMoved" is looked up as "SystemMessage_PtzManualMoved".
            var key = "SystemMessage_" + localizationKey;
            var localized = StringResourcesExtensions.GetString(key);
            // A missing or empty string is logged and returned as empty, so this method never
            // returns null.
            if (string.IsNullOrEmpty(localized))
            {
                Log.Error($"String with key {key} not found.");
                return string.Empty;
            }
            return localized;
        }

        protected string FormatLocalizationString(string pattern, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            // A null template stays null. Tokens absent from the template are skipped, and each
            // value is inserted as given.
            if (pattern == null) return null;

            foreach (var p in parameters)
            {
                var paramToken = "{" + p.Key + "}";
                var paramValue = p.Value;

                if (pattern.Contains(paramToken)) 
                    pattern = pattern.Replace(paramToken, paramValue);
            }

            return pattern;
        }

        protected string Quotes(string value) => "\"" + value + "\"";

        public override bool Equals(IEventFilter other)
        {
            // Subjects are compared ignoring order, so [A, D] equals [D, A].
            return
                other != null &&
                EventType == other.EventType &&
                Subjects.CollectionEqualsWithoutOrder(other.Subjects);
        }

        /// <summary>
        /// Only the type and the subject's access point are hashed; subclasses extend this with
        /// their own fields.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint);

        /// <summary>
        /// Метод нужен для сравнения аргумента запроса и данного фильтра.
        /// </summary>
        /// <param name="query">URI-запрос</param>
        /// <returns>Влияние фильтра на данный URI-запрос</returns>
        public override bool MatchExact(URIQuery query)
        {
            // Empty or keyword-only queries are never an exact match; Match handles them instead.
            if (query == null || query.IsEmpty || query.IsKeywordsOnlyQuery) 
                return false;

            // Undefined maps to null, so it pairs with a query that names no event type.
            var filterEventType = EventType == EEventType.Undefined ? null : EventType.ToString();

            // Unlike matchSpecificQuery, empty subjects or values in the query are not wildcards
            // here; they must equal this filter's own.
            if ((string.IsNullOrEmpty(query.EventType) && filterEventType == null || query.EventType == filterEventType)
                && query.Subjects.CollectionEqualsWithoutOrder(Subjects)
                && query.Values.CollectionEqualsWithoutOrder(FilterParameters))
                return true;

            return false;
        }

        public override bool Accept(SystemEvent systemEvent)
        {
            if (!base.Accept(systemEvent)) return false;

            // Example: a filter with Undefined type and an empty access point passes every event
            // the base check lets through; otherwise the event's Subjects must contain this
            // subject.
            return
                (EventType == EEventType.Undefined || systemEvent.EventType == EventType) &&
                (string.IsNullOrEmpty(Subject.AccessPoint) || systemEvent.Subjects != null && systemEvent.Subjects.Contains(Subject.AccessPoint));
        }

        public override bool Match(URIQuery query)
        {
            if (query == null || query.IsEmpty) return false;

            return query.IsKeywordsOnlyQuery
                ? MatchKeywordsQuery(query)
                : matchSpecificQuery(query);
        }

        protected virtual bool MatchKeywordsQuery(URIQuery query)
        {
            // An empty keyword list matches any filter with a non-empty name; otherwise every
            // keyword must occur in Name, ignoring case.
            var hasKeywords = query.Keywords.Length != 0;
            return !string.IsNullOrEmpty(Name) &&
                   (!hasKeywords || query.Keywords.All(keyword => Name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        private bool matchSpecificQuery(URIQuery query)
        {
            // Each query part left empty acts as a wildcard, and the type is compared by its
            // ToString text.
            if ((string.IsNullOrEmpty(query.EventType) || query.EventType == EventType.ToString()) 
                && (query.Subjects.IsNullOrEmpty() || query.Subjects.CollectionEqualsWithoutOrder(Subjects)) 
                && (query.Values.IsNullOrEmpty() || query.Values.CollectionEqualsWithoutOrder(FilterParameters)))
                return true;

            return false;
        }

        protected KeyValuePair<string, string> CreateETypeFilterParameter<T>(string parameterName, T enumValue)
            where T : struct, IConvertible
        {
            var type = typeof(T);
            if (!type.IsEnum) throw new ArgumentException("T must be an enumerated type");

            // Reads the protobuf OriginalName attribute of the enum member, the name as declared
            // in the .proto file. First throws if the member lacks that attribute.
            var originalName = type.GetMember(enumValue.ToString()).First().
                GetCustomAttributes(typeof(Google.Protobuf.Reflection.OriginalNameAttribute), false).First()
                    as Google.Protobuf.Reflection.OriginalNameAttribute;
            var stringValue = originalName.Name;

            return new KeyValuePair<string, string>(parameterName, stringValue);
        }

        protected KeyValuePair<string, string> CreateETypeFilterParameterNotRequired<T>(string parameterName, T? enumValue)
            where T : struct, IConvertible
        {
            // A null value yields an empty string, which SearchFilters leaves out.
            if (enumValue == null)
                return new KeyValuePair<string, string>(parameterName, "");

            return CreateETypeFilterParameter(parameterName, enumValue.Value);
        }
    }
}
