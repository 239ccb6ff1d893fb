/*
 * Renames the result table named "Table" to "Person"; without such a table the indexer returns
 * null and the rename throws.
 */
using System;
using System.Data;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class PresenceTotalReportTemplate : ReportTemplate
    {
        public PresenceTotalReportTemplate(Guid id, string name):base (id, name){}

        public override DataSet PrepareData(DataSet dataSet)
        {
            dataSet.Tables["Table"].TableName = "Person";

            return dataSet;
        }
    }
}
