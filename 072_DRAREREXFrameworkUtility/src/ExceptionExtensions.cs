using System.Data;

namespace DRAREREX.Framework.Utility
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception and its inner exceptions as a table to show in a grid: one row each, the
        /// exception's type in the first column and its message in the second.
        /// </summary>
        public static DataTable ToTable(this Exception exception, string errorColumnName, string descriptionColumnName)
        {
            var table = new DataTable();
            table.Columns.Add(errorColumnName, typeof(string));
            table.Columns.Add(descriptionColumnName, typeof(string));
            for (var current = exception; current != null; current = current.InnerException)
            {
                table.Rows.Add(current.GetType().Name, current.Message);
            }
            return table;
        }
    }
}
