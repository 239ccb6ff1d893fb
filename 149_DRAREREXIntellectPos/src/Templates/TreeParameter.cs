/*
 * Turns a tree selection held as a string[] into one database parameter whose value is the entries
 * joined by commas, e.g. {"1","2"} becomes "1,2", or DBNull when Value is null. Returns no
 * parameters when IsForDatabase is false.
 */
using System;
using System.Data.Common;

namespace DRAREREX.Intellect.Pos.Templates
{
    class TreeParameter : ReportParameter
    {

        public override DbParameter[] GetDbParameters(System.Data.Common.DbCommand command)
        {
            if (!IsForDatabase) return new DbParameter[0];

            var parameterName = Name;
            // Uses the first configured database name when CheckParameterNamesLength(1) accepts
            // it, otherwise the report parameter's Name.
            if (CheckParameterNamesLength(1))
                parameterName = DbParameterNames[0];

            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = parameterName;
            if (Value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = String.Join(",", (string[])Value);
            }
            return new[] { parameter };

        }

    }
}
