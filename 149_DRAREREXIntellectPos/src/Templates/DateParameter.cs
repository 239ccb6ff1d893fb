/*
 * Turns a date-range value into one database parameter per configured name, pairing names and
 * dates by position.
 */
using DRAREREX.Intellect.Pos.Templates;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace DRAREREX.Intellect.Pos.Templates
{
    class DateParameter : ReportParameter
    {
        public DatePeriodTypeOLD PeriodType { get; set; }

        public override DbParameter[] GetDbParameters(DbCommand command)
        {
            if (IsForDatabase)
            {
                // With no names configured, DbParameterNames is overwritten with the single name
                // Name, and that change persists on the object.
                if (!CheckParameterNamesLength(1))
                {
                    DbParameterNames = new[] { Name };
                }

                // A null Value yields default DateTime values, one per name; a non-null Value that
                // is not a DateTime[] makes this cast throw.
                var dates = Value == null ? new DateTime[DbParameterNames.Length] : (DateTime[])Value;
                var dbParams = new List<DbParameter>();
                // Stops at the shorter of the two arrays: names {from, to} with a one-date array
                // emit only from.
                for (int i = 0; i < DbParameterNames.Length && i < dates.Length; ++i)
                {
                    dbParams.Add(command.CreateParameter());
                    dbParams[i].ParameterName = DbParameterNames[i];
                    dbParams[i].Value = dates[i];
                }
                return dbParams.ToArray();
            }
            return new DbParameter[]{};
        }
    }
}
