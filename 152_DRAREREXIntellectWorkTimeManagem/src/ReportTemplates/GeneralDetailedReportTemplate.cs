/*
 * Names the first result table "Data" and returns the DataSet otherwise untouched; a result
 * without tables throws at the indexer.
 */
using System;
using System.Data;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    internal class GeneralDetailedReportTemplate : ReportTemplate
    {
        public GeneralDetailedReportTemplate(Guid id, string name) : base(id, name) { }
        
        public override DataSet PrepareData(DataSet dataSet)
        {
            var table = dataSet.Tables[0];
            table.TableName = "Data";

            return dataSet;
        }
    }
}
