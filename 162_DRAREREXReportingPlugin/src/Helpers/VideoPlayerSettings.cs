/*
 * Holds video player connection settings in a process-wide static dictionary filled once by the
 * static constructor. That constructor creates the settings table if needed and loads every row.
 * It then falls back to a web port from the Intellect database and a default host. Update writes
 * all four values to the table and then mirrors them into the dictionary. The read-only properties
 * serve values from the dictionary, with "" for missing keys. The password is stored in base64 and
 * decoded on read.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    public class VideoPlayerSettings
    {
        /// <summary>
        /// Keyed by "Host", "Port", "User" and "Password"; shared by every caller in the process.
        /// </summary>
        private static Dictionary<string, string> _settings;

        /// <summary>
        /// Таблица с настройками
        /// </summary>
        private class QueryResult
        {
            /// <summary>
            /// Параметр
            /// </summary>
            public string PropertyNames { get; set; }
            /// <summary>
            /// Значение
            /// </summary>
            public string PropertyValuesString { get; set; }
        }

        /// <summary>
        /// Runs once, before first use of the type; an exception here leaves the type unusable
        /// (TypeInitializationException on every later access).
        /// </summary>
        static VideoPlayerSettings()
        {
            string sqlString;
            //Создания таблицы с настройками
            using (var Report_DB = new DRAREREX_DBContext(DBSettings.ReportSystemDB))
            {
                //Создаем таблицу настройек
                sqlString =
@"IF NOT EXISTS (SELECT * FROM dbo.sysobjects where id = OBJECT_ID(N'[dbo].[VideoPlayerSettings]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)
                                    CREATE TABLE [dbo].[VideoPlayerSettings](
	                                    [PropertyNames] [nvarchar](50) NOT NULL,
	                                    [PropertyValuesString] [nvarchar](255) NOT NULL
                                    ) ON [PRIMARY]";

                // The IF NOT EXISTS guard makes this a no-op once the table exists.
                Report_DB.Database.ExecuteSqlCommand(sqlString);


                sqlString = @"SELECT PropertyNames, PropertyValuesString FROM VideoPlayerSettings";
                // The table has no key constraint; a duplicate PropertyNames row makes
                // ToDictionary throw.
                _settings = Report_DB.Database.SqlQuery<QueryResult>(sqlString).ToDictionary(r => r.PropertyNames, r => r.PropertyValuesString);
            }


            //Если не нашли порт, то ищем его в IntellectDB
            using (var DRAREREX_DB = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // The port is looked up only when no row supplied one; the first non-null web_port
                // is taken.
                if (!_settings.ContainsKey("Port"))
                {
                    //Если порт не найден, то ищем его в IntellectDB
                    sqlString = "select web_port from OBJ_HTTP";

                    var port = DRAREREX_DB.Database.SqlQuery<int?>(sqlString).FirstOrDefault(s => s.HasValue);
                    if (!port.HasValue)
                    {
                        // Port stays absent, so Port and Url return "" and the error text is left
                        // for callers.
                        ErrorMessage = SharpShooterMultiLanguage.GetInstance().GetString("Messages", "ErrorWebHttpNotFound");
                    }
                    else
                    {
                        _settings["Port"] = port.ToString();
                    }
                }

                if (!_settings.ContainsKey("Host"))
                {
                    // The default host is used only in memory and is not written to the table.
                    _settings["Host"] = "http://localhost";
                }
            }
        }

        public static void Update(string host, string user, string password, string port)
        {
            // The password is stored as base64 of its UTF-8 bytes, e.g. "abc" becomes "YWJj".
            var encPass = EncodingForBase64.EncodeBase64(Encoding.UTF8, password);
            using (var Report_DB = new DRAREREX_DBContext(DBSettings.ReportSystemDB))
            {
                string sqlString;

                // Host and Port use a check-then-update-or-insert statement. User and Password use
                // a plain UPDATE when the key was known, and an INSERT otherwise.
                sqlString = _settings.ContainsKey("Host")
                                ? "IF EXISTS (SELECT * FROM VideoPlayerSettings WHERE PropertyNames=@name) UPDATE VideoPlayerSettings SET  PropertyValuesString = @value where PropertyNames=@name ELSE INSERT INTO VideoPlayerSettings (PropertyNames, PropertyValuesString) VALUES(@name,@value)"
                                : "INSERT INTO VideoPlayerSettings (PropertyNames, PropertyValuesString) VALUES(@name,@value)";
                Report_DB.Database.ExecuteSqlCommand(sqlString, new SqlParameter("@name", "Host"), new SqlParameter("@value", host ?? string.Empty));

                sqlString = _settings.ContainsKey("Port")
                                ? "IF EXISTS (SELECT * FROM VideoPlayerSettings WHERE PropertyNames=@name) UPDATE VideoPlayerSettings SET  PropertyValuesString = @value where PropertyNames=@name ELSE INSERT INTO VideoPlayerSettings (PropertyNames, PropertyValuesString) VALUES(@name,@value)"
                                : "INSERT INTO VideoPlayerSettings (PropertyNames, PropertyValuesString) VALUES(@name,@value)";
                Report_DB.Database.ExecuteSqlCommand(sqlString, new SqlParameter("@name", "Port"), new SqlParameter("@value", port ?? string.Empty));

                sqlString = _settings.ContainsKey("User")
                                ? "UPDATE VideoPlayerSettings SET  PropertyValuesString = @value where PropertyNames=@name"
                                : "INSERT INTO VideoPlayerSettings (PropertyNames, PropertyValuesString) VALUES(@name,@value)";
                Report_DB.Database.ExecuteSqlCommand(sqlString, new SqlParameter("@name", "User"), new SqlParameter("@value", user ?? string.Empty));

                sqlString = _settings.ContainsKey("Password")
                                ? "UPDATE VideoPlayerSettings SET  PropertyValuesString = @value where PropertyNames=@name"
                                : "INSERT INTO VideoPlayerSettings (PropertyNames, PropertyValuesString) VALUES(@name,@value)";
                Report_DB.Database.ExecuteSqlCommand(sqlString, new SqlParameter("@name", "Password"), new SqlParameter("@value", encPass ?? string.Empty));

                // The dictionary changes only after all four writes succeed. Null arguments go to
                // the table as "" but are stored here as null, so Host returns null until the next
                // load.
                _settings["Host"] = host;
                _settings["Port"] = port;
                _settings["User"] = user;
                _settings["Password"] = encPass;
            }
        }
        /// <summary>
        /// Хост видеоплеера
        /// </summary>
        public static string Host
        {
            get
            {
                if (!_settings.ContainsKey("Host"))
                {
                    return "";
                }
                return _settings["Host"];
            }
        }
        /// <summary>
        /// Порт видеоплеера
        /// </summary>       
        public static string Port
        {
            get
            {
                if (!_settings.ContainsKey("Port"))
                {
                    return "";
                }
                return _settings["Port"];
            }
        }
        /// <summary>
        /// Полный URL видеоплеера
        /// </summary>
        public static string Url
        {
            get
            {
                if (!_settings.ContainsKey("Host") ||
                    !_settings.ContainsKey("Port"))
                {
                    return "";
                }
                return _settings["Host"] + ":" + _settings["Port"];
            }
        }
        /// <summary>
        /// Логин
        /// </summary>
        public static string Login
        {
            get
            {
                if (!_settings.ContainsKey("User"))
                {
                    return "";
                }
                return _settings["User"];
            }
        }
        /// <summary>
        /// Пароль
        /// </summary>
        public static string Password
        {
            get
            {
                if (!_settings.ContainsKey("Password"))
                {
                    return "";
                }
                // Reverses the base64 encoding applied in Update.
                return EncodingForBase64.DecodeBase64(Encoding.UTF8, _settings["Password"]);
            }
        }

        /// <summary>
        /// Set only by the static constructor when no port is found; otherwise null.
        /// </summary>
        public static string ErrorMessage { get; set; }
    }
}
