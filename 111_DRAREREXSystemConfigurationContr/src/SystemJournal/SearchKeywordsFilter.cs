using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    /// <summary>
    /// Фильтр для поддержки поиска по ключевым словам.
    /// </summary>
    /// <remarks>Поддерживаются несколько ключевых слов, разделенных пробелом, которые в случае AND фильтра должны 
    /// совпадать все, в случае OR фильтра совпадать должно любое.</remarks>
    public class SearchKeywordsFilter
    {
        private readonly bool _isOrFilter;
        private readonly IEnumerable<string> _keywords;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="filter">Строка фильтра.</param>
        public SearchKeywordsFilter( string filter )
        {
            if ( string.IsNullOrEmpty( filter ) )
            {
                _keywords = new List<string>();
                return;
            }

            // A single bar anywhere switches the whole filter to OR; "a b|c" matches if any of a,
            // b or c occurs.
            _isOrFilter = filter.IndexOf( "|", StringComparison.OrdinalIgnoreCase ) >= 0;
            // Empty entries are dropped, so "a  b" or "|a|" yields only real keywords; a filter of
            // only spaces or bars gives no keywords.
            _keywords = filter.Split( new[] { '|', ' ' }, StringSplitOptions.RemoveEmptyEntries );
        }

        /// <summary>
        /// True если фраза 'phrase' соответсвует фильтру.
        /// </summary>
        /// <param name="phrase">Фраза.</param>
        public bool IsSatisfied( string phrase )
        {
            // No keywords means everything matches, even a null phrase.
            if ( !_keywords.Any() )
                return true;

            if ( null == phrase )
                return false;

            // Matching is a case-insensitive substring test, so "err" matches "Error".
            return _isOrFilter
                ? _keywords.Any( keyword => phrase.IndexOf( keyword, StringComparison.OrdinalIgnoreCase ) >= 0 )
                : _keywords.All( keyword => phrase.IndexOf( keyword, StringComparison.OrdinalIgnoreCase ) >= 0 );
        }
    }
}
