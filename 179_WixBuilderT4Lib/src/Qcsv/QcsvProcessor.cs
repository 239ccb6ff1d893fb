using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WixBuilderT4Lib.BuildProperties;

namespace WixBuilderT4Lib.Qcsv
{
    /// <summary>
    /// One row of a .qcsv file; Init reads the row's values by column name.
    /// </summary>
    public interface IQcsvItem
    {
        void Init(Func<string, string> column);
    }

    /// <summary>
    /// Reads a .qcsv file: comma-separated values, a field in double quotes may hold commas (a quote inside is
    /// written twice), fields are trimmed, blank lines and lines starting with '#' are skipped. The first row
    /// names the columns; each further row becomes one T. A column the item reads must be named in that row.
    /// </summary>
    public static class QcsvProcessor<T> where T : IQcsvItem, new()
    {
        public static T[] ReadFile(string path, PropertiesContext propertiesContext)
        {
            var rows = File.ReadAllLines(path)
                           .Select((line, index) => (Line: line, Number: index + 1))
                           .Where(l => l.Line.Trim().Length > 0 && !l.Line.TrimStart().StartsWith("#"))
                           .ToArray();
            string[] columns = rows.Length > 0 ? SplitFields(rows[0].Line) : new string[0];

            return rows.Skip(1).Select(row =>
            {
                var item = new T();
                try
                {
                    string[] fields = SplitFields(row.Line);
                    item.Init(name =>
                    {
                        int index = Array.IndexOf(columns, name);
                        if (index < 0)
                            throw new Exception("Column '" + name + "' is missing.");
                        return index < fields.Length ? fields[index] : string.Empty;
                    });
                }
                catch (Exception ex)
                {
                    throw new Exception(path + "(" + row.Number + "): " + ex.Message, ex);
                }
                return item;
            }).ToArray();
        }

        private static string[] SplitFields(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                    field.Append(line[++i]);
                else if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString().Trim());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            if (quoted)
                throw new Exception("Unclosed quote in '" + line + "'.");
            fields.Add(field.ToString().Trim());
            return fields.ToArray();
        }
    }
}
