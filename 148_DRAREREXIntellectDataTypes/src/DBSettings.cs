/*
 * Reads nine connection strings from the application configuration, once, in the static
 * constructor. This runs the first time any DBSettings member is touched. Each value has its
 * `Provider=SQLOLEDB.1` clause removed and is then stored in a public static property. The
 * properties keep their setters, so later code can overwrite a value after loading, and every
 * reader sees the change.
 */
using System;
using System.Configuration;

namespace DRAREREX.Intellect.DataTypes
{
    public class DBSettings
    {
        public static string IntellectDB { get; set; }
        public static string PosDB { get; set; }
        public static string TrafficDB { get; set; }
		public static string IprexDB { get; set; }
        public static string ReportSystemDB { get; set; }
        public static string Heatmap { get; set; }
        public static string TSDB { get; set; }
        public static string PSIMDB { get; set; }
        public static string DtDB { get; set; }
        
        /// <summary>
        /// A missing entry makes the indexer return null. The type initializer then throws, and
        /// every later access to DBSettings fails, so all nine names must be configured.
        /// </summary>
        static DBSettings()
        {
            // The two Replace calls remove the provider clause whether it comes first and is
            // followed by a semicolon or comes last and is preceded by one. For example,
            // "Provider=SQLOLEDB.1;Data Source=x" becomes "Data Source=x". A clause in the middle,
            // as in "a;Provider=SQLOLEDB.1;b", becomes "a;b" through the first replace.
            // String.Replace matches case-sensitively, so other spellings of the clause stay in
            // the string.
            IntellectDB = ConfigurationManager.ConnectionStrings["IntellectDB"].ConnectionString
                .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            PosDB = ConfigurationManager.ConnectionStrings["PosDB"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            TrafficDB = ConfigurationManager.ConnectionStrings["TrafficDB"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
		    // The configuration key "lprex" differs from the property name, so both must be kept
		    // in step when renaming.
		    IprexDB = ConfigurationManager.ConnectionStrings["lprex"].ConnectionString
                .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            // The key here is "ReportSystemConnectionString", not the property name.
            ReportSystemDB = ConfigurationManager.ConnectionStrings["ReportSystemConnectionString"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            Heatmap = ConfigurationManager.ConnectionStrings["Heatmap"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            TSDB = ConfigurationManager.ConnectionStrings["TSDB"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            PSIMDB = ConfigurationManager.ConnectionStrings["PSIMDB"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
            DtDB = ConfigurationManager.ConnectionStrings["DtDB"].ConnectionString
                  .Replace("Provider=SQLOLEDB.1;", "").Replace(";Provider=SQLOLEDB.1", "");
        }
    }
}
