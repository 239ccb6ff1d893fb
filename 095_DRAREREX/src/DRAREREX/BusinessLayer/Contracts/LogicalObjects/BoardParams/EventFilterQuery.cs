using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// A filter of an event board. QueryString is the text the user sees. A query with no event
    /// type, subjects or values is a keyword search: its Keywords (given, or else the words of the
    /// text) must all occur in the name of a filter. Otherwise it names a filter by its event type,
    /// subjects and parameter values. A layout stores the query as one string in URI query form
    /// ("text?type=...&amp;subject=...&amp;key=value"); FromString reads that form back.
    /// </summary>
    [Serializable]
    public class EventFilterQuery : IEquatable<EventFilterQuery>
    {
        private const string TYPE_KEY = "type";
        private const string SUBJECT_KEY = "subject";
        private const string KEYWORD_KEY = "keyword";
        private const string VERSION_KEY = "version";

        public EventFilterQuery(string queryString, string eventType = null, IEnumerable<string> subjects = null,
            IEnumerable<KeyValuePair<string, string>> values = null, int version = 0, string[] keywords = null)
        {
            QueryString = queryString ?? string.Empty;
            EventType = eventType;
            Subjects = subjects?.ToArray() ?? new string[0];
            Values = values?.ToArray() ?? new KeyValuePair<string, string>[0];
            Version = version;
            Keywords = keywords ?? QueryString.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string QueryString { get; }

        public string EventType { get; }

        public IEnumerable<string> Subjects { get; }

        public IEnumerable<KeyValuePair<string, string>> Values { get; }

        public int Version { get; }

        public string[] Keywords { get; }

        public bool IsKeywordsOnlyQuery => string.IsNullOrEmpty(EventType) && !Subjects.Any() && !Values.Any();

        public bool IsEmpty => IsKeywordsOnlyQuery && Keywords.Length == 0;

        public static EventFilterQuery FromString(string text)
        {
            text = text ?? string.Empty;
            var separator = text.IndexOf('?');
            if (separator < 0)
                return new EventFilterQuery(Uri.UnescapeDataString(text));

            string eventType = null;
            var version = 0;
            var subjects = new List<string>();
            var keywords = new List<string>();
            var values = new List<KeyValuePair<string, string>>();
            foreach (var part in text.Substring(separator + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = part.IndexOf('=');
                var key = Uri.UnescapeDataString(equals < 0 ? part : part.Substring(0, equals));
                var value = equals < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(equals + 1));
                switch (key)
                {
                    case TYPE_KEY: eventType = value; break;
                    case SUBJECT_KEY: subjects.Add(value); break;
                    case KEYWORD_KEY: keywords.Add(value); break;
                    case VERSION_KEY: int.TryParse(value, out version); break;
                    default: values.Add(new KeyValuePair<string, string>(key, value)); break;
                }
            }

            return new EventFilterQuery(Uri.UnescapeDataString(text.Substring(0, separator)), eventType, subjects, values,
                version, keywords.Count > 0 ? keywords.ToArray() : null);
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (!string.IsNullOrEmpty(EventType))
                parts.Add(TYPE_KEY + "=" + Uri.EscapeDataString(EventType));
            parts.AddRange(Subjects.Select(s => SUBJECT_KEY + "=" + Uri.EscapeDataString(s ?? string.Empty)));
            parts.AddRange(Values.Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value ?? string.Empty)));
            if (!Keywords.SequenceEqual(QueryString.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
                parts.AddRange(Keywords.Select(k => KEYWORD_KEY + "=" + Uri.EscapeDataString(k)));
            if (Version != 0)
                parts.Add(VERSION_KEY + "=" + Version);

            var text = new StringBuilder(Uri.EscapeDataString(QueryString));
            if (parts.Count > 0)
                text.Append('?').Append(string.Join("&", parts));
            return text.ToString();
        }

        public bool Equals(EventFilterQuery other)
        {
            return other != null && ToString() == other.ToString();
        }

        public override bool Equals(object obj) => Equals(obj as EventFilterQuery);

        public override int GetHashCode() => ToString().GetHashCode();
    }
}
