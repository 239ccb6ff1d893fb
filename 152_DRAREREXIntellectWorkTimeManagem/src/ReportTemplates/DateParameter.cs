/*
 * Turns a date parameter into database parameters, pairing DbParameterNames with DateTime values
 * by index and sending each as text. A parameter not meant for the database yields none.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class DateParameter : ReportParameter
    {
        public DatePeriodTypeOLD PeriodType { get; set; }

        public override DbParameter[] GetDbParameters(DbCommand command)
        {
            if (IsForDatabase)
            {
                // When the check fails, DbParameterNames is replaced by the single Name, and the
                // change stays on the object.
                if (!CheckParameterNamesLength(1))
                {
                    DbParameterNames = new[] { Name };
                }

                // A null Value gives one default DateTime per name, sent as "0001-01-01T00:00:00";
                // the loop stops at the shorter array.
                var values = Value == null ? new DateTime[DbParameterNames.Length] : (DateTime[])Value;
                List<DbParameter> dbParameterList = new List<DbParameter>();

                for (int i = 0; i < DbParameterNames.Length && i < values.Length; i++)
                {
                    dbParameterList.Add(command.CreateParameter());
                    dbParameterList[i].ParameterName = DbParameterNames[i];
                    dbParameterList[i].Value = values[i].ToString("yyyy-MM-ddTHH:mm:ss");
                }

                return dbParameterList.ToArray();
            }
            else
            {
                return new DbParameter[0];
            }
        }
    }
}
