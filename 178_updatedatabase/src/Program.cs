/*
 * Runs a SQL script, or drops a database, on a SQL Server reached over OLE DB, taking the
 * connection string from a native lookup keyed by the first command-line argument. Main removes
 * the catalog from that string so the connection opens without one. It then builds the SQL text,
 * either the script prefixed by USE or a USE MASTER plus DROP DATABASE, and creates the database
 * if it is missing and sets server-side options. Finally it splits the text on GO lines and runs
 * each batch in order. Every step goes into an in-memory list through AddLog, and the finally
 * block appends that list to a log file even after an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace update_database
{
    static class Program
    {
        /// <summary>
        /// Native export that writes its result into the supplied StringBuilder; the key is
        /// marshalled as an ANSI string.
        /// </summary>
        [DllImport("cs.dll", EntryPoint = "GetData2")]
        static extern void GetData([MarshalAs(UnmanagedType.LPStr)]string value, StringBuilder str);
	    [DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
		static extern void OutputDebugString(string lpOutputString);
		public static string Get(string value)
		{
            // The builder's capacity of 10 240 characters is the buffer size handed to the native
            // call to write into.
            StringBuilder v = new StringBuilder(1024 * 10);
            GetData(value, v);
            return v.ToString();
		}
		/// <summary>
		/// The list entry keeps the message as given with a timestamp, while the debugger copy has
		/// CR and LF turned into spaces so a multi-line SQL batch shows as one debug line.
		/// </summary>
		private static void AddLog(List<string> lst, string message)
		{
			string txt = string.Format("[{0}]: {1}", DateTime.Now, message);
			lst.Add(txt);
			message = message.Replace('\r', ' ');
			message = message.Replace('\n', ' ');
			txt = string.Format("UPDATE_DATABASE.EXE : {0}", message);
			OutputDebugString(txt);
		}
		private static void SaveLog(List<string> lst)
		{
			try
			{
				using (FileStream fs = new FileStream(Path.ChangeExtension(Application.ExecutablePath, "log"), FileMode.Append))
				{
					TextWriter tw = new StreamWriter(fs);
					foreach (string str in lst)
					{
						tw.WriteLine(str);
					}
					// Disposing the writer flushes its buffered text before the stream is closed.
					tw.Dispose();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Source + Environment.NewLine + ex.Message);
			}
		}
		/// <summary>
		/// Rebuilds the connection string with any Password or Pwd value replaced by asterisks, so
		/// log lines never carry the secret.
		/// </summary>
		private static string MaskConnectionString(string connectionstring)
		{
			OleDbConnectionStringBuilder masked = new OleDbConnectionStringBuilder(connectionstring);
			foreach (string key in new string[] { "Password", "Pwd" })
			{
				if (masked.ContainsKey(key))
				{
					masked[key] = "*****";
				}
			}
			return masked.ConnectionString;
		}

        private static string DELETE_OPERATION = "--delete";
        [STAThread]
        static void Main()
        {
		    // Element 0 is the executable path, so three elements means two user arguments.
		    string[] args = Environment.GetCommandLineArgs();
		    if (args == null || args.Length < 3)
		    {
                string warning = string.Format(
                    "{1}{0}" +
                    "Need command line arguments!{0}" +
                    " -   \"first\" - drarerex regitry key name for database (data for Intellect,titles for Subtitles,pos for POS etc){0}" +
                    " -   \"second\" - SQL script file or operation ({2}){0}" +
                    "Examples:{0}" +
                    "     {1} \"data\" \"tables.sql\"{0}" +
                    "     {1} \"data\" \"{2}\""
                    , Environment.NewLine
                    , Path.GetFileName(Application.ExecutablePath).ToLower()
                    , DELETE_OPERATION);
                MessageBox.Show(warning, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			    return;
		    }
            List<string> log = new List<string>();
            AddLog(log, "Start");
			AddLog(log, "CurrentDirectory : " + Environment.CurrentDirectory);
			AddLog(log, "Command line : " + Environment.CommandLine);
            // First argument selects the connection string; second is a script path or the delete
            // keyword.
            string itvregkeyname = args[1];
			string sqlfilename = args[2];
			bool isCreateOperation = false;
			try
			{
				string sqlconnectionstring = Get(itvregkeyname);
				OleDbConnectionStringBuilder connectionstring = new OleDbConnectionStringBuilder(sqlconnectionstring);
                AddLog(log, "Original connection string: " + MaskConnectionString(connectionstring.ConnectionString));
				const string dbkey = "Initial Catalog";
				string dbname = string.Empty;
				if (connectionstring.ContainsKey(dbkey))
				{
                    dbname = connectionstring[dbkey].ToString();
					// Removing the catalog makes the connection open without a database, which
					// lets the code create or drop that database itself.
					connectionstring.Remove(dbkey);
				}
				string sqlcode = string.Empty;
				if (sqlfilename != DELETE_OPERATION)
				{
					string[] lines = File.ReadAllLines(sqlfilename);
					foreach (string line in lines)
					{
						string txt = line;
						// Only truly empty lines are dropped; lines of spaces are kept.
						if (txt != string.Empty)
						{
							sqlcode += txt + Environment.NewLine;
						}
					}
                    List<Regex> regexReplacements = new List<Regex>();
                    foreach (Regex regex in regexReplacements)
                    {
                        sqlcode = regex.Replace(sqlcode, "");
                    }
					if (!string.IsNullOrEmpty(dbname))
					{
						// Prepended as its own batch followed by GO; the USE switches the session,
						// so the script then executes in that database while the connection
						// itself has no catalog.
						sqlcode = string.Format("USE [{0}]{1}GO{1}", dbname.Replace("]", "]]"), Environment.NewLine) + sqlcode;
					}
					// Set only on the script path, so the CREATE DATABASE step below never runs
					// for a delete.
					isCreateOperation = true;
				}
				else if (!string.IsNullOrEmpty(dbname))
				{
				    // With no catalog in the connection string, a delete leaves the SQL text empty
				    // and no batch runs.
				    sqlcode = string.Format("USE MASTER{1}GO{1}DROP DATABASE [{0}]{1}", dbname.Replace("]", "]]"), Environment.NewLine);
				}
				using (OleDbConnection conn = new OleDbConnection(connectionstring.ConnectionString))
				{
                    AddLog(log, "Using connection string: " + MaskConnectionString(connectionstring.ConnectionString));
                    AddLog(log, "Open database...");
                    conn.Open();
					if (isCreateOperation && !string.IsNullOrEmpty(dbname))
					{
						// The quote doubling and bracket doubling protect the name in its two
						// contexts: the N'' string literal and the [] identifier.
						string cmdtxt = string.Format("IF DB_ID (N'{0}') IS NULL CREATE DATABASE [{1}]", dbname.Replace("'", "''"), dbname.Replace("]", "]]"));
						using (OleDbCommand cmd = new OleDbCommand(cmdtxt, conn))
						{
                            AddLog(log, "SQL : " + cmdtxt);
						    // Zero means the command waits without a time limit.
						    cmd.CommandTimeout = 0;
                            AddLog(log, "Executing command...");
                            cmd.ExecuteNonQuery();
						}
					}
					// Runs on both paths, so on a delete it runs before the DROP batch.
					string parameterstxt = string.Format("ALTER DATABASE [{0}] SET AUTO_SHRINK ON", dbname.Replace("]", "]]"));
					using (OleDbCommand cmd = new OleDbCommand(parameterstxt, conn))
					{
                        AddLog(log, "SQL : " + parameterstxt);
                        cmd.CommandTimeout = 0;
                        AddLog(log, "Executing command...");
                        cmd.ExecuteNonQuery();
					}
					string collationtxt = "SELECT SERVERPROPERTY ('Collation') as collation";
					string collation = string.Empty;
					using (OleDbCommand cmd = new OleDbCommand(collationtxt, conn))
					{
                        AddLog(log, "SQL : " + collationtxt);
                        AddLog(log, "Executing command...");
						using (OleDbDataReader reader = cmd.ExecuteReader()) 
						{
							while (reader.Read())
							{
								// If several rows came back the last one would win; with none,
								// collation stays empty and the next check is false.
								collation = reader.GetString(0);
							}
							reader.Close();
						}
					}
					// When the server collation is Turkish, the database gets a Latin1 collation
					// instead.
					if (collation.Contains("Turkish_"))
					{
						string setcollationtxt = string.Format("ALTER DATABASE [{0}] COLLATE Latin1_General_100_CI_AS", dbname.Replace("]", "]]"));
						using (OleDbCommand cmd = new OleDbCommand(setcollationtxt, conn))
						{
                            AddLog(log, "SQL : " + setcollationtxt);
                            cmd.CommandTimeout = 0;
                            AddLog(log, "Executing command...");
                            cmd.ExecuteNonQuery();
						}
					}
					// Batches are split only on a line that holds "GO" alone (after any spaces or tabs) and a newline; a GO with
					// trailing spaces, a comment or at end of file without a newline stays inside
					// the batch and is sent to the server as text.
					string[] sqlcodes = Array.FindAll(Regex.Split(sqlcode, "^[ \t]*GO" + Environment.NewLine, RegexOptions.Multiline), s => s != string.Empty);
					// Batches run in order with no transaction, so a failure stops the rest but
					// leaves earlier batches applied.
					foreach (string txt in sqlcodes)
					{
						using (OleDbCommand cmd = new OleDbCommand(txt, conn))
						{
                            AddLog(log, "SQL : " + txt);
                            cmd.CommandTimeout = 0;
                            AddLog(log, "Executing command...");
                            cmd.ExecuteNonQuery();
                        }
					}
				}
			}
			catch (Exception exp)
			{
			    // Any failure is only logged; the finally block still writes the log.
			    AddLog(log,"Error Source : " + exp.Source);
				AddLog(log,"Error Message : " + exp.Message);
			}
			finally
			{
                AddLog(log, "Finish!");
			    SaveLog(log);
			}
        }

    }
}
