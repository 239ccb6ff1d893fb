/*
 * Prepares two SQL Server databases, an Intellect database and a separate Protocol database, to
 * work together. It links their servers both ways, creates the Protocol database and table, and
 * replaces the Intellect Protocol table with a synonym to the remote one. It also adds synonyms
 * and triggers on the Protocol side, copies old events across and drops the renamed table. OLE DB
 * style connection strings are parsed with OleDbConnectionStringBuilder and then given to
 * SqlConnection. Each public method opens its own connections, catches its own exceptions and
 * returns a localized, CRLF-terminated report. The methods depend on order:
 * CreateSynonymsIntToProt creates Protocol_old, MovieOldEvents reads it, and DropOldProtocolTable
 * removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.IO;

namespace RemoteProtocolConnector
{
    class UpdateDB
    {
        const string _createDB = @"if NOT EXISTS (SELECT * FROM sys.databases WHERE name = @name) BEGIN DECLARE @sql nvarchar(max); SET @sql = N'CREATE DATABASE ' + QUOTENAME(@name); EXEC(@sql) END";

        /// <summary>
        /// Looks up a linked server by name; the two statements below register it as product SQL
        /// Server and map every local login (locallogin NULL) to the given remote user and
        /// password.
        /// </summary>
        const string _check_links = @"select * from sys.servers where name = @server";
        const string _linkedserver_string = @"EXEC master.dbo.sp_addlinkedserver @server = @server, @srvproduct=N'SQL Server'";
        const string _linkedserverlogin_string = @"EXEC master.dbo.sp_addlinkedsrvlogin @rmtsrvname=@server,@useself=N'False',@locallogin=NULL,@rmtuser=@rmtuser,@rmtpassword=@rmtpassword";

        /// <summary>
        /// {0} is an already bracketed name such as [Protocol]; the drop runs only if a dbo object
        /// of type SN with that name exists, so the statement also succeeds when there is none.
        /// </summary>
        const string _dropSynonym = @"IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[dbo].{0}') and xtype = 'SN') BEGIN DROP SYNONYM [dbo].{0} END";
        /// <summary>
        /// {0} is empty or a bracketed server name with a trailing dot, {1} the database, {2} the
        /// bracketed object; e.g. ("[SRV2].", "ProtDB", "[Protocol]") gives CREATE SYNONYM
        /// [dbo].[Protocol] FOR [SRV2].[ProtDB].[dbo].[Protocol].
        /// </summary>
        const string _createSynonymTemplateString = @"CREATE SYNONYM [dbo].{2} FOR {0}[{1}].[dbo].{2}";

        /// <summary>
        /// Renames user table {0} to {1} only when it exists; with Protocol and Protocol_old this
        /// frees the name Protocol for the synonym created afterwards.
        /// </summary>
        const string _checkCreatedAndRenameTable = @"IF(EXISTS(SELECT id FROM [dbo].[sysobjects] WHERE id=OBJECT_ID(N'{0}')AND xtype=N'U')) begin EXEC sp_rename '[{0}]', '{1}'; end";

        /// <summary>
        /// Bracketed Intellect object names; each gets a synonym of the same name in the Protocol
        /// database.
        /// </summary>
        static readonly string[] _protocol_to_intellect_synonyms = { "[wt_device_insert]", "[wt_pass_insert]", "[wt_get_time]", "[wt_get_date]", "[v_DEFAULT_ACTION]", "[wt_device_region]" };

        /// <summary>
        /// A relative path, so File.Exists and ReadAllText resolve it against the process working
        /// directory.
        /// </summary>
        public const string _intPostUpdateSqlPath = @"..\Modules\IntellectPostUpdate.sql";
        /// <summary>
        /// "English" selects the plain resource keys; any other value selects the keys prefixed
        /// with Ru.
        /// </summary>
        private string language {get; set; }
        public UpdateDB(string lang) { language = lang; }

        private string getResourcesString(string resourceString)
        {
            // Uses the key as given for English and "Ru" + key otherwise (CreateDB_Ok becomes
            // RuCreateDB_Ok), then appends CRLF so reports concatenate line by line.
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("RemoteProtocolConnector.Resources.Resources",
            typeof(Form1).Assembly);
            return string.Format("{0}\r\n", rm.GetString(language == "English" ? resourceString : "Ru" + resourceString));
        }

        /// <summary>
        /// Parses the string so keys such as initial catalog, user id and password can be read and
        /// changed by name.
        /// </summary>
        private OleDbConnectionStringBuilder stringToOleDbCS(string sourceConnectionString)
        {
            return new OleDbConnectionStringBuilder(sourceConnectionString);
        }

        /// <summary>
        /// Returns a single message and creates nothing when either string is null or both point at
        /// the same instance. Otherwise it links Intellect to Protocol and then Protocol to
        /// Intellect, and each direction reports separately, so a failure in the first does not
        /// stop the second.
        /// </summary>
        public string CreateLinks(string intellectСonnectionString, string protocolConnectionString, bool reverseConnect)
        {
            if (intellectСonnectionString == null || protocolConnectionString == null)
            {
                return getResourcesString("ServConnFail_ConnStringEmpty");
            }

            OleDbConnectionStringBuilder intellectCS = stringToOleDbCS(intellectСonnectionString);
            OleDbConnectionStringBuilder protocolCS = stringToOleDbCS(protocolConnectionString);

            if(AreSameSQLInstance(intellectCS, protocolCS))
            {
                return getResourcesString("ConnectNoRequired");
            }

            string messages = createLink(intellectCS, protocolCS); 
            messages += createLink(protocolCS, intellectCS);

            return messages;
        }
       
        /// <summary>
        /// Compares upper-cased Data Source values and also treats (local) on one side and this
        /// computer's name on the other as equal; on machine SRV1, "(local)" and "srv1" match,
        /// while "SRV1\SQLEXPRESS" and "(local)" do not.
        /// </summary>
        static bool AreSameSQLInstance(OleDbConnectionStringBuilder ICS, OleDbConnectionStringBuilder PCS)
        {
            string currentPC = SystemInformation.ComputerName.ToUpper();
            string ICSDataSource = ICS.DataSource.ToUpper();
            string PCSDataSource = PCS.DataSource.ToUpper();
            return (ICSDataSource == PCSDataSource) 
                || (PCSDataSource == "(LOCAL)" && ICSDataSource == currentPC) 
                || (PCSDataSource == currentPC && ICSDataSource == "(LOCAL)");
        }

        /// <summary>
        /// Creates the database if it is absent and then rewrites the caller's string so its
        /// initial catalog is the trimmed DBName. In that database it runs the CREATE TABLE
        /// [dbo].[PROTOCOL] batch from the post-update script. The ref string changes only after
        /// the database statement succeeds.
        /// </summary>
        public string CreateProtocolDB(ref string protocolConnectionString, string DBName)
        {
            string messages = "";

            try
            {
                OleDbConnectionStringBuilder protocolCS = stringToOleDbCS(protocolConnectionString);

                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = protocolCS.ConnectionString;
                    conn.Open();

                    SqlCommand command = new SqlCommand(_createDB, conn);
                    command.Parameters.AddWithValue("@name", DBName.Trim());
                    command.ExecuteNonQuery();
                    // The same command object is reused for the script batch, which has no @name
                    // parameter.
                    command.Parameters.Clear();
                    messages = getResourcesString("CreateDB_Ok");
                    // Sets or adds the catalog key so the reconnection below opens the new
                    // database rather than the login's default one.
                    if (protocolCS.ContainsKey("initial catalog"))
                    {
                        protocolCS["initial catalog"] = DBName.Trim();
                    }
                    else
                    {
                        protocolCS.Add("initial catalog", DBName.Trim());
                    }
                    // ConnectionString cannot be changed on an open SqlConnection, so it is closed
                    // before being reassigned.
                    conn.Close();

                    conn.ConnectionString = protocolCS.ConnectionString;
                    protocolConnectionString = protocolCS.ConnectionString;
                    conn.Open();
                    //Если указан файл с запросом на создание таблицы Protocol, то выполняем его.
                    if (File.Exists(_intPostUpdateSqlPath))
                    {
                        // Splits the script at whitespace followed by GO, because GO is a batch
                        // separator that SqlCommand does not accept, and keeps the first batch
                        // that creates PROTOCOL. If no batch matches, CommandText is null and
                        // ExecuteNonQuery throws into the catch.
                        command.CommandText = Regex.Split(File.ReadAllText(_intPostUpdateSqlPath),
                                                            @"\s[Gg][Oo]").FirstOrDefault(s => s.Contains("CREATE TABLE [dbo].[PROTOCOL]"));
                        command.ExecuteNonQuery();
                        messages += getResourcesString("CreateProtocolTable_Ok");
                    }
                    else
                    {
                        messages += getResourcesString("CreateProtocolTable_NoScript");
                    }
                }
            }
            catch (Exception ex)
            {
                messages += ex.Message + "\r\n";
            }

            return messages;
        }

        /// <summary>
        /// Works on the Intellect database and first renames an existing Protocol table to
        /// Protocol_old. When the Protocol string names a database, it replaces any [Protocol]
        /// synonym with one that points at that database's Protocol table. The target is prefixed
        /// with the Protocol server name unless both are on the same instance.
        /// </summary>
        public string CreateSynonymsIntToProt(string intellectСonnectionString, string protocolConnectionString)
        {
            string messages = "";

            if(intellectСonnectionString == null || protocolConnectionString == null)
            {
                return getResourcesString("ServConnFail_ConnStringEmpty");
            }

            OleDbConnectionStringBuilder intellectCS = stringToOleDbCS(intellectСonnectionString);
            OleDbConnectionStringBuilder protocolCS = stringToOleDbCS(protocolConnectionString);

            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = intellectCS.ConnectionString;
                    conn.Open();

                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        SqlCommand command = new SqlCommand(string.Format(_checkCreatedAndRenameTable, "Protocol", "Protocol_old"), conn);
                        command.ExecuteNonQuery();

                        // "NULL" marks a missing catalog; with no target database only the rename
                        // happens.
                        string protocolInstance = (protocolCS.ContainsKey("initial catalog")) ? protocolCS["initial catalog"].ToString() : "NULL";

                        if (protocolInstance != "NULL")
                        {
                            command.CommandText = string.Format(_dropSynonym, "[Protocol]");
                            command.ExecuteNonQuery();
                            messages = getResourcesString("DropOldIntellectSynonyms_ok");

                            // Closing brackets are doubled so that names containing ] stay valid
                            // inside [...] quoting.
                            command.CommandText = string.Format(_createSynonymTemplateString, AreSameSQLInstance(intellectCS, protocolCS) ? "" : "[" + protocolCS.DataSource.Replace("]", "]]") + "].", 
                                                                protocolInstance.Replace("]", "]]"), "[Protocol]");
                            command.ExecuteNonQuery();
                            messages += getResourcesString("CreateNewSynonymsInIntellect_ok");
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                messages += ex.Message + " \r\n";
            }
            
            return messages;
        }

        /// <summary>
        /// Needs intellecttriggers.wta in the working directory. On the Protocol database it drops
        /// and recreates a synonym for each listed Intellect object, adding one drop message per
        /// name. It then runs every script batch that mentions tr_protocol_insert_events, even when
        /// the synonyms were skipped for lack of a catalog.
        /// </summary>
        public string CreateSynonymsProtocolToIntellect(string intellectСonnectionString, string protocolConnectionString)
        {
            string messages = "";

            if (!File.Exists("intellecttriggers.wta"))
            {
                return getResourcesString("IntellectTrigersNotFound");
            }

            if (intellectСonnectionString == null || protocolConnectionString == null)
            {
                return getResourcesString("ServConnFail_ConnStringEmpty");
            }

            OleDbConnectionStringBuilder intellectCS = stringToOleDbCS(intellectСonnectionString);
            OleDbConnectionStringBuilder protocolCS = stringToOleDbCS(protocolConnectionString);

            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = protocolCS.ConnectionString;
                    conn.Open();
                    SqlCommand command = new SqlCommand("", conn);

                    string intellectInstance = (intellectCS.ContainsKey("initial catalog")) ? intellectCS["initial catalog"].ToString() : "NULL";

                    if (intellectInstance != "NULL")
                    {
                        foreach (string synonims_name in _protocol_to_intellect_synonyms)
                        {
                            // The drop comes first because CREATE SYNONYM fails when the name
                            // already exists.
                            command.CommandText = string.Format(_dropSynonym, synonims_name);
                            command.ExecuteNonQuery();
                            messages += getResourcesString("DropOldProtocolSynonyms_ok");

                            command.CommandText = string.Format(_createSynonymTemplateString, AreSameSQLInstance(intellectCS, protocolCS) ? "" : "[" + intellectCS.DataSource.Replace("]", "]]") + "].",
                                                                intellectInstance.Replace("]", "]]"), synonims_name);
                            command.ExecuteNonQuery();
                        }
                        messages += getResourcesString("CreateNewSynonymsInProtocol_ok");
                    }

                    string intellectTriggers = File.ReadAllText("intellecttriggers.wta");
                    // Uses the same GO splitting as the post-update script; batches without the
                    // trigger name are ignored.
                    string[] triggers = Regex.Split(intellectTriggers,@"\s[Gg][Oo]");

                    List<string> geventTr = triggers.Where(s => s.Contains("tr_protocol_insert_events")).ToList();

                    foreach (string tr in geventTr)
                    {
                        command.CommandText = tr;
                        command.ExecuteNonQuery();
                    }
                    messages += getResourcesString("CreateTriggerInProtocol_ok");
                }
            }
            catch (Exception ex)
            {
                messages += ex.Message + " \r\n";
            }

            return messages;
        }

        /// <summary>
        /// Copies every row of Protocol_old into Protocol over the Intellect connection. Meanwhile
        /// the triggers on the Protocol database's Protocol table are disabled so the copy raises
        /// no new events. The finally block re-enables them whether or not the copy succeeds, and
        /// its message is placed before the copy's exception text. If disabling fails, neither the
        /// copy nor the re-enable runs.
        /// </summary>
        public string MovieOldEvents(string intellectCS, string protocolCS, int timeout)
        {
            OleDbConnectionStringBuilder intellect_CS = stringToOleDbCS(intellectCS);
            OleDbConnectionStringBuilder protocol_CS = stringToOleDbCS(protocolCS);

            string messages = "";

            try
            {
                //Отключаем trigger, чтоб не плодил лишние эвенты при переносе строк
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = protocol_CS.ConnectionString;
                    conn.Open();
                    SqlCommand command = new SqlCommand("DISABLE TRIGGER all on Protocol", conn);
                    command.ExecuteNonQuery();
                    conn.Close();
                }
                messages += getResourcesString("TriggerDeactivate");

                try
                {
                    using (SqlConnection conn = new SqlConnection())
                    {
                        conn.ConnectionString = intellect_CS.ConnectionString;
                        conn.Open();
                        //Небольшой запрос на перенос эвентов
                        //Шаблон запроса
                        string multiRec = @"insert into Protocol ({0}) select {0} from Protocol_old";
                        //Столбцы
                        string columns = "[objtype], [objid], [action], [region_id], [param0],[param1], [param2], [param3], [user_param_double], [date], [time], [time2], [owner], [pk]";
                        // The same 14 columns, pk included, are named on both sides, so both
                        // tables must have them and the original keys are carried over;
                        // CommandTimeout is in seconds, and 0 means no limit.
                        SqlCommand command = new SqlCommand(string.Format(multiRec, columns), conn)
                        {
                            CommandTimeout = timeout
                        };
                        command.ExecuteNonQuery();
                        conn.Close();
                    }
                    messages += getResourcesString("MovieEvents");
                }
                finally
                {
                    using (SqlConnection conn = new SqlConnection())
                    {
                        conn.ConnectionString = protocol_CS.ConnectionString;
                        conn.Open();
                        SqlCommand command = new SqlCommand("ENABLE TRIGGER all on Protocol", conn);
                        command.ExecuteNonQuery();
                    }
                    messages += getResourcesString("TriggerActivate");
                }
            }
            catch (Exception ex)
            {
                messages += ex.Message + " \r\n";
            }
            return messages;
        }

        /// <summary>
        /// Drops Protocol_old on the Intellect database; if the table is missing, the server's
        /// error text becomes the report.
        /// </summary>
        public string DropOldProtocolTable(string intellectCS)
        {
            OleDbConnectionStringBuilder intellectCSs = stringToOleDbCS(intellectCS);
            string messages = "";

            //Выполним запрос на удаление таблицы Protocol_old
            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = intellectCSs.ConnectionString;
                    conn.Open();
                    SqlCommand command = new SqlCommand("drop table Protocol_old", conn);
                    command.ExecuteNonQuery();
                }
                messages += getResourcesString("DropOldProtocolTable");
            }
            catch (Exception ex)
            {
                messages += ex.Message + " \r\n";
            }

            return messages;
        }

        /// <summary>
        /// Runs on primaryDB's server. If sys.servers has no entry named after targetDB's Data
        /// Source, it adds a linked server with that name and maps local logins to targetDB's user
        /// id and password. An existing link is left unchanged and is still reported with
        /// Connection_ok, formatted with both data sources.
        /// </summary>
        private string createLink(OleDbConnectionStringBuilder primaryDB, OleDbConnectionStringBuilder targetDB)
        {
            string messages = "";
            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = primaryDB.ConnectionString;
                    conn.Open();

                    //Проверяем, есть ли уже такая связь
                    SqlCommand command = new SqlCommand(_check_links, conn);
                    command.Parameters.AddWithValue("@server", targetDB.DataSource);

                    if (!command.ExecuteReader().HasRows)
                    {
                        // The reader returned by ExecuteReader stays open on the connection, so
                        // the connection is reopened before the next commands.
                        conn.Close();
                        conn.Open();
                        //Если ее нет, то создаем связь между БД
                        command = new SqlCommand(_linkedserver_string, conn);
                        command.Parameters.AddWithValue("@server", targetDB.DataSource);
                        command.ExecuteNonQuery();

                        // A key missing from the target string is passed as DBNull.Value, which
                        // reaches sp_addlinkedsrvlogin as SQL NULL.
                        object userid = (targetDB.ContainsKey("user id")) ? (object)targetDB["user id"].ToString() : DBNull.Value;
                        object password = (targetDB.ContainsKey("password")) ? (object)targetDB["password"].ToString() : DBNull.Value;

                        command = new SqlCommand(_linkedserverlogin_string, conn);
                        command.Parameters.AddWithValue("@server", targetDB.DataSource);
                        command.Parameters.AddWithValue("@rmtuser", userid);
                        command.Parameters.AddWithValue("@rmtpassword", password);
                        command.ExecuteNonQuery();
                    }
                }
                messages += string.Format(getResourcesString("Connection_ok"), primaryDB.DataSource, targetDB.DataSource);
            }
            catch (Exception ex)
            {
                messages += ex.Message + " \r\n";
            }
            return messages;
        }

    }
}
