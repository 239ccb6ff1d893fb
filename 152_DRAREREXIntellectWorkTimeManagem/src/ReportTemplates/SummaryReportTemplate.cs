/*
 * Runs its command as plain text and renames the first result table to "Data".
 */
using System;
using System.Data;
using System.Linq;
using System.Data.Common;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class SummaryReportTemplate : ReportTemplate
    {
        /// <summary>
        /// True only when a parameter named "compressed_report" exists and its Value unboxes to
        /// true; a present parameter with a null Value throws on the cast.
        /// </summary>
        private bool IsCompressed()
        {
            ReportParameter compressedParameter = ParameterDictionary.Values.FirstOrDefault(p => p.Name == "compressed_report");
            return compressedParameter != null && (Boolean)compressedParameter.Value;
        }

        public SummaryReportTemplate(Guid id, string name) : base(id, name) { }

        protected override DbCommand GetDatabaseCommand(DbConnection connection)
        {
            // The type is set after the base builds the command, so it replaces any type the base
            // chose.
            var command = base.GetDatabaseCommand(connection);
            command.CommandType = CommandType.Text;
            return command;
        }

        public override DataSet PrepareData(DataSet dataSet)
        {
            var table = dataSet.Tables[0];
            table.TableName = "Data";

            return dataSet;
        }
    }
}
