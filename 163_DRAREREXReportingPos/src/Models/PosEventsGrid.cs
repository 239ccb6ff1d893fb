/*
 * Holds the strings that describe a grid of POS events: title, column names, column model and
 * data. Its nested helper decides how each source column is labelled, and whether it is hidden,
 * ignored or required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAREREX.Reporting.Pos.Models
{
    public class PosEventsGrid
    {
        // заголовок отчета
        public string Title { get; set; }
        // описание заголовка (параметры выборки)
        public string TitleDescription { get; set; }

        /// <summary>
        /// Список заголовков колонок
        /// </summary>
        public string ColumnNames { get; set; }

        /// <summary>
        /// Модель колонок
        /// </summary>
        public string ColumnModel { get; set; }

        /// <summary>
        /// Данные
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Static lookups keyed by the raw column name; every set uses the default string comparer,
        /// so matching is exact and case-sensitive.
        /// </summary>
        internal class Helper
        {
            private const string GRID_COLUMN_PREFIX = "GridColumn_";

            private static readonly HashSet<string> _ignoreColumnsList = new HashSet<string>{
                "event_type"
            };

            /// <summary>
            /// "event_type" is listed both here and in the ignore set, so it answers true to both
            /// checks.
            /// </summary>
            private static readonly HashSet<string> _hideColumnsList = new HashSet<string>{
                "PosGUID",
                "Fraction",
                "check_id",
                "_id",
                "StoreGUID",
                "EventID",
                "N",
                "Funct_id",
                "FunctionNumber",
                "event_type"
            };

            private static readonly HashSet<string> _requiredColumnsList = new HashSet<string>{
                "StatusID",
                "StatusIDOld",
                "PosOperatorName",
                "ChangeDateTime"
            };

            /// <summary>
            /// Перевод названия колонки
            /// </summary>
            /// <param name="s"></param>
            /// <returns></returns>
            public static string TranslateColName(string s)
            {
                // The resource key is the column name with the "GridColumn_" prefix; for example,
                // "StatusID" looks up "GridColumn_StatusID".
                var result = Resources.ResourceManager.GetString(GRID_COLUMN_PREFIX + s);

                // A missing or empty resource falls back to the raw column name, so a column with
                // no translation still gets a header.
                return String.IsNullOrEmpty(result) ? s : result;
            }

            public static bool IsIgnoredColumn(string s)
            {
                return _ignoreColumnsList.Contains(s);
            }

            public static bool IsHiddenColumn(string s)
            {
                return _hideColumnsList.Contains(s);
            }

            public static bool IsRequiredColumn(string s)
            {
                return _requiredColumnsList.Contains(s);
            }
        }
    }
}
