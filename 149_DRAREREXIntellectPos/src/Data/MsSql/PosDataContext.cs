/*
 * Maps a LINQ to SQL DataContext onto the POS database and brings the database up to date.
 * UpdateDatabase runs a chain of embedded SQL scripts and stops at the first step that reports
 * false. Each script is loaded by getFromResources, cut into batches at GO separators and executed
 * by updateDatabase. The chain ends with updateFunctionDB, which inserts or updates titles taken
 * from Resources in analyze_function_replace. The other methods wrap stored procedures and one
 * scalar function: each passes its own MethodInfo to ExecuteMethodCall, so the attribute mapping
 * held in the shared static mappingSource chooses the database routine and the parameter types,
 * while the static dbVersionCode is compared with fAnalyzeVersion to decide whether the analysis
 * script must run again.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Reflection;
using DRAREREX.Logging;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using DRAREREX.Intellect.Pos.Properties;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	/// <summary>
	/// Provides access to POS database
	/// </summary>
	[Database(Name = "pos_x5")]
	public class PosDataContext : DataContext
	{

		/// <summary>
		/// Runs up to five update steps in a fixed order and returns false as soon as one fails;
		/// every later step is then skipped, not attempted. The flags choose which scripts run. For
		/// example, with updateEventTypeProperties false, both processing flags true and
		/// fAnalyzeVersion returning 4, which equals dbVersionCode, only pos.sql and
		/// updateFunctionDB run. If the function returned 3 instead, the analyze_all script would
		/// run before them.
		/// </summary>
		public bool UpdateDatabase(bool isScenarioProcessingSuported, bool isOnlineScenarioProcessingSuported, bool updateEventTypeProperties)
		{
			// Starts true so that the first step that is chosen runs even when the event-type step
			// is skipped.
			bool updateResult = true;

			// The event-type properties script runs only on request and runs first, so a failure
			// here blocks every later step, pos.sql included.
			if (updateEventTypeProperties)
			{
				updateResult = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.reports-pos-eventtypeproperties.sql");
			}

			// The x5 reports script is applied only when scenario processing is not supported, and
			// only if the step before it succeeded or was skipped.
			if (!isScenarioProcessingSuported)
			{
				if (updateResult)
					updateResult = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.reports-pos-x5.sql");
			}

			// Because || short-circuits, fAnalyzeVersion is queried only when online scenario
			// processing is supported; otherwise the analyze_all script is chosen without any
			// version check. This line is outside any try block, so an exception from the call, or
			// from reading .Value when the function returns null, reaches the caller instead of
			// becoming a false result.
			if (!isOnlineScenarioProcessingSuported || (dbVersionCode != fAnalyzeVersion().Value))
			{
				if (updateResult)
					updateResult = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.reports-pos-scenario-analyze_all.sql");
			}

			// pos.sql runs whatever the flags are, provided every chosen step before it succeeded.
			if (updateResult)
				updateResult = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.pos.sql");

			// Runs last, after all the scripts, so the rows it writes into
			// analyze_function_replace follow the changes the scripts made.
			if (updateResult)
				updateResult = updateFunctionDB();

			return updateResult;
		}
		

		/// <summary>
		/// Executes one embedded script and reports the outcome as a bool instead of throwing. A
		/// failure in loading the resource or in any batch is logged with the script name and with
		/// the text of the batch being run, and the method returns false.
		/// </summary>
		private bool updateDatabase(string scriptName)
		{
			// Declared outside the try so that the catch can log the batch that failed; it stays
			// empty if the resource could not be loaded before any batch was taken.
			string sqlCommand = "";

			try
			{
				// Throws when the resource is missing or unreadable; that exception lands in the
				// catch below, so the method returns false.
				var databaseScript = getFromResources(scriptName);

				// split updateScript by 'GO' directives
				var queries = Regex.Split(databaseScript, @"\s[Gg][Oo]\s");

				// executing commands 
				for (int i = 0, l = queries.Length; i < l; i++)
				{
					// The split pattern needs one whitespace character on each side of GO and
					// consumes both. A GO at the very start or end of the script with nothing
					// beside it is therefore not a separator, while a standalone word go in a
					// comment or string would cut a batch in two. For "A\nGO\nB" the pieces are
					// "A" and "B".
					sqlCommand = queries[i].Trim();
					// A separator at the end of the script leaves an empty last piece, and two
					// separators with only blanks between them leave an empty piece as well; these
					// are skipped instead of being sent to the server.
					if (String.IsNullOrWhiteSpace(sqlCommand))
					{
						DRAREREX.Logging.Log.Debug("skip empty");
						continue;
					}

					// Each batch goes to the server as a separate command, in script order.
					// Nothing here wraps the loop in a transaction, so batches that ran before a
					// failing one stay in effect.
					ExecuteCommand(sqlCommand);
				}
				// Reached only when every non-empty batch ran without an exception.
				return true;
			}
			catch (Exception ex)
			{
				// The exception and the script name are logged first; the text of the failing
				// batch follows in a separate entry.
				DRAREREX.Logging.Log.Error(ex, "Updates POS database with script {0} failed.", scriptName);
				DRAREREX.Logging.Log.Error("Error SQL:\n{0}", sqlCommand);

				return false;
			}
		}

		/// <summary>
		/// Inserts or updates fifteen rows of analyze_function_replace, keyed by
		/// x5_function_number, with each title taken from Resources. The whole text is sent as a
		/// single command, so all fifteen run in one call. Returns true when that call finishes, or
		/// false after logging any exception.
		/// </summary>
		public bool updateFunctionDB()
		{
			// The placeholders {0} to {14} are not formatted into the text:
			// DataContext.ExecuteCommand turns the extra arguments into SQL parameters in argument
			// order. A row that already exists takes only the UPDATE branch, which sets just title
			// and translation_key, so its replace_function_number is kept. A new row starts mapped
			// to itself, for example 2009 to 2009. Numbers 2005 and 2016 both get the key
			// total_check.
			string sqlCommand = @" IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2002)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({0}, N'add_item', 2002, 2002)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {0}, translation_key='add_item' WHERE [x5_function_number] = 2002

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2006)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({1}, N'annulate_item', 2006, 2006)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {1}, translation_key='annulate_item' WHERE [x5_function_number] = 2006

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2012)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({2}, N'change_item_discont_in_the_document', 2012, 2012)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {2}, translation_key='change_item_discont_in_the_document' WHERE [x5_function_number] = 2012

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2003)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({3}, N'change_item_count_in_the_document', 2003, 2003)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {3}, translation_key='change_item_count_in_the_document' WHERE [x5_function_number] = 2003

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2009)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({4}, N'change_item_price_in_the_document', 2009, 2009)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {4}, translation_key='change_item_price_in_the_document' WHERE [x5_function_number] = 2009

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=1001)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({5}, N'login', 1001, 1001)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {5}, translation_key='login' WHERE [x5_function_number] = 1001

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=1003)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({6}, N'logout', 1003, 1003)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {6}, translation_key='logout' WHERE [x5_function_number] = 1003

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2000)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({7}, N'start_check', 2000, 2000)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {7}, translation_key='start_check' WHERE [x5_function_number] = 2000

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2001)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({8}, N'end_check', 2001, 2001)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {8}, translation_key='end_check' WHERE [x5_function_number] = 2001

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=6027)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({9}, N'start_program', 6027, 6027)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {9}, translation_key='start_program' WHERE [x5_function_number] = 6027

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2015)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({10}, N'annulate_check', 2015, 2015)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {10}, translation_key='annulate_check' WHERE [x5_function_number] = 2015

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=6019)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({11}, N'info_item', 6019, 6019)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {11}, translation_key='info_item' WHERE [x5_function_number] = 6019

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2004)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({12}, N'add_item_hand', 2004, 2004)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {12}, translation_key='add_item_hand' WHERE [x5_function_number] = 2004

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2005)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({13}, N'total_check', 2005, 2005)
                            ELSE
	                            UPDATE [dbo].[analyze_function_replace] SET  [title] = {13},[translation_key] = 'total_check' WHERE x5_function_number=2005
                            
                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2016)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({14}, N'total_check', 2016, 2016)
                            ELSE
	                            UPDATE [dbo].[analyze_function_replace] SET  [title] = {14},[translation_key] = 'total_check' WHERE x5_function_number=2016";

			// Starts false and becomes true only after the command returns, so the result can be
			// true only when the command succeeded.
			bool updateResult = false;
			try
			{
				// The argument order must follow the placeholder indices: the first value fills
				// {0}, the row for 2002, and the fourteenth fills {13}, the row for 2005. Swapping
				// two arguments would store one function's title under another function's number.
				ExecuteCommand(sqlCommand,
					Resources.replace_function_2002,
					Resources.replace_function_2006,
					Resources.replace_function_2012,
					Resources.replace_function_2003,
					Resources.replace_function_2009,
					Resources.replace_function_1001,
					Resources.replace_function_1003,
					Resources.replace_function_2000,
					Resources.replace_function_2001,
					Resources.replace_function_6027,
					Resources.replace_function_2015,
					Resources.replace_function_6019,
					Resources.replace_function_2004,
					Resources.replace_function_2005,
					Resources.replace_function_2016);
				updateResult = true;
			}
			catch (Exception ex)
			{
				// Logs and returns false at once, so the flag set in the try is never read on this
				// path.
				DRAREREX.Logging.Log.Error(ex, "POS updateFunctionDB failed");
				return false;
			}

			return updateResult;
		}
		/// <summary>
		/// Reads as text a manifest resource from the assembly that defines the runtime type of
		/// this object. The name must be the full manifest name, as the dotted names passed by
		/// UpdateDatabase show.
		/// </summary>
		private string getFromResources(string resourceName)
		{
			var assembly = this.GetType().Assembly;

			// GetManifestResourceStream returns null for an unknown name. The using statement
			// accepts null, and the StreamReader constructor then throws ArgumentNullException
			// inside the try below.
			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			{
				try
				{
					// StreamReader picks the encoding from a byte order mark when one is present
					// and reads UTF-8 otherwise.
					using (StreamReader reader = new StreamReader(stream))
					{
						return reader.ReadToEnd();
					}
				}
				catch (Exception ex)
				{
					// Logs the resource name that was tried and rethrows the same exception, so
					// updateDatabase still sees the failure and returns false.
					DRAREREX.Logging.Log.Error(ex, "Error retrieving from Resources. Tried '" + resourceName + "'\r\n");
					throw;
				}
			}
		}



		/// <summary>
		/// The analysis version the database is expected to report: UpdateDatabase reruns the
		/// analyze_all script whenever fAnalyzeVersion returns a different number. It is a static
		/// field that can be written, so any change is seen by every instance in the process.
		/// </summary>
		public static int dbVersionCode = 4;

		/// <summary>
		/// One attribute-based mapping source shared by every instance that is built without its
		/// own source. It reads the Database, Function and Parameter attributes on this class to
		/// map each wrapper method to its database routine.
		/// </summary>
		private static MappingSource mappingSource = new AttributeMappingSource();


		/// <summary>
		/// Creates a new PosDataContext with the connection string found in the application's configuration file.
		/// </summary>
		public PosDataContext()
			: base(global::DRAREREX.Intellect.Pos.Properties.Settings.Default.pos_x5ConnectionString, mappingSource)
		{
		}

		/// <summary>
		/// Creates a new PosDataContext with the specified connection.
		/// </summary>
		public PosDataContext(string connection) :
			base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Creates a new PosDataContext with the specified connection.
		/// </summary>
		public PosDataContext(System.Data.IDbConnection connection) :
			base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Creates a new PosDataContext with the specified connection and mapping source.
		/// </summary>
		public PosDataContext(string connection, MappingSource mappingSource) :
			base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Creates a new PosDataContext with the specified connection and mapping source.
		/// </summary>
		public PosDataContext(System.Data.IDbConnection connection, MappingSource mappingSource) :
			base(connection, mappingSource)
		{
		}

		/// <summary>
		/// The wrappers below share one pattern: the Function attribute names the routine, the
		/// Parameter attributes give SQL types and optional names, and ExecuteMethodCall reads both
		/// from the method object passed to it. This one returns the procedure's rows as
		/// sp_getPosListResult, with the store list passed as one string of up to 1024 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getPosList")]
		public ISingleResult<sp_getPosListResult> sp_getPosList([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "StoreGUIDList", DbType = "NVarChar(1024)")] string storeGUIDList)
		{
			// GetCurrentMethod supplies this method's own MethodInfo so the mapping can be found;
			// the values that follow must be in the order the parameters are declared.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), storeGUIDList);
			// A LINQ to SQL result like this one can be enumerated only once, so callers that need
			// the rows twice must copy them first.
			return ((ISingleResult<sp_getPosListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Takes no parameters, so only the context and the method object are passed to
		/// ExecuteMethodCall.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_GetStoreList")]
		public ISingleResult<sp_GetStoreListResult> sp_GetStoreList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_GetStoreListResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getFuncList")]
		public ISingleResult<sp_getFuncListResult> sp_getFuncList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getFuncListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Besides its rows, this procedure fills four values passed by ref. Their incoming values
		/// are sent to the procedure, and the values the database returns replace them after the
		/// call.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getPosSubtitles")]
		public ISingleResult<sp_getPosSubtitlesResult> sp_getPosSubtitles([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PosGUID", DbType = "NVarChar(50)")] string posGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Time", DbType = "DateTime")] System.Nullable<System.DateTime> time, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] ref System.Nullable<int> check_id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(50)")] ref string check_number, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(255)")] ref string cashier_number, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(120)")] ref string cashier_name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), posGUID, time, check_id, check_number, cashier_number, cashier_name);
			// GetParameterValue takes a zero-based position in this method's parameter list:
			// posGUID is 0 and time is 1, so check_id is read from 2, check_number from 3,
			// cashier_number from 4 and cashier_name from 5.
			check_id = ((System.Nullable<int>)(result.GetParameterValue(2)));
			check_number = ((string)(result.GetParameterValue(3)));
			cashier_number = ((string)(result.GetParameterValue(4)));
			cashier_name = ((string)(result.GetParameterValue(5)));
			return ((ISingleResult<sp_getPosSubtitlesResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getPosSubtitlesByCheckID")]
		public ISingleResult<sp_getPosSubtitlesByCheckIDResult> sp_getPosSubtitlesByCheckID([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> pos_log_master_id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(120)")] ref string cashier_name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(120)")] ref string pos_name)
		{
			// pos_log_master_id is at position 0, so the ref values cashier_name and pos_name are
			// read back from positions 1 and 2 below.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), pos_log_master_id, cashier_name, pos_name);
			cashier_name = ((string)(result.GetParameterValue(1)));
			pos_name = ((string)(result.GetParameterValue(2)));
			return ((ISingleResult<sp_getPosSubtitlesByCheckIDResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Wrappers that return int give back the procedure's integer return value, not a row count
		/// or a set of rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_AddStatusLog")]
		public int sp_AddStatusLog([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> eventId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> posOperatorId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> changeDateTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> newStatusId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(1024)")] string comment)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), eventId, posOperatorId, changeDateTime, newStatusId, comment);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// The login is limited by the declared NVarChar(100), while the name is NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_addPosOperator")]
		public int sp_addPosOperator([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(100)")] string login, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), login, name);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// An operator can be removed in two ways: by id, passed as a string rather than a Guid, or
		/// by login through the next wrapper.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_deletePosOperatorByID")]
		public int sp_deletePosOperatorByID([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_deletePosOperatorByLogin")]
		public int sp_deletePosOperatorByLogin([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(100)")] string login)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), login);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getPosOperatorList")]
		public ISingleResult<sp_getPosOperatorListResult> sp_getPosOperatorList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getPosOperatorListResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getStatusList")]
		public ISingleResult<sp_getStatusListResult> sp_getStatusList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getStatusListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// A null eventId is sent to the procedure as a database NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getStatusLogList")]
		public ISingleResult<sp_getStatusLogListResult> sp_getStatusLogList([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> eventId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), eventId);
			return ((ISingleResult<sp_getStatusLogListResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getStatusFilterList")]
		public ISingleResult<sp_getStatusFilterListResult> sp_getStatusFilterList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getStatusFilterListResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_UpdateStatus")]
		public int sp_UpdateStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> textColor, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> backColor, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> isEnabled)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id, description, textColor, backColor, isEnabled);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// statusID is the sixth of six parameters, so after the call its value is read back from
		/// position 5.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_AddStatus")]
		public int sp_AddStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> textColor, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> backColor, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> isEnabled, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] ref System.Nullable<System.Guid> statusID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), name, description, textColor, backColor, isEnabled, statusID);
			statusID = ((System.Nullable<System.Guid>)(result.GetParameterValue(5)));
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// The id of the new filter comes back through the ref parameter at position 3, after name,
		/// description and statusList.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_CreateStatusFilter")]
		public int sp_CreateStatusFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string statusList, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] ref System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), name, description, statusList, id);
			id = ((System.Nullable<System.Guid>)(result.GetParameterValue(3)));
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_UpdateStatusFilter")]
		public int sp_UpdateStatusFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string statusList)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id, name, description, statusList);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_deleteStatusFilter")]
		public int sp_deleteStatusFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getStatusListForStatusFilter")]
		public ISingleResult<sp_getStatusListForStatusFilterResult> sp_getStatusListForStatusFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id);
			return ((ISingleResult<sp_getStatusListForStatusFilterResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Works like sp_CreateStatusFilter, but takes a function list instead of a status list;
		/// the new id is again read from position 3.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_CreateFuncFilter")]
		public int sp_CreateFuncFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string funcList, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] ref System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), name, description, funcList, id);
			id = ((System.Nullable<System.Guid>)(result.GetParameterValue(3)));
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_DeleteFuncFilter")]
		public int sp_DeleteFuncFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getFuncFilterList")]
		public ISingleResult<sp_getFuncFilterListResult> sp_getFuncFilterList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getFuncFilterListResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getFuncListForFuncFilter")]
		public ISingleResult<sp_getFuncListForFuncFilterResult> sp_getFuncListForFuncFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id);
			return ((ISingleResult<sp_getFuncListForFuncFilterResult>)(result.ReturnValue));
		}

		/// <summary>
		/// The filter is chosen by id; name, description and funcList are each sent as one
		/// NVarChar(MAX) string.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_UpdateFuncFilter")]
		public int sp_UpdateFuncFilter([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string funcList)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id, name, description, funcList);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getCashierList")]
		public ISingleResult<sp_getCashierListResult> sp_getCashierList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getCashierListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// The cashier is chosen by cashier number; hired and fired are nullable and can be sent as
		/// NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_updateCashierDatesByCashierNumber")]
		public int sp_updateCashierDatesByCashierNumber([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string cashierNumber, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> hired, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> fired)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), cashierNumber, hired, fired);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Parameters that have a Name in their attribute, such as CashierListNum, StatusFilter and
		/// FunctionFilter, are sent under that name; from and to have none, so their C# names are
		/// used.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getCashierEventList")]
		public ISingleResult<sp_getCashierEventListResult> sp_getCashierEventList([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CashierListNum", DbType = "NVarChar(1024)")] string cashierListNum, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "StatusFilter", DbType = "UniqueIdentifier")] System.Nullable<System.Guid> statusFilter, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FunctionFilter", DbType = "UniqueIdentifier")] System.Nullable<System.Guid> functionFilter, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> to)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), cashierListNum, statusFilter, functionFilter, from, to);
			return ((ISingleResult<sp_getCashierEventListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// sp_selectPosItem and sp_deselectPosItem below take the same item code and item name
		/// pair, each up to 255 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_selectPosItem")]
		public int sp_selectPosItem([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(255)")] string item_code, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(255)")] string item_name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), item_code, item_name);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getPosItemSelectedList")]
		public ISingleResult<sp_getPosItemSelectedListResult> sp_getPosItemSelectedList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getPosItemSelectedListResult>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_deselectPosItem")]
		public int sp_deselectPosItem([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(255)")] string item_code, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(255)")] string item_name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), item_code, item_name);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Stores a text value of up to 1024 characters for the scenario parameter with the given
		/// Guid.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_setScenarioParam")]
		public int sp_setScenarioParam([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(1024)")] string value)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id, value);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getScenarioParams")]
		public ISingleResult<sp_getScenarioParamsResult> sp_getScenarioParams()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getScenarioParamsResult>)(result.ReturnValue));
		}

		/// <summary>
		/// The enabled value is sent as an Int, not a bit, so the value the caller passes goes to
		/// the procedure unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_setScenarioEnabled")]
		public int sp_setScenarioEnabled([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> value)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id, value);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// showAll is mapped as a nullable Int; a null is sent as a database NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_scenarioList")]
		public ISingleResult<sp_scenarioListResult> sp_scenarioList([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> showAll)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), showAll);
			return ((ISingleResult<sp_scenarioListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Takes the same five parameters as sp_AddStatusLog but calls a different procedure,
		/// sp_AddStatusLogEx.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_AddStatusLogEx")]
		public int sp_AddStatusLogEx([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> eventId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> posOperatorId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> changeDateTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> newStatusId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(1024)")] string comment)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), eventId, posOperatorId, changeDateTime, newStatusId, comment);
			return ((int)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getStatusLogListEx")]
		public ISingleResult<sp_getStatusLogListExResult> sp_getStatusLogListEx([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> eventId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), eventId);
			return ((ISingleResult<sp_getStatusLogListExResult>)(result.ReturnValue));
		}

        /// <summary>
        /// Number and CashierListGUID are sent under the names in their attributes; from, to and
        /// statusFilter use their C# names.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_scenario")]
        public ISingleResult<sp_scenarioResult> sp_scenario([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Number", DbType = "Int")] System.Nullable<int> number, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CashierListGUID", DbType = "NVarChar(1024)")] string cashierListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> to, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> statusFilter)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), number, cashierListGUID, from, to, statusFilter);
            return ((ISingleResult<sp_scenarioResult>)(result.ReturnValue));
        }

		/// <summary>
		/// Takes three GUID lists as strings, the operator list being NVarChar(MAX), plus one
		/// function number, a time range and a status filter.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_PosCashierTimeListDetailEx")]
		public ISingleResult<sp_PosCashierTimeListDetailExResult> sp_PosCashierTimeListDetailEx([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CashierListGUID", DbType = "NVarChar(1024)")] string cashierListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PosListGUID", DbType = "NVarChar(1024)")] string posListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "OperatorListGUID", DbType = "NVarChar(MAX)")] string operatorListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> functionNumber, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> to, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> statusFilter)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), cashierListGUID, posListGUID, operatorListGUID, functionNumber, from, to, statusFilter);
			return ((ISingleResult<sp_PosCashierTimeListDetailExResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Differs from sp_PosCashierTimeListDetailEx by taking a list of function numbers as one
		/// string and a withTime integer, in place of a single function number and a status filter.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_PosCashierTimeListDetailEx2")]
		public ISingleResult<sp_PosCashierTimeListDetailEx2Result> sp_PosCashierTimeListDetailEx2([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CashierListGUID", DbType = "NVarChar(1024)")] string cashierListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PosListGUID", DbType = "NVarChar(1024)")] string posListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "OperatorListGUID", DbType = "NVarChar(MAX)")] string operatorListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(1024)")] string functionNumberList, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> to, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")] System.Nullable<int> withTime)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), cashierListGUID, posListGUID, operatorListGUID, functionNumberList, from, to, withTime);
			return ((ISingleResult<sp_PosCashierTimeListDetailEx2Result>)(result.ReturnValue));
		}

		/// <summary>
		/// userName is declared NChar(50), a fixed-length type, so SQL Server pads a shorter value
		/// with trailing spaces.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.getEventTypeProperties")]
		public ISingleResult<getEventTypePropertiesResult> getEventTypeProperties([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NChar(50)")] string userName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> eventTypeGuid)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), userName, eventTypeGuid);
			return ((ISingleResult<getEventTypePropertiesResult>)(result.ReturnValue));
		}

		/// <summary>
		/// The visible and hidden properties are each sent as one NVarChar(MAX) string for the
		/// given user and event type.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.setEventTypeProperties")]
		public int setEventTypeProperties([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NChar(50)")] string userName, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> eventTypeGuid, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string visibleProperties, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string hiddenProperties)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), userName, eventTypeGuid, visibleProperties, hiddenProperties);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Runs the analysis for one scenario, chosen by Guid; sp_AnalyzeAll below takes no
		/// arguments.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_AnalyzeByScenario")]
		public int sp_AnalyzeByScenario([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), id);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Maps the scalar function that UpdateDatabase compares with dbVersionCode. IsComposable
		/// marks it as a function that can also appear inside LINQ queries; called directly like
		/// this, it runs on its own and returns the function's value.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.fAnalyzeVersion", IsComposable = true)]
		public System.Nullable<int> fAnalyzeVersion()
		{
			// The return value is cast to int?, so a NULL from the database comes back here as
			// null and does not throw in this method.
			return ((System.Nullable<int>)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod()))).ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_AnalyzeAll")]
		public int sp_AnalyzeAll()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Returns the procedure's rows as sp_AnalyzeStatsResult; no parameters are sent.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_AnalyzeStats")]
		public ISingleResult<sp_AnalyzeStatsResult> sp_AnalyzeStats()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_AnalyzeStatsResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Returns the procedure's rows as sp_getFuncReplaceListResult; no parameters are sent.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_getFuncReplaceList")]
		public ISingleResult<sp_getFuncReplaceListResult> sp_getFuncReplaceList()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())));
			return ((ISingleResult<sp_getFuncReplaceListResult>)(result.ReturnValue));
		}

		/// <summary>
		/// Both numbers are nullable ints, sent under the names OriginalFunctionNumber and
		/// ReplacementFunctionNumber from their attributes.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_setFuncReplace")]
		public int sp_setFuncReplace([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "OriginalFunctionNumber", DbType = "Int")] System.Nullable<int> originalFunctionNumber, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ReplacementFunctionNumber", DbType = "Int")] System.Nullable<int> replacementFunctionNumber)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), originalFunctionNumber, replacementFunctionNumber);
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Filters by a function GUID list, sent as FunctionListGUID, plus cashier number, time
		/// range and status filter; the values passed to ExecuteMethodCall keep that declared
		/// order.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.sp_PosFunctionTimeListDetailEx")]
        public ISingleResult<sp_PosFunctionTimeListDetailExResult> sp_PosFunctionTimeListDetailEx([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FunctionListGUID", DbType = "NVarChar(1024)")] string functionListGUID, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(MAX)")] string cashierNumber, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "DateTime")] System.Nullable<System.DateTime> to, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "UniqueIdentifier")] System.Nullable<System.Guid> statusFilter)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodBase.GetCurrentMethod())), functionListGUID, cashierNumber, from, to, statusFilter);
            return ((ISingleResult<sp_PosFunctionTimeListDetailExResult>)(result.ReturnValue));
        }
	}
}
