/*
 * Decides whether a plugin type may run by reading its LicenseAttribute and querying SQL Server
 * for a matching object registered under this machine's name. Types without the attribute, or with
 * an empty name, are allowed without any query. A static key set shared by all instances makes
 * each distinct verdict or SQL error message get logged only once per process. ConnectionString
 * must be set before IsAllowed runs for an attributed type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.Plugin.Licensing
{
    public sealed class LicenseValidator
    {
        private string _connectionString;
        private readonly string WEB_REPORT = "WEB_REPORT";

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// Used as a set: keys record messages already logged, and the values are always empty
        /// strings.
        /// </summary>
        private static readonly SortedList<string, string> _errorMessages = new SortedList<string, string>();

        public bool IsAllowed(Type plugin)
        {
            LicenseAttribute licenseAttribute = plugin.GetAttribute<LicenseAttribute>();
            // No licensing name means no restriction, so the database is not touched.
            if (licenseAttribute == null || string.IsNullOrEmpty(licenseAttribute.IntellectName))
                return true;

            // SqlConnection does not accept a Provider keyword, so the OLE DB provider segment is
            // cut out; "Provider=SQLOLEDB.1;Data Source=x" becomes "Data Source=x".
            string dbConnectionString = ConnectionString.Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            // For WEB_REPORT, the query looks for a web report owned by this machine; otherwise it
            // looks for a row in OBJ_<name> whose parent is such a web report. At each level, rows
            // flagged 1 are skipped. It returns one row holding 1 on a match, or no rows.
            string commandText = string.Format(licenseAttribute.IntellectName == WEB_REPORT ? @"
                                SELECT 1
                                WHERE EXISTS( SELECT * FROM [OBJ_WEB_REPORT] 
                                            WHERE parent_id = @parentId AND (flags IS NULL OR flags <> 1))" :
                                                                                                           @"
                                SELECT 1
                                WHERE EXISTS( SELECT * FROM [OBJ_{0}] AS item INNER JOIN
                                            [OBJ_WEB_REPORT] AS wr ON 
                                            item.parent_id = wr.id
                                            WHERE     wr.parent_id = @parentId AND
                                            (wr.flags IS NULL OR wr.flags <> 1) AND
                                            (item.flags IS NULL OR item.flags <> 1))",
                                     licenseAttribute.IntellectName);
            var command = new SqlCommand(commandText);
            // The machine name is the parent id, so the license is checked per host.
            command.Parameters.AddWithValue("@parentId", Environment.MachineName);
            using (var cn = new SqlConnection(dbConnectionString))
            {
                command.Connection = cn;
                try
                {
                    cn.Open();
                    using (DbDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        // With no rows, SingleOrDefault gives 0, so the verdict is false; a row
                        // holding 1 gives true.
                        bool isAllowed = reader.Cast<System.Data.IDataRecord>().Select(d => d.GetInt32(0)).SingleOrDefault() == 1;
                        string str = string.Format("{0}({1}) - {2}.", plugin.Name, licenseAttribute.IntellectName,
                                                   isAllowed ? "Allowed" : "Forbidden");
                        // The check is repeated inside the lock so each line, such as
                        // "MyPlugin(WEB_REPORT) - Allowed.", is added and logged only once.
                        if (!_errorMessages.ContainsKey(str))
                        {
                            lock (_errorMessages)
                            {
                                if (!_errorMessages.ContainsKey(str))
                                {
                                    _errorMessages.Add(str, string.Empty);
                                    Log.Info("License validator: {0}", str);
                                }
                            }
                        }
                        return isAllowed;
                    }
                }
                catch (SqlException exc)
                {
                    // SQL errors are deduplicated by message text in the same set, and the failing
                    // query is logged with them.
                    if (!_errorMessages.ContainsKey(exc.Message))
                    {
                        lock (_errorMessages)
                            if (!_errorMessages.ContainsKey(exc.Message))
                            {
                                _errorMessages.Add(exc.Message, string.Empty);
                                Log.Error("Check plugin's license problem.\n SqlCommand = '{0}'\nException:'{1}'",
                                          commandText, exc.Message);
                            }
                    }
                }
            }
            // Reached only after a SqlException, so a database error counts as forbidden; other
            // exceptions propagate.
            return false;
        }
    }
}
