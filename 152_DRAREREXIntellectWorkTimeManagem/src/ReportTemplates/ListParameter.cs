/*
 * Builds one database parameter from a list by joining its items with commas, so {3, 7, 12} is
 * sent as "3,7,12". A null Value becomes DBNull, and an empty array becomes an empty string.
 * Unlike the date and time parameters, it reads DbParameterNames without overwriting it.
 */
using System;
using System.Data.Common;
using System.Linq;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class ListParameter : ReportParameter
    {
        public override DbParameter[] GetDbParameters(DbCommand command)
        {
            if (!IsForDatabase)
            {
                return new DbParameter[0];
            }

            var name = Name;
            if (CheckParameterNamesLength(1))
            {
                name = DbParameterNames[0];
            }

            var parameter = command.CreateParameter();
            parameter.ParameterName = name;

            if (Value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else if (Value is int[])
            {
                parameter.Value = String.Join(",", (int[])Value);
            }
            else
            {
                parameter.Value = String.Join(",", (string[])Value);
            }

            return new[] { parameter };
        }
    }
}
