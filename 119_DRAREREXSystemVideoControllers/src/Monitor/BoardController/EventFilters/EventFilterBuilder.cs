namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    using global::System.Collections.Generic;
    using Framework.UI.Contracts.GraphicControls.BoardEventFilter;

    /// <summary>
    /// Класс, который позволяет получить список фильтров по тексту
    /// </summary>
    public class EventFilterBuilder
    {
        private IList<IEventFilter> _filters;


        /// <summary>
        /// Получить список фильтров по тексту запроса 
        /// </summary>
        /// <param name="query">Тест запроса</param>
        /// <returns>Коллекция фильтров, подходящих под запрос</returns>
        public IEnumerable<IEventFilter> GetEventFiltersFor(string query)
        {
            // The full list is rebuilt on each query and stored in _filters, replacing the
            // previous result.
            _filters = SystemJournalFilterBuilder.Build();
            // A null or empty query returns every filter unfiltered.
            if (string.IsNullOrEmpty(query))
            {
                return _filters;
            }

            var eventFilters = new List<IEventFilter>();
            // Every space-separated word must appear in the filter name, case-insensitively. For
            // example, "relay 3" matches a name only when it contains both "RELAY" and "3".
            string[] queryArgs = query.Split(new[] { " " }, global::System.StringSplitOptions.RemoveEmptyEntries);
            foreach (IEventFilter eventFilter in _filters)
            {
                string filterNameInUpper = eventFilter.Name.ToUpper();
                bool isFilterApprove = true;
                foreach (string arg in queryArgs)
                {
                    if (filterNameInUpper.Contains(arg.ToUpper()) == false)
                    {
                        isFilterApprove = false;
                        break;
                    }
                }
                if (isFilterApprove)
                {
                    eventFilters.Add(eventFilter);
                }
            }
            return eventFilters;
        }

        /// <summary>
        /// Получить список фильтров по тексту запроса 
        /// </summary>
        /// <param name="queries">Коллекция текста запроса для каждой камеры</param>
        /// <returns>Коллекция фильтров, подходящих хотя бы под один запрос</returns>
        public IEnumerable<IEventFilter> GetEventFiltersFor(IList<string> queries)
        {
            // Null or no queries mean no restriction, so all filters are returned.
            if (queries == null || queries.Count == 0)
            {
                return GetEventFiltersFor(string.Empty);
            }

            // The dictionary keeps each filter once even when several queries match it. Duplicates
            // are judged by the filter's equality, and the key order is not guaranteed.
            var filters = new Dictionary<IEventFilter, bool>();
            foreach (var query in queries)
            {
                // Each call rebuilds the full filter list, so n queries build it n times.
                foreach (var eventFilter in GetEventFiltersFor(query))
                {
                    filters[eventFilter] = true;
                }
            }
            return filters.Keys;
        }
    }
}
