using System.Data.Common;

namespace DRAREREX.Reporting.Utility
{
    public static class ConnectionStringHelper
    {
        /// <summary>
        /// Drops the OLE DB provider keyword (e.g. "Provider=SQLOLEDB.1") so the string opens with
        /// SqlClient.
        /// </summary>
        public static string OleDBToSQLConnectionString(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            builder.Remove("Provider");
            return builder.ConnectionString;
        }

        /// <summary>
        /// Wraps an ADO.NET SqlClient connection string into an EntityClient one that names the
        /// model's metadata.
        /// </summary>
        public static string MakeEntityConnectionString(string adoConnectionString, string metadata)
        {
            var builder = new DbConnectionStringBuilder();
            builder["metadata"] = metadata;
            builder["provider"] = "System.Data.SqlClient";
            builder["provider connection string"] = adoConnectionString;
            return builder.ConnectionString;
        }
    }
}
