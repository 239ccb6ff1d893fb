using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Configuration.Contracts.SystemJournal;

namespace DRAREREX.System.Configuration.Controllers
{
    /// <summary>
    /// Collects rows in memory and writes them to a text file, joining cells with ColumnSeparator
    /// (a cell holding it, a quote or a line break is quoted, as in CSV) and ending each row with
    /// the platform newline.
    /// </summary>
    public class TextFileExporter : ILogExporter
    {
        protected readonly IList<IEnumerable<string>> Rows;

        protected ILogger Log
        {
            get
            {
                return DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр
        /// класса <see cref="TextFileExporter" />.
        /// </summary>
        /// <param name="pathToExportedFile">Путь к экспортируемому файлу.</param>
        /// <param name="columnSeparator">Разделитель колонок.</param>
        /// <param name="fileEncoding">Кодировка.</param>
        public TextFileExporter(string pathToExportedFile, string columnSeparator, Encoding fileEncoding)
        {
            PathToExportedFile = Guard.ArgumentNotNullOrEmpty(pathToExportedFile, "pathToExportedFile");
            ColumnSeparator = Guard.ArgumentNotNullOrEmpty(columnSeparator, "columnSeparator");
            FileEncoding = fileEncoding;
            RowSeparator = Environment.NewLine;
            Rows = new List<IEnumerable<string>>();
        }

        /// <summary>
        /// Получает путь к экспортируемому файлу.
        /// </summary>
        /// <value>
        /// Путь к экспортируемому файлу.
        /// </value>
        public string PathToExportedFile { get; private set; }

        /// <summary>
        /// Получает разделитель колонок.
        /// </summary>
        /// <value>
        /// Разделитель колонок.
        /// </value>
        public string ColumnSeparator { get; private set; }

        /// <summary>
        /// Получает разделитель строк.
        /// </summary>
        /// <value>
        /// Разделитель строк.
        /// </value>
        public string RowSeparator { get; private set; }

        /// <summary>
        /// Получает кодировку.
        /// </summary>
        /// <value>
        /// Кодировка.
        /// </value>
        public Encoding FileEncoding { get; private set; }

        /// <summary>
        /// Добавляет строку.
        /// </summary>
        /// <param name="row">Строка.</param>
        public virtual void AddRow(IEnumerable<string> row)
        {
            Rows.Add(row);
        }

        /// <summary>
        /// Очищает коллекцию строк.
        /// </summary>
        public virtual void ClearRowCollection()
        {
            Rows.Clear();
        }

        /// <summary>
        /// Writes every collected row; append keeps existing file content. Any failure is logged
        /// instead of thrown, and the rows are kept.
        /// </summary>
        public virtual void Export(bool append = false)
        {
            try
            {
                using (TextWriter textWriter = new StreamWriter(PathToExportedFile, append, FileEncoding))
                {
                    // Each row is copied into a list so any enumerable can be written.
                    foreach (IEnumerable<string> rowItems in Rows)
                    {
                        IList<string> row = new List<string>(rowItems);
                        for (int i = 0; i < row.Count; i++)
                        {
                            textWriter.Write(DRAREREX.Framework.Utility.CsvExportHelper.EscapeValue(row[i], ColumnSeparator));
                            // No separator after the last cell, e.g. ["a","b"] with ";" gives
                            // "a;b".
                            if (i < (row.Count - 1))
                            {
                                textWriter.Write(ColumnSeparator);
                            }
                        }

                        textWriter.Write(RowSeparator);
                    }

                    textWriter.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot save data to file: " + PathToExportedFile);
            }
        }
    }
}
