/*
 * Sends one value to the database under one name.
 */
using System;
using System.Data.Common;

namespace DRAREREX.Intellect.Pos.Templates
{
    class InputParameter : ReportParameter
    {
        public override DbParameter[] GetDbParameters(DbCommand command)
        {
            if (IsForDatabase)
            {
                var parameterName = Name;
                // Uses the first configured database name when one exists, else Name; any further
                // names are ignored.
                if (CheckParameterNamesLength(1))
                {
                    parameterName = DbParameterNames[0];
                }

                var dbParam = command.CreateParameter();
                dbParam.ParameterName = parameterName;                
                // A null Value goes out as DBNull so the procedure receives SQL NULL.
                dbParam.Value = (Value == null) ? DBNull.Value : Value;                

                return new DbParameter[] { dbParam };
            }
            return new DbParameter[]{};
        }
    }
}
