// Stand-in for PerpetuumSoft.Reporting.DOM (reporting engine, not served by any registry): a rendered report
// document. The stand-in lays no template out: it keeps the template text and the data sources it was rendered
// with, and gives their contents as text lines (title, then each source: a data set's tables row by row, a list
// item by item, an object's public properties) for the exporters to write.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace PerpetuumSoft.Reporting.DOM
{
    public class Document : ReportComponent
    {
        public Document(string template, IDictionary<string, object> dataSources)
        {
            Template = template;
            DataSources = dataSources ?? new Dictionary<string, object>();
        }

        public string Template { get; private set; }

        public IDictionary<string, object> DataSources { get; private set; }

        /// <summary>
        /// The rows of the document: each is the texts of its cells. A title row first when the document has a name.
        /// </summary>
        public IList<string[]> GetRows()
        {
            var rows = new List<string[]>();
            if (!string.IsNullOrEmpty(Name))
            {
                rows.Add(new[] { Name });
            }
            foreach (var source in DataSources)
            {
                addRows(rows, source.Key, source.Value);
            }
            return rows;
        }

        private static void addRows(List<string[]> rows, string name, object value)
        {
            if (value == null)
            {
                return;
            }
            var dataSet = value as DataSet;
            if (dataSet != null)
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    addRows(rows, name + "." + table.TableName, table);
                }
                return;
            }
            var dataTable = value as DataTable;
            if (dataTable != null)
            {
                rows.Add(new[] { name });
                rows.Add(dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
                foreach (DataRow row in dataTable.Rows)
                {
                    rows.Add(row.ItemArray.Select(toText).ToArray());
                }
                return;
            }
            if (value is string || value.GetType().IsPrimitive || value is DateTime || value is decimal)
            {
                rows.Add(new[] { name, toText(value) });
                return;
            }
            var list = value as IEnumerable;
            if (list != null)
            {
                rows.Add(new[] { name });
                foreach (var item in list)
                {
                    rows.Add(item == null || item is string || item.GetType().IsPrimitive
                        ? new[] { toText(item) }
                        : properties(item).Select(p => toText(p.GetValue(item, null))).ToArray());
                }
                return;
            }
            rows.Add(new[] { name });
            foreach (var property in properties(value))
            {
                rows.Add(new[] { property.Name, toText(property.GetValue(value, null)) });
            }
        }

        private static IEnumerable<PropertyInfo> properties(object item)
        {
            return item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0);
        }

        private static string toText(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
        }
    }
}
