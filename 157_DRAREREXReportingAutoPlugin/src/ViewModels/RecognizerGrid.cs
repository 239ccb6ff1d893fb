using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAREREX.Reporting.AutoPlugin.ViewModels
{
    /// <summary>
    /// Класс для построения грида на странице распознавателя.
    /// </summary>
    public class RecognizerGrid
    {
        /// <summary>
        /// Содержит записи в формате JSON, которые будут отображены в таблице отчета.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Префикс в файле ресурсов для перевода названия колонки грида. Если в файле ресурсов для колонки с названием, указанным
        /// в отчете, нет перевода, то колонке присваивается имя как в отчете.
        /// </summary>
        private const string GRID_COLUMN_PREFIX = "GridColumn";
        /// <summary>
        /// These columns are left out of the grid. The default comparer is case-sensitive, so
        /// "frameId" would not be hidden.
        /// </summary>
        private static readonly HashSet<string> _hideColumnsList = new HashSet<string> { "FrameId", "Detector", "CameraId", "Fraction" };
        /// <summary>
        /// Метод обращается к файлу ресурсов для перевода названия колонки грида.
        /// </summary>
        /// <param name="s">
        /// Текст для перевода.
        /// </param>
        /// <returns>
        /// Возвращается перевод. Если ресурс не найден, возвращается исходный набор символов.
        /// </returns>
        private static string translateColName(string s)
        {
            // The key is the prefix plus the column name, e.g. "Number" becomes
            // "GridColumnNumber". No culture is passed, so the current UI culture applies.
            string t = Resources.ResourceManager.GetString(GRID_COLUMN_PREFIX + s);
            // A null or empty translation falls back to the raw name, so a header is never blank.
            if (!string.IsNullOrEmpty(t))
                return t;
            return s;
        }

        private static bool isHiddenColumn(string s)
        {
            return _hideColumnsList.Contains(s);
        }

    }
}
