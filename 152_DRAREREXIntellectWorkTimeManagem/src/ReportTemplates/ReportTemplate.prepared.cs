/*
 * Runs the stored procedure named by the template, passing its parameters, and loads the result
 * sets into a DataSet. GetPreparedData calls GetData, which builds the command via the overridable
 * GetDatabaseCommand and then adds each ReportParameter's parameters; PrepareData then shapes the
 * result. Subclasses may override fetching and shaping separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Configuration;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class ReportTemplate
    {
        /// <summary>
        /// Because MaxRecordCount starts at int.MaxValue, the row-count check in
        /// CanCauseMemoryOverflow stays false until a smaller limit is set.
        /// </summary>
        public const int DEFAULT_MAX_ROW_COUNT = int.MaxValue;

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public int MaxRecordCount { get; set; }
        public Dictionary<string, ReportParameter> ParameterDictionary { get; set; }
        public string StoredProc { get; set; }

        public bool IsSubReport { get; set; }

        protected ReportTemplate() : this (Guid.Empty, string.Empty){ }

        public ReportTemplate(Guid id, string name)
        {
            ParameterDictionary = new Dictionary<string, ReportParameter>();
            Name = name;
            Id = id;
            MaxRecordCount = DEFAULT_MAX_ROW_COUNT;
        }

        protected virtual DbCommand GetDatabaseCommand(DbConnection connection)
        {
            var result = connection.CreateCommand();

            int commandTimeout;

            // The timeout is applied only when the setting parses as an integer; otherwise the
            // provider's default stays.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CommandTimeout"]) && int.TryParse(ConfigurationManager.AppSettings["CommandTimeout"], out commandTimeout))
            {
                result.CommandTimeout = commandTimeout;
            }

            result.CommandText = StoredProc;
            result.CommandType = CommandType.StoredProcedure;
            return result;
        }

        protected DbCommand GetDatabaseCommandWithParams(DbConnection connection)
        {
            var result = GetDatabaseCommand(connection);

            foreach (var param in ParameterDictionary.Values)
                result.Parameters.AddRange(param.GetDbParameters(result));

            return result;
        }

        public virtual DataSet GetData(DbConnection connection, DbDataAdapter dataAdapter)
        {
            var result = new DataSet();

            using (var cmd = GetDatabaseCommandWithParams(connection))
            {
                dataAdapter.SelectCommand = cmd;
                // Fill adds one table per result set the procedure returns.
                dataAdapter.Fill(result);
            }

            return result;
         }

        public virtual DataSet PrepareData(DataSet dataSet)
        {
            // Only the first table is renamed, to "Data"; later tables keep their adapter-given
            // names.
            if (dataSet.Tables.Count > 0)
                dataSet.Tables[0].TableName = "Data";

            return dataSet;
        }

        protected static void renameColumn(ref DataTable table, string oldName, string newName)
        {
            // An absent oldName is skipped without error.
            if (table.Columns.Contains(oldName))
                table.Columns[oldName].ColumnName = newName;
        }

        public DataSet GetPreparedData(DbConnection connection, DbDataAdapter dataAdapter)
        {
            var data = GetData(connection, dataAdapter);
            return PrepareData(data);
        }
        [Obsolete]
        public virtual bool CanCauseMemoryOverflow(DataSet dataSet)
        {
            // Relies on PrepareData having named a table "Data"; otherwise the lookup returns null
            // and reading Rows throws.
            return dataSet.Tables["Data"].Rows.Count > MaxRecordCount;
        }
    }
}
