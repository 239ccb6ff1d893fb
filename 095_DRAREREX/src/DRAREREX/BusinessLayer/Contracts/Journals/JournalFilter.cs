/*
 * Turns a journal query (dates, chosen severities, search text, user, domain) into SearchFilter
 * objects, and checks single events against the same criteria in Accept. The constructor parses
 * the search text once into OR groups of terms in _keywords, and both paths read them.
 * GetSearchFilters returns nothing, one type-less filter per group, or per-type sets from
 * createSearchFilters. createSearchFilters walks every event type, keeps those whose severity is
 * selected and, for types whose severity depends on a state, emits one filter per state.
 * createSearchFilter assembles each filter from terms, a state name and, where a path is known,
 * the user name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using Google.Protobuf.Reflection;
using Norvivio.Bl.Mmexport;
using EEventType = Norvivio.Bl.Events.EEventType;


namespace DRAREREX.BusinessLayer.Contracts.Journals
{
    public class JournalFilter
    {
        /// <summary>
        /// Each match is one of two kinds. A double-quoted run is captured as "inside", without its
        /// quotes. An unquoted run is captured as "outside". An unmatched quote and all text after
        /// it also land in "outside", together with the text before it, so a stray quote never
        /// drops input. For example, in "a \"b\" c \"d" the matches are outside "a ", inside "b",
        /// and outside " c \"d".
        /// </summary>
        const string SEARCH_TEXT_SPLIT_PATTERN = "(?:\"(?<inside>[^\"]*)\"|(?<outside>(?:[^\"]*\"[^\"]*$)|(?:[^\"]+)))";
        const char SYMBOL_OR = '|';
        const char QUOTE_CHAR = '"';

        /// <summary>
        /// OR groups from splitSearchString, each an array of terms. It is null when the search
        /// text is null or whitespace. A group can be empty, as the middle one in "a||b".
        /// </summary>
        private readonly IList<string[]> _keywords;
        /// <summary>
        /// Maps event types to the path of the user-name field inside the event body.
        /// createSearchFilter adds a user condition only for types listed here, so other event
        /// types are not narrowed by UserName.
        /// </summary>
        private readonly Dictionary<EEventType, string> _userEventFields = new Dictionary<EEventType, string>
        {
            [EEventType.EtAudit] = "'body'->'user'->>'name'",
            [EEventType.EtAlert] = "'body'->>'initiator'",
            [EEventType.EtAlertState] = "'body'->>'reviewer'",
            [EEventType.EtBookmark] = "'body'->>'user'",
            [EEventType.EtExportEvent] = "'body'->>'user_name'",
            [EEventType.EtUserLockedEvent] = "'body'->>'username'",
        };

        /// <summary>
        /// The search text is parsed here, once, so every later call reuses the same groups.
        /// severity must not be null, because GetSearchFilters, Accept and ToString all read its
        /// Length or enumerate it.
        /// </summary>
        public JournalFilter(DateTime startDate, DateTime endDate, JournalsGuiSeverity[] severity, string searchText, string userName, string domain)
        {
            StartDate = startDate;
            EndDate = endDate;
            GuiSeverity = severity;
            SearchKeyword = searchText;
            UserName = userName;
            Domain = domain;

            _keywords = splitSearchString(searchText);
        }
               
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }

        public JournalsGuiSeverity[] GuiSeverity { get; }
        public string SearchKeyword { get;}

        public string UserName { get; }

        public string Domain { get; }

        /// <summary>
        /// There are three outcomes. With no terms, every severity selected and no user name,
        /// nothing narrows the search and the result is empty. With no terms but a severity or user
        /// restriction, one per-type set is built that carries no text. With terms, each non-empty
        /// OR group yields either one filter or a full per-type set carrying its terms. For
        /// example, search "a|b" with only Error selected gives two per-type sets concatenated.
        /// </summary>
        public SearchFilter[] GetSearchFilters()
        {
            // Если ключевое слово и пользователь пустые - фильтр не добавляется
            if ((_keywords == null || !_keywords.Any())
                && GuiSeverity.Length == JournalsGuiSeverity.Values.Count
                && UserName.IsNullOrEmpty())
            {
                return Array.Empty<SearchFilter>();
            }

            if (_keywords == null || !_keywords.Any())
            {
                return createSearchFilters(null);
            }

            // Groups with no terms are dropped here, so a search made only of '|' separators
            // yields an empty result.
            return _keywords
                .Where(keywords => keywords.Any())
                .SelectMany(keywords =>
                {
                    // Unspecified stands for no type restriction. A single type-less filter per
                    // group is enough when neither severity nor user narrows the search.
                    // createSearchFilters never emits that type itself.
                    return GuiSeverity.Length == JournalsGuiSeverity.Values.Count && UserName.IsNullOrEmpty() ? new[] { createSearchFilter(EEventType.Unspecified, keywords, null) } : createSearchFilters(keywords);
                })
                .ToArray();
        }

        /// <summary>
        /// Builds one per-type set. When keywords is null, no filter in the set carries text. A
        /// type is included when a severity mapped to it is selected. For state-based types, each
        /// selected severity adds one filter per listed state. For example, Error and Info both
        /// selected gives 1 + 2 = 3 filters for EtPtzevent.
        /// </summary>
        private SearchFilter[] createSearchFilters(string[] keywords)
        {
            var searchFilters = new List<SearchFilter>();

            // Distinct: a type with several names (the callers' alias names) is one type.
            foreach (EEventType eventType in Enum.GetValues(typeof(EEventType)).Cast<EEventType>().Distinct())
            {
                switch (eventType)
                {
                    case EEventType.EtAudit:
                    case EEventType.EtUserLockedEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Audit))
                        {
                            searchFilters.Add(createSearchFilter(eventType, keywords));
                        }

                        break;

                    case EEventType.EtMacroEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Debug))
                        {
                            searchFilters.Add(createSearchFilter(eventType, keywords));
                        }

                        break;

                    // Severity here depends on the event's state. Each listed state becomes a
                    // separate filter whose Values holds that state's proto name.
                    case EEventType.EtPtzevent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Error))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                PTZEvent.Types.Reason.PerCannotEnterPreset
                            }));
                        }
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                PTZEvent.Types.Reason.PerEnteredPreset,
                                PTZEvent.Types.Reason.PerManualControl
                            }));
                        }

                        break;

                    case EEventType.EtStorageVolumeHealth:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Error))
                        {
                            // default(...) selects the enum member with value zero.
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                default(StorageVolumeHealth.Types.ESWHealthState)
                            }));
                        }

                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                StorageVolumeHealth.Types.ESWHealthState.Restored,
                                StorageVolumeHealth.Types.ESWHealthState.Maintenance,
                                StorageVolumeHealth.Types.ESWHealthState.Unknown,
                            }));
                        }

                        break;

                    case EEventType.EtIpDeviceStateChangedEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Error))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                IpDeviceStateChangedEvent.Types.State.IpdsConnectionError,
                                IpDeviceStateChangedEvent.Types.State.IpdsAcceptSettingsFailure,
                                IpDeviceStateChangedEvent.Types.State.IpdsAuthorizationFailed,
                                IpDeviceStateChangedEvent.Types.State.IpdsDisconnected,
                                IpDeviceStateChangedEvent.Types.State.IpdsIpintInternalFailure,
                                IpDeviceStateChangedEvent.Types.State.IpdsNetworkFailure,
                                IpDeviceStateChangedEvent.Types.State.IpdsRebooted,
                                IpDeviceStateChangedEvent.Types.State.IpdsSignalLost,
                                IpDeviceStateChangedEvent.Types.State.IpdsSerialNumberValidationFailed
                            }));
                        }

                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                IpDeviceStateChangedEvent.Types.State.IpdsConnected,
                                IpDeviceStateChangedEvent.Types.State.IpdsDeviceConfigurationChanged,
                                IpDeviceStateChangedEvent.Types.State.IpdsSignalRestored
                            }));
                        }

                        break;

                    case EEventType.EtNotificationExternal:
                    case EEventType.EtAlert:
                    case EEventType.EtAlertState:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Alert))
                        {
                            searchFilters.Add(createSearchFilter(eventType, keywords));
                        }

                        break;

                    case EEventType.EtExportEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Error))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                EState.SRemoved,
                                EState.SCompleted
                            }));
                        }

                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                EState.SNone,
                                EState.SRunning,
                                EState.SCompleted
                            }));
                        }

                        break;

                    case EEventType.EtCameraArmStateEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                CameraArmStateEvent.Types.ECameraArmState.CsArm,
                                CameraArmStateEvent.Types.ECameraArmState.CsArmPrivate,
                                CameraArmStateEvent.Types.ECameraArmState.CsDisarm
                            }));
                        }

                        break;

                    case EEventType.EtStateControlStateChangeEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                StateControlStateChangeEvent.Types.SCSwitch.On,
                                StateControlStateChangeEvent.Types.SCSwitch.Off
                            }));
                        }

                        break;

                    case EEventType.EtHidEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                HidEvent.Types.EHidEventState.HesGenericUsbDeviceAdd,
                                HidEvent.Types.EHidEventState.HesGenericUsbDeviceRem,
                                HidEvent.Types.EHidEventState.HesGsmSerialPort,
                                HidEvent.Types.EHidEventState.HesHidAdd,
                                HidEvent.Types.EHidEventState.HesHidRem,
                                HidEvent.Types.EHidEventState.HesPowerBattery,
                                HidEvent.Types.EHidEventState.HesPowerOn,
                                HidEvent.Types.EHidEventState.HesPowerUps,
                                HidEvent.Types.EHidEventState.HesSerialPort,
                                HidEvent.Types.EHidEventState.HesVolumeAdd,
                                HidEvent.Types.EHidEventState.HesGenericUsbDeviceAdd,
                                HidEvent.Types.EHidEventState.HesVolumeRem
                            }));
                        }

                        break;

                    case EEventType.EtDetectorEvent:
                        // Все состояния - info
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                DetectorEvent.Types.AlertState.Began,
                                DetectorEvent.Types.AlertState.Ended,
                                DetectorEvent.Types.AlertState.Happened,
                                DetectorEvent.Types.AlertState.Specified
                            }));
                        }

                        break;

                    case EEventType.EtLdapsynchronizationStateChangedEvent:
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                LDAPSynchronizationStateChangedEvent.Types.ESynchronizationState.InProgress,
                                LDAPSynchronizationStateChangedEvent.Types.ESynchronizationState.Stopped
                            }));
                        }

                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Error))
                        {
                            searchFilters.AddRange(createSearchFilters(eventType, keywords, new[]
                            {
                                default(LDAPSynchronizationStateChangedEvent.Types.ESynchronizationState)
                            }));
                        }

                        break;

                    // Skipped so that no type-less filter joins a per-type set; GetSearchFilters
                    // uses this value on its own.
                    case EEventType.Unspecified:
                        break;

                    default:
                        // Все остальные события сделаны info
                        if (GuiSeverity.Any(s => s.Id == EJournalSeverity.Info))
                        {
                            searchFilters.Add(createSearchFilter(eventType, keywords));
                        }

                        break;
                }
            }

            return searchFilters.ToArray();
        }

        /// <summary>
        /// Checks a single event in memory, the counterpart of GetSearchFilters. The event's
        /// severity must be one of the selected ones. Its time must lie within StartDate..EndDate,
        /// inclusive at both ends. Its domain must match unless Domain is null. Match then decides
        /// on terms and user name.
        /// </summary>
        public bool Accept(ISystemEvent systemEvent)
        {
            // The OR groups are flattened into one term array before Match, so the grouping used
            // by GetSearchFilters is not passed on. With no search text, null is passed.
            return 
                //Severity
                GuiSeverity.Any(s => s.Id == systemEvent.JournalSeverity)
                //Date check
                && systemEvent.EventTime <= EndDate
                && systemEvent.EventTime >= StartDate

                //Domain
                && (Domain == null || systemEvent.Domain == Domain)

                //Keywords check
                && systemEvent.Match(_keywords?.SelectMany(k => k).ToArray(), UserName);
        }

        /// <summary>
        /// Summary for logs. UserName and Domain are left out.
        /// </summary>
        public override string ToString()
        {
            var severities= GuiSeverity.Select(o=>o.LocalizedName).ToList();
            return $"Time range: {StartDate} - {EndDate}, severity: '{String.Join(",", severities)}', searched _keywords: '{SearchKeyword}'";
        }

        /// <summary>
        /// Builds one filter for one type. Texts are added only when at least one term is
        /// non-blank. Values gets the state name when one is given. A user condition (field path
        /// plus UserName) is added only when UserName is non-blank and the type is in
        /// _userEventFields. For example, EtAlert with a user set gets a condition on the initiator
        /// path, while EtMacroEvent does not.
        /// </summary>
        private SearchFilter createSearchFilter(EEventType eventType, string[] keywords, string value = null)
        {
            var searchFilter = new SearchFilter
            {
                Type = eventType
            };
            
            if (!keywords.IsNullOrEmpty() && !keywords.All(string.IsNullOrWhiteSpace))
            {
                searchFilter.Texts.AddRange(keywords);
            }

            if (!string.IsNullOrWhiteSpace(value))
            {
                searchFilter.Values.AddRange(new[] { value });
            }

            if (!string.IsNullOrWhiteSpace(UserName) && _userEventFields.TryGetValue(eventType, out var userFullPath))
            {
                searchFilter.IndexedValues.Add(new SearchByFieldFilter
                {
                    FullPathToField = userFullPath,
                    Value = UserName
                });
            }

            return searchFilter;
        }

        /// <summary>
        /// Converts a protobuf enum value into the name from its proto definition before
        /// delegating, so Values holds that name rather than the C# member name.
        /// </summary>
        private SearchFilter createSearchFilter<T>(EEventType eventType, string[] keywords, T enumValue)
        {
            return createSearchFilter(eventType, keywords, getEnumOriginalName(enumValue));
        }

        /// <summary>
        /// The sequence is lazy: the filters are created when AddRange enumerates it.
        /// </summary>
        private IEnumerable<SearchFilter> createSearchFilters<T>(EEventType eventType, string[] keywords, IEnumerable<T> enumValues)
        {
            return enumValues.Select(enumValue => createSearchFilter(eventType, keywords, enumValue));
        }

        /// <summary>
        /// Looks up the enum member by its ToString name and reads its OriginalNameAttribute.
        /// First() throws InvalidOperationException when the value matches no named member (a
        /// number outside the enum, say), or when the member has no such attribute.
        /// </summary>
        private static string getEnumOriginalName<T>(T enumValue)
        {
            return ((OriginalNameAttribute) typeof(T).GetMember(enumValue.ToString())
                                                     .First().GetCustomAttributes(typeof(OriginalNameAttribute), false).First()).Name;
        }

        // https://codereview.stackexchange.com/questions/221962/split-a-string-unless-that-substring-is-within-single-or-double-quote/234836#234836
        private List<string[]> splitSearchString(string value)
        {
            // Splits on '|' outside double quotes into OR groups, then splits each group into
            // terms with extractMatches. Null or whitespace input gives null rather than an empty
            // list.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            List<string> orValues = new List<string>();
            StringBuilder sb = new StringBuilder();
            var inQuote = false;

            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == QUOTE_CHAR)
                {
                    // Quotes stay in the buffer so that extractMatches can still tell quoted
                    // phrases from loose words. A '|' inside quotes is kept as text, so "\"a|b\"
                    // c" stays one group.
                    inQuote = !inQuote;
                    sb.Append(c);
                }
                else if (c == SYMBOL_OR && !inQuote)
                {
                    // Each group is trimmed. Consecutive or leading separators produce empty
                    // groups, which later yield no terms.
                    orValues.Add(sb.ToString().Trim());
                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }

            // A trailing '|' leaves the buffer empty, so no extra group is added for it.
            if (sb.Length > 0)
            {
                orValues.Add(sb.ToString().Trim());
            }

            return orValues.Select(extractMatches).ToList();
        }

        /// <summary>
        /// Turns one OR group into terms. A quoted phrase becomes a single trimmed term, and blank
        /// phrases are dropped. Unquoted text is split on GlobalConsts.KEYWORD_SEPARATORS, with
        /// empty pieces removed. For example, "\"red car\"" yields the one term red car.
        /// </summary>
        private string[] extractMatches(string value)
        {
            List<string> parts = new List<string>();
            var matches = Regex.Matches(value, SEARCH_TEXT_SPLIT_PATTERN);
            foreach (Match match in matches)
            {
                var isInside = match.Groups["inside"].Success;
                var isOutside = match.Groups["outside"].Success;
                if (isInside)
                {
                    string text = match.Groups["inside"].Value.Trim();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        parts.Add(text);
                    }
                }
                else if (isOutside)
                {
                    parts.AddRange(match.Groups["outside"].Value
                        .Split(GlobalConsts.KEYWORD_SEPARATORS, StringSplitOptions.RemoveEmptyEntries));
                }
            }

            return parts.ToArray();
        }
    }
}
