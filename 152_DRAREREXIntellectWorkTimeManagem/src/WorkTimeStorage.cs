/*
 * Serves work-time data from SQL Server. The constructor normalizes one connection string, and
 * UpdateDatabase applies embedded SQL scripts. Lookup methods list departments, persons, regions,
 * schedules, readers and personnel attributes. Per-user report and department access is stored as
 * one comma-joined string per login. Each report method gets a fresh ReportTemplate from a private
 * Generate* factory, which holds the id, name, typed parameter dictionary, stored procedure and
 * row limit. The method fills the template's parameter values and hands it to GetReportData, which
 * supplies a SqlConnection and adapter for the template to run. Read methods open a short-lived
 * WorkTimeDataContext with tracking off, and write methods switch tracking on in their own
 * context. A few methods skip both paths: they run SQL through a DbContext on
 * DBSettings.IntellectDB or through plain ADO.NET.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Data.MSSQL;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Intellect.WorkTimeManagement.ReportTemplates;
using DRAREREX.Logging;
using System.Configuration;
using DRAREREX.Reporting.SharedFunctionality;
using System.Data.Entity;

namespace DRAREREX.Intellect.WorkTimeManagement
{
    /// <summary>
    /// Implements IWorkTimeStorage over one SQL Server connection string fixed at construction. No
    /// member keeps a context or connection open between calls; each public method opens and
    /// disposes its own.
    /// </summary>
    public class WorkTimeStorage : IWorkTimeStorage
    {
        /// <summary>
        /// Applied as CommandTimeout on every data context from createDataContext. LINQ to SQL
        /// reads it in seconds, so 3000 allows 50 minutes per command; GetData uses its own timeout
        /// setting instead.
        /// </summary>
        private static readonly int _defaultCommandTimeoutValue = 3000;
        /// <summary>
        /// Read-only contexts skip change tracking. SubmitChanges throws when tracking is off, so
        /// each write method sets ObjectTrackingEnabled to true right after creating its context
        /// and before running any query, as LINQ to SQL requires.
        /// </summary>
        private static readonly bool _defaultObjectTrackingEnabledValue= false;

        /// <summary>
        /// Holds the SqlClient form of the constructor argument with any Provider keyword removed.
        /// It feeds every data context, GetReportData, GetData, checkAvailableWT and
        /// GetTypePasskind. The DbContext-based methods use DBSettings.IntellectDB instead.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Runs the AM script first and the WT reports script second, stopping at the first
        /// failure. Both steps depend on checkAvailableWT. When the REGION_ENTER_EXIT table is
        /// absent, the first call skips its script and reports success, and the check below then
        /// returns false with an error log.
        /// </summary>
        public bool UpdateDatabase()
        {
            // The argument is a manifest resource name, so the script must be compiled into this
            // assembly as an embedded resource under exactly this name.
            if (!updateDatabase("DRAREREX.Intellect.WorkTimeManagement.Data.Scripts.AMScripts.sql"))
            {
                Log.Error("{0}", "Cannot execute script WorkTimeManagement.Data.Scripts.AMScripts.sql");
                return false;
            }

            // Checked again here because updateDatabase returns true when it skipped the script.
            // Without this check, a missing table would pass for a successful update.
            if (checkAvailableWT())
                return updateDatabase("DRAREREX.Intellect.WorkTimeManagement.Data.Scripts.WTReports.sql");

            Log.Error("{0}", "There isn't access to Wt reports. Function checkAvailableWT() returned false");
            return false;
        }

        /// <summary>
        /// Returns true only when sys.objects has a row for dbo.REGION_ENTER_EXIT. An unreachable
        /// server, a bad connection string or any other exception is logged and yields false, so
        /// callers cannot tell "no table" from "no connection".
        /// </summary>
        public bool checkAvailableWT()
        {
            try
            {
                using (var connection = new SqlConnection())
                {
                    connection.ConnectionString = _connectionString;
                    connection.Open();
                    // OBJECT_ID returns NULL for an unknown name and the comparison then matches
                    // nothing. HasRows is therefore the whole test, and the columns are never
                    // read.
                    var command = new SqlCommand("SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[REGION_ENTER_EXIT]')", connection);
                    if (command.ExecuteReader().HasRows)
                        return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("{0}", ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Loads an embedded SQL script, splits it into batches and runs each batch through
        /// ExecuteCommand. It returns false on a missing resource or any failing batch. When
        /// checkAvailableWT is false it runs nothing and still returns true, a case UpdateDatabase
        /// relies on.
        /// </summary>
        private bool updateDatabase(string scriptName)
        {
            if (checkAvailableWT())
            {
                // Declared outside the try so the catch can log the batch that was running when
                // the exception occurred.
                string sql = "";

                try
                {
                    string script = "";
                    var executingAssembly = GetType().Assembly;

                    // GetManifestResourceStream returns null for an unknown name. The using
                    // statement accepts null, but the StreamReader constructor then throws
                    // ArgumentNullException, which the inner catch turns into a logged false.
                    using (var stream = executingAssembly.GetManifestResourceStream(scriptName))                                
                    {                        
                        try
                        {
                            using (var sr = new StreamReader(stream))
                            {
                                script = sr.ReadToEnd();
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "Error retrieving from Resources. Tried '" + scriptName + "'\r\n");

                            return false;
                        }
                    }


                    // SQL Server rejects the GO batch separator inside a command, so the script is
                    // split on GO in any letter case with whitespace on each side. The separator
                    // and both whitespace characters are consumed. Example: "CREATE A\nGO\nCREATE
                    // B" yields "CREATE A" and "CREATE B". A GO with no whitespace before or after
                    // it, such as at the very end of the file, stays inside its batch text.
                    var commands = Regex.Split(script, @"\s[Gg][Oo]\s");

                    for (int i = 0, len = commands.Length; i < len; i++)
                    {
                        // Sets the outer sql variable so the catch can report this batch. Trimming
                        // also turns whitespace-only fragments between separators, for example
                        // after a final GO, into empty strings.
                        sql = commands[i].Trim();
                        // Empty fragments come from consecutive separators or trailing text. They
                        // are skipped because sending an empty command to the server serves no
                        // purpose.
                        if (string.IsNullOrWhiteSpace(sql))
                        {
                            Log.Debug("skip empty");
                            continue;
                        }

                        // Each batch gets its own context, and nothing here wraps the batches in a
                        // transaction. If batch 3 of 5 throws, batches 1 and 2 stay applied and
                        // batches 4 and 5 never run.
                        using (var context = createDataContext())
                        {
                            context.ExecuteCommand(sql);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures from any batch as well as other errors in the try, such as
                    // a connection failure, and logs the script name with the exception.
                    Log.Error(ex, "Updates WorkTime database with script {0} failed.", scriptName);
                    // Holds the trimmed text of the batch that threw. It is empty if the failure
                    // came before the loop reached a non-blank batch.
                    Log.Error("Error SQL:\n{0}", sql);

                    return false;
                }
            }

            // Reached both after all batches succeed and when checkAvailableWT was false and
            // nothing ran.
            return true;
        }

        /// <summary>
        /// Each Generate* factory returns a new template, so callers can set parameter values
        /// without affecting other requests. MaxRecordCount comes from Int32.Parse on an
        /// appSettings entry; a missing key throws ArgumentNullException and a non-numeric value
        /// throws FormatException, so the report fails before any query. Here the date parameter
        /// names only date_start while GetArrivalReportData supplies two dates; DateParameter
        /// decides how the values are bound.
        /// </summary>
        private ReportTemplate GenerateArrivalReportTemplate()
        {
            return new ArrivalReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0860"),
                 "arrival_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start"} } },
                    { "ismonthly", new BoolParameter { Name = "ismonthly", IsForDatabase = true, Type = typeof(bool) }}
                },
                StoredProc = "wt2_get_arrival_leaving",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Arrival_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Reports on the listed persons over a range. The date parameter lists date_start and
        /// date_end in the same order as the two-element array GetDocumentsReportData supplies.
        /// </summary>
        private ReportTemplate GenerateDocumentsReportTemplate()
        {
            return new DocumentReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0861"),
                 "documents_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                },
                StoredProc = "wt2_get_documents_report",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Documents_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Same parameter shape as the documents template but a separate procedure and row-limit
        /// key (Errors_MaxRowsCount). GetErrorsReportData fills it.
        /// </summary>
        private ReportTemplate GenerateErrorsReportTemplate()
        {
            return new ErrorReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0862"),
                 "errors_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } },
                },
                StoredProc = "wt2_get_errors_report",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Errors_MaxRowsCount"])
            };
        }


        /// <summary>
        /// The date parameter binds to the procedure's from and to arguments rather than date_start
        /// and date_end. The row limit reuses the GeneralDetailed_MaxRowsCount key. department_list
        /// is typed as Person even though it carries department ids.
        /// </summary>
        private ReportTemplate GenerateCountPersonOnRegionReportTemplate()
        {
            return new CountPersonReportTemplate(
                new Guid("1770E634-60BE-4CAA-BF27-A3BE72A54C76"),
                 "countPersonOnRegion")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                                      {
                                          { "region_id", new ListParameter { Name = "region_id", IsForDatabase = true, Type = typeof(Region) } },
                                          { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"from","to"} } },
                                          { "department_list", new ListParameter { Name = "department_list", IsForDatabase = true, Type = typeof(Person) } }
                                      },
                StoredProc = "wt2_get_countPerson_report",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["GeneralDetailed_MaxRowsCount"])
            };
        }

        /// <summary>
        /// The parameter order here, region, date, departments, compressed flag and schedule, is
        /// dictionary insertion order. The caller sets each value by key, so that order does not
        /// constrain the caller.
        /// </summary>
        private ReportTemplate GenerateGeneralDetailedReportTemplate()
        {
            return new GeneralDetailedReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0863"),
                 "general_report_detailed")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                                      {
                                          { "region_id", new ListParameter { Name = "region_id", IsForDatabase = true, Type = typeof(Region) } },
                                          { "current_date", new DateParameter { Name = "current_date", IsForDatabase = true, Type = typeof(DateTime) } },
                                          { "department_list", new ListParameter { Name = "department_list", IsForDatabase = true, Type = typeof(Person) } },
                                          { "compressed", new BoolParameter { Name = "compressed", IsForDatabase = true, Type = typeof(bool) } },
                                          { "schedule_id", new InputParameter { Name = "schedule_id", IsForDatabase = true, Type = typeof(WorkSchedule) } }
                                      },
                StoredProc = "wt2_get_general_report_detailed",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["GeneralDetailed_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Built as a plain ReportTemplate rather than a subclass. Its name evacuation_report
        /// differs from the arrival-with-latecomers name of the method that uses it,
        /// GetArrivalReportWithLatecomersData, and its row limit reuses
        /// GeneralDetailed_MaxRowsCount.
        /// </summary>
        private ReportTemplate GetArrivalReportWithLatecomersTemplate()
        {
            return new ReportTemplate(
                new Guid("4572B55C-786E-461A-9633-A8008FA776FD"),
                 "evacuation_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } },
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } }
                },
                StoredProc = "wt2_get_presence_on_workplace_withLate",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["GeneralDetailed_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Same parameters as the detailed general report, with schedule listed before compressed.
        /// GetGeneralReportData passes compressed as the strings "1" or "0" instead of a bool.
        /// </summary>
        private ReportTemplate GenerateGeneralReportTemplate()
        {
            return new GeneralReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0864"),
                 "general_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                                      {
                                          { "region_id", new ListParameter { Name = "region_id", IsForDatabase = true, Type = typeof(Region) } },
                                          { "current_date", new DateParameter { Name = "current_date", IsForDatabase = true, Type = typeof(DateTime) } },
                                          { "department_list", new ListParameter { Name = "department_list", IsForDatabase = true, Type = typeof(Person) } },
                                          { "schedule_id", new InputParameter { Name = "schedule_id", IsForDatabase = true, Type = typeof(WorkSchedule) } },
                                          { "compressed", new BoolParameter { Name = "compressed", IsForDatabase = true, Type = typeof(bool) } }
                                      },
                StoredProc = "wt2_get_general_report",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["General_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Same parameter shape as the arrival template, including a single date_start name for the
        /// date parameter and an ismonthly flag. The procedure and limit key are its own.
        /// </summary>
        private ReportTemplate GenerateLateReportTemplate()
        {
            return new LateReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0865"),
                 "late_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start"} } },
                    { "ismonthly", new BoolParameter { Name = "ismonthly", IsForDatabase = true, Type = typeof(bool) }}
                },
                StoredProc = "wt2_get_late_person",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Late_MaxRowsCount"])
            };
        }


        /// <summary>
        /// truants_only is sent as a bool next to the person list and date range. The
        /// HoursWorked_MaxRowsCount limit is also reused by three other templates.
        /// </summary>
        private ReportTemplate GenerateHoursWorkedReportTemplate()
        {
            return new HoursWorkedReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0866"),
                 "hours_worked_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } },
                    { "truants_only", new BoolParameter { Name = "truants_only", IsForDatabase = true, Type = typeof(bool) } }
                },
                StoredProc = "wt2_get_hours_worked",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["HoursWorked_MaxRowsCount"])
            };
        }

        /// <summary>
        /// schedule_id is an InputParameter typed WorkSchedule that receives a schedule id string
        /// from GetArrivalLeavingWithScheduleReportData.
        /// </summary>
        private ReportTemplate GenerateArrivalLeavingWithScheduleReportTemplate()
        {
            return new ArrivalLeavingWithScheduleReportTemplate(
                new Guid("2FA35526-1861-4C26-9CF5-082F34B30D00"),
                 "arrival_leaving_with_schedule_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "schedule_id", new InputParameter { Name = "schedule_id", IsForDatabase = true, Type = typeof(WorkSchedule) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                },
                StoredProc = "wt2_get_arrival_leaving_with_schedule_extended",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["HoursWorked_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Uses the same id and name as GeneratePresenceReportTemplate but a different procedure.
        /// It adds free-text filters for tab number and the three name parts in place of
        /// working_region.
        /// </summary>
        private ReportTemplate GeneratePresenceExtendedReportTemplate()
        {
            return new PresenceReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0867"),
                 "presence_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "region_id", new ListParameter { Name = "region_id", IsForDatabase = true, Type = typeof(Region) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } },
                    { "tabnum", new InputParameter { Name = "tabnum", IsForDatabase = true, Type = typeof(int) } },
                    { "name", new InputParameter { Name = "name", IsForDatabase = true, Type = typeof(string) } },
                    { "surname", new InputParameter { Name = "surname", IsForDatabase = true, Type = typeof(string) } },
                    { "patronymic", new InputParameter { Name = "patronymic", IsForDatabase = true, Type = typeof(string) } }
                },
                StoredProc = "wt2_get_presence_on_workplace_extended",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Presence_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Backs GetLisPersonPasskind. passkind is a single string filter, and the row limit shares
        /// the Presence_MaxRowsCount key.
        /// </summary>
        private ReportTemplate GeneratePasskindReportTemplate()
        {
            return new PasskindReportTemplate(
                new Guid("57970FED-714A-4742-98C2-8EB8CEDD489C"),
                    "PasskindReport")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } },
                    { "passkind", new InputParameter { Name = "passkind", IsForDatabase = true, Type = typeof(string) } }
                },
                StoredProc = "wt_get_PersonnelPasskind",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Presence_MaxRowsCount"])
            };
        }

        /// <summary>
        /// working_region is a bool filter. GetPresenceReportData sets region_id to null rather
        /// than an array when no region is chosen.
        /// </summary>
        private ReportTemplate GeneratePresenceReportTemplate()
        {
            return new PresenceReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0867"),
                 "presence_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "region_id", new ListParameter { Name = "region_id", IsForDatabase = true, Type = typeof(Region) } },
                    { "working_region", new BoolParameter { Name = "working_region", IsForDatabase = true, Type = typeof(bool) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                },
                StoredProc = "wt2_get_presence_on_workplace",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Presence_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Each time range is a TimeParameter split into two database parameters, a begin and an
        /// end bound. Example: timeStart {08:00, 09:30} binds date_start_begin and date_start_end.
        /// The date range binds period_start and period_end. The remaining InputParameters are
        /// optional filters that GetPresenceTotalReportData may leave null.
        /// </summary>
        private ReportTemplate GeneratePresenceReportTotalTemplate()
        {
            return new PresenceTotalReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0823"),
                 "presenceTotal_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "timeStart", new TimeParameter { Name = "timeStart", IsForDatabase = true, Type = typeof(TimeSpan), DbParameterNames = new[] {"date_start_begin", "date_start_end"} } },
                    { "timeEnd", new TimeParameter { Name = "timeEnd", IsForDatabase = true, Type = typeof(TimeSpan), DbParameterNames = new[] {"date_end_begin", "date_end_end"} } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"period_start", "period_end"} } },
                    { "tabnum", new InputParameter { Name = "tabnum", IsForDatabase = true, Type = typeof(string) } },
                    { "contractNumber", new InputParameter { Name = "contractNumber", IsForDatabase = true, Type = typeof(string) } },
                    { "post", new InputParameter { Name = "post", IsForDatabase = true, Type = typeof(string) } },
                    { "specialty", new InputParameter { Name = "specialty", IsForDatabase = true, Type = typeof(string) } },
                    { "category", new InputParameter { Name = "category", IsForDatabase = true, Type = typeof(string) } },
                    { "course", new InputParameter { Name = "course", IsForDatabase = true, Type = typeof(string) } },
                    { "condition", new InputParameter { Name = "condition", IsForDatabase = true, Type = typeof(string) } },
                    { "seconds", new InputParameter { Name = "seconds", IsForDatabase = true, Type = typeof(int) } },
                    { "name", new InputParameter { Name = "name", IsForDatabase = true, Type = typeof(string) } },
                    { "surname", new InputParameter { Name = "surname", IsForDatabase = true, Type = typeof(string) } },
                    { "patronymic", new InputParameter { Name = "patronymic", IsForDatabase = true, Type = typeof(string) } }
                },
                StoredProc = "wt2_get_presence_on_workplace_total",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Presence_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Person list plus a two-value date range. The limit comes from
        /// RegViolations_MaxRowsCount.
        /// </summary>
        private ReportTemplate GenerateRegViolationsReportTemplate()
        {
            return new RegViolationsReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0868"),
                 "regulations_violations_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                        },
                StoredProc = "wt2_get_reg_violations_report",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["RegViolations_MaxRowsCount"])
            };
        }

        private ReportTemplate GenerateSummaryReportTemplate()
        {
            return new SummaryReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0869"),
                 "summary_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "department_id", new ListParameter { Name = "department_id", IsForDatabase = true, DbParameterNames = new[] {"parent_id"}, Type = typeof(int) } },
                    { "person_id", new ListParameter { Name = "person_id", IsForDatabase = true, Type = typeof(int?) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"startdate", "enddate"} } },
                    { "compressed_report", new BoolParameter { Name = "compressed_report", IsForDatabase = false, Type = typeof(bool) }}
                },
                StoredProc = "select * from wt2_summary_report(@person_id, @parent_id, @startdate, @enddate)",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Summary_MaxRowsCount"])
            };
        }

        /// <summary>
        /// The date parameter has the single database name date, so only one date reaches
        /// wt2_get_working_hours_account_t12.
        /// </summary>
        private ReportTemplate GenerateT12ReportTemplate()
        {
            return new T12ReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0870"),
                 "t12_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "department_id", new ListParameter { Name = "department_id", IsForDatabase = true, Type = typeof(Department) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date"} } }
                        },
                StoredProc = "wt2_get_working_hours_account_t12",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["T12_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Single department and a single date, both matching the T13 procedure's signature.
        /// </summary>
        private ReportTemplate GenerateT13ReportTemplate()
        {
            return new T13ReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0871"),
                 "t13_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "department_id", new ListParameter { Name = "department_id", IsForDatabase = true, Type = typeof(Department) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date"} } }
                        },
                StoredProc = "wt2_get_working_hours_account_t13",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["T13_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Shares its id, name, procedure and parameters with the T13 template. Only the template
        /// class differs, so the two reports get the same data and any difference comes from the
        /// subclass.
        /// </summary>
        private ReportTemplate GenerateT13_SimplifiedReportTemplate()
        {
            return new T13_SimplifiedReportTemplate(
                new Guid("E2882E4D-0FB1-4945-8859-075EA5BE0871"),
                 "t13_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "department_id", new ListParameter { Name = "department_id", IsForDatabase = true, Type = typeof(Department) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date"} } }
                        },
                StoredProc = "wt2_get_working_hours_account_t13",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["T13_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Person list and date range, with the row limit from HoursWorked_MaxRowsCount.
        /// </summary>
        private ReportTemplate GenerateDisciplineOvertimeReportTemplate()
        {
            return new DisciplineAndOvertimeReportTemplate(
                new Guid("182A9601-8ABA-49AD-B237-DC48FFE65B76"),
                 "discipline_overtime_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                },
                StoredProc = "wt2_get_discipline_overtime",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["HoursWorked_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Carries the same id and name as the discipline/overtime template. The person_list
        /// parameter is typed as the MSSQL Department type, and the procedure is
        /// wt2_summary_simplified_report.
        /// </summary>
        private ReportTemplate GenerateSummarySimplifiedReportTemplate()
        {
            return new SummarySimplifiedReportTemplate(
                new Guid("182A9601-8ABA-49AD-B237-DC48FFE65B76"),
                 "discipline_overtime_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(WorkTimeManagement.Data.MSSQL.Department) } },
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                },
                StoredProc = "wt2_summary_simplified_report",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["HoursWorked_MaxRowsCount"])
            };
        }

        /// <summary>
        /// No MaxRecordCount is set, so the template keeps its own default and no appSettings key
        /// is needed. no_readers is a BoolParameter whose Type is byte.
        /// </summary>
        private ReportTemplate GenerateAccessLevelsUsersReportTemplate()
        {
            return new ReportTemplate(
                new Guid("E5B1B6FF-293E-456F-92E3-5C71A0B08804"),
                 "access_levels_users")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                            { "no_readers", new BoolParameter { Name = "no_readers", IsForDatabase = true, Type = typeof(byte) } }
                        },
                StoredProc = "wt2_get_access_levels_users"
            };
        }

        /// <summary>
        /// Filters by access levels and readers. Readers are typed by the generated procedure
        /// result type wt2_get_readers_of_accessResult, and report_t is a byte-typed flag. There is
        /// no row limit.
        /// </summary>
        private ReportTemplate GenerateUsersOfAccessReadersReportTemplate()
        {
            return new ReportTemplate(
                new Guid("7DD3DB93-3622-4A8D-942B-BADAE3823D3A"),
                 "users_of_access_levels")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "access_list", new ListParameter { Name = "access_list", IsForDatabase = true, Type = typeof(AccessLevels) } },
                            { "readers_list", new ListParameter { Name = "readers_list", IsForDatabase = true, Type = typeof(wt2_get_readers_of_accessResult) } },
                            { "report_t", new BoolParameter { Name = "report_t", IsForDatabase = true, Type = typeof(byte) } }
                        },
                StoredProc = "wt2_get_users_of_access_readers",
            };
        }

        /// <summary>
        /// Person list, reader list and date range, with no row limit.
        /// </summary>
        private ReportTemplate GenerateWhereAreWalkingPersonReportTemplate()
        {
            return new ReportTemplate(
                new Guid("7FF86BB9-DF6E-4158-94E9-8F0A4145649A"),
                 "where_are_walking_person")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                            { "readers_list", new ListParameter { Name = "readers_list", IsForDatabase = true, Type = typeof(wt2_get_readers_of_accessResult) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                        },
                StoredProc = "wt2_get_where_are_walking_person",
            };
        }

        /// <summary>
        /// The row limit reuses Arrival_MaxRowsCount.
        /// </summary>
        private ReportTemplate GenerateFirstAndLastPassReportTemplate()
        {
            return new FirstAndLastPassReportTemplate(
                new Guid("611AA67B-2C47-4888-9D48-4A01DCA7CEFB"),
                 "first_and_last_pass")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date_start", "date_end"} } }
                        },
                StoredProc = "wt2_get_first_and_last_pass",
                MaxRecordCount = int.Parse(ConfigurationManager.AppSettings["Arrival_MaxRowsCount"])
            };
        }

        /// <summary>
        /// Binds four list filters and a date range. GetPhotoidentificationEventsReportData queries
        /// the same procedure directly, with an extra react list, rather than through this
        /// template.
        /// </summary>
        private ReportTemplate GeneratePhotoidentificationEventsReportTemplate()
        {
            return new ReportTemplate(
                new Guid("81935DAF-BBDB-4BD4-9494-3EBC175CFD29"),
                 "photoidentification_events")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                        {
                            { "person_list", new ListParameter { Name = "person_list", IsForDatabase = true, Type = typeof(Person) } },
                            { "Operators_list", new ListParameter { Name = "Operators_list", IsForDatabase = true, Type = typeof(Person) } },
                            { "Slaves_List", new ListParameter { Name = "Slaves_List", IsForDatabase = true, Type = typeof(Slave) } },
                            { "Events_List", new ListParameter { Name = "Events_List", IsForDatabase = true, Type = typeof(Events) } },
                            { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] { "date_start", "date_end" } } }
                        },
                StoredProc = "wt2_get_photoidentification_events",
            };
        }

        /// <summary>
        /// Reuses the id and name arrival_report, though its id differs from the arrival
        /// template's. The date parameter has a single database name, date, while
        /// GetUserStatusReportData assigns two dates.
        /// </summary>
        private ReportTemplate GenerateUserStatusReportTemplate()
        {
            return new ReportTemplate(
                new Guid("1C2B8439-29F7-4228-961C-28006DE083DE"),
                "arrival_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "date", new DateParameter { Name = "date", IsForDatabase = true, Type = typeof(DateTime), DbParameterNames = new[] {"date"} } }
                },
                StoredProc = "wt2_get_persons_status",
                MaxRecordCount = Int32.Parse(ConfigurationManager.AppSettings["Arrival_MaxRowsCount"])
            };
        }


        /// <summary>
        /// Shares id and name with the user-status template. dayAgo is an int input bound under the
        /// same database name, and no row limit is set.
        /// </summary>
        private ReportTemplate GenerateNoCommeEmployeesReportTemplate()
        {
            return new ReportTemplate(
                new Guid("1C2B8439-29F7-4228-961C-28006DE083DE"),
                "arrival_report")
            {
                ParameterDictionary = new Dictionary<string, ReportParameter>()
                {
                    { "dayAgo", new InputParameter { Name = "dayAgo", IsForDatabase = true, Type = typeof(int), DbParameterNames = new[] {"dayAgo"} } },
                    { "department_list", new ListParameter { Name = "department_list", IsForDatabase = true, Type = typeof(Department) } }
                },
                StoredProc = "wt2_get_no_come_employees",
             };
        }

        /// <summary>
        /// Rejects a null argument and accepts an OLE DB style string. The Provider keyword is
        /// removed, the case-insensitive lookup means its case does not matter, and the rest is
        /// reparsed by SqlConnectionStringBuilder. Example: "Provider=SQLOLEDB;Data
        /// Source=srv;Initial Catalog=wt;User ID=u;Password=p" becomes a SqlClient string without
        /// Provider. Any other keyword SqlClient does not know makes the builder throw
        /// ArgumentException.
        /// </summary>
        public WorkTimeStorage(string connectionString)
        {
            Guard.ArgumentNotNull(connectionString, "connectionString");

            // A plain builder drops the OLE DB Provider keyword (Mono has no OleDbConnectionStringBuilder).
            var connBuilder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            // Remove returns false and changes nothing when no Provider keyword is present, so
            // plain SqlClient strings pass through unchanged.
            connBuilder.Remove("Provider");

            // Reparsing through the SqlClient builder produces the string form that SqlConnection
            // and the data context accept.
            var sqlConnBuilder = new SqlConnectionStringBuilder(connBuilder.ConnectionString);
            _connectionString = sqlConnBuilder.ConnectionString;
        }

        /// <summary>
        /// Every read path gets a fresh context with tracking off and the long command timeout.
        /// Callers dispose it through using.
        /// </summary>
        private WorkTimeDataContext createDataContext()
        {
            return new WorkTimeDataContext(_connectionString)
            {
                ObjectTrackingEnabled = _defaultObjectTrackingEnabledValue,
                CommandTimeout = _defaultCommandTimeoutValue
            };
        }

        /// <summary>
        /// A null login resolves to the current web request's user name, or "anonymous" outside a
        /// request. The logins rs and anonymous, whether passed in or resolved, get every
        /// department sorted by name. Any other login, including an empty string, goes through
        /// wt_get_departments, and a failure there yields an empty list.
        /// </summary>
        public IEnumerable<IDepartment> GetDepartments(string login = null)
        {
           
            using (WorkTimeDataContext db = createDataContext())
            {
                if (login == null)
                    login = HttpContext.Current != null
                                ? HttpContext.Current.User.Identity.Name
                                : "anonymous";

                if (login == "rs" || login == "anonymous")
                {
                    // ToList runs the query before the using block disposes the context, so the
                    // returned list needs no open connection.
                    return (from d in db.Departments orderby d.Name select d).Cast<IDepartment>().ToList();
                }

                try
                {
                    return (from d in db.wt_get_departments(login) orderby d.Name select d).Cast<IDepartment>().ToList();
                }
                catch (Exception e)
                {
                    // Only the per-login path is guarded. Errors on the all-departments path above
                    // propagate to the caller.
                    Log.Error(e, "GetDepartments");
                    return new List<IDepartment>();
                }
            }
        }

        /// <summary>
        /// Returns every department with no login filtering, unlike GetDepartments.
        /// </summary>
        public IEnumerable<IDepartment> GetAllDepartments()
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                return (from d in db.Departments orderby d.Name select d).Cast<IDepartment>().ToList();
            }
        }

        /// <summary>
        /// A null or empty departmentId returns every person ordered by last name; otherwise only
        /// persons whose DepartmentId matches exactly.
        /// </summary>
        public IEnumerable<IPerson> GetPersons(string departmentId)
        {
            using (var db = createDataContext())
            {
                if (!string.IsNullOrEmpty(departmentId))
                    return (from person in db.Persons where person.DepartmentId == departmentId orderby person.LastName select person).Cast<IPerson>().ToList();
                return db.Persons.OrderBy(p => p.LastName).ToList();
            }
        }

        /// <summary>
        /// Two entries with Id and Name "*" and "-" are placed ahead of the real levels, which are
        /// sorted by name. Callers receive a fully materialized list.
        /// </summary>
        public IEnumerable<IAccessLevels> GetAccessLevels()
        {
            using (var db = createDataContext())
            {
                var special = new List<IAccessLevels>() { new AccessLevels { Id = "*", Name = "*" }, new AccessLevels { Id = "-", Name = "-" } };
                special.AddRange(from p in db.AccessLevels orderby p.Name select p);
                return special;
            }
        }

        /// <summary>
        /// Reads the first access row for the login and splits its Reports column on commas.
        /// Example: "arrival_report,late_report" gives two entries. No row, an empty value or any
        /// exception gives an empty list, and the exception is not logged.
        /// </summary>
        public IEnumerable<string> GetWTUserReports(string login)
        {
            using (var db = createDataContext())
            {
                try
                {
                    var result =
                        db.WTUsersReports.Where(p => p.UserLogin == login)
                          .Select(r => r.Reports)
                          .FirstOrDefault();

                    return !string.IsNullOrEmpty(result)
                               ? result.Split(',')
                               : new List<string>();
                }
                catch (Exception ex)
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Joins reports with commas, e.g. {"a","b"} gives "a,b" and an empty array gives "". Each
        /// user's existing rows are then replaced with one row holding that string. The delete runs
        /// and commits in RemoveReportsForUsers' own context before this context inserts, so the
        /// two steps are separate commits.
        /// </summary>
        public void AddWTReportsToUsers(string[] usernames, string[] reports)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                string reps = "";

                // Writes a comma after every element except the last. The one-element array {"a"}
                // gives "a" with no trailing comma, which GetWTUserReports splits back into one
                // entry.
                for (int i = 0; i < reports.Length; i++)
                {
                    reps += reports[i] + ((i == reports.Length - 1) ? "" : ",");
                }

                // Select is lazy. The entity objects are created when InsertAllOnSubmit enumerates
                // them, one per username with the same reps string.
                var users = usernames.Select(username => new WTUsersAccess_TO_Reports { Reports = reps, UserLogin = username });

                // Must run before the insert, or users would get a second row next to their old
                // one. GetWTUserReports reads only the first row per login.
                RemoveReportsForUsers(usernames);

                db.WTUsersReports.InsertAllOnSubmit(users);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Same replace-all pattern as AddWTReportsToUsers, applied to department ids. Example:
        /// {"10","20"} is stored as "10,20" for every given login.
        /// </summary>
        public void AddWTDepartmentsToUsers(string[] usernames, string[] departments)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                string dep = "";

                for (int i = 0; i < departments.Length; i++)
                {
                    dep += departments[i] + ((i == departments.Length - 1) ? "" : ",");
                }

                var users = usernames.Select(username => new WTUsersAccess_TO_Departments { DepartmentsId = dep, UserLogin = username });

                // Clears old department rows in a separate context and commit, so a failure in the
                // insert below leaves these users with no department rows.
                RemoveWTDepartmentsForUsers(usernames);


                db.WTUsersDepartments.InsertAllOnSubmit(users);

                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Deletes all department access rows whose login is in usernames. The Contains call
        /// becomes an SQL IN list, and an empty array deletes nothing.
        /// </summary>
        public void RemoveWTDepartmentsForUsers(string[] usernames)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                // The query is lazy. DeleteAllOnSubmit enumerates it, loading matching rows into
                // this tracked context so they can be marked for deletion.
                var rightsToRemove = db.WTUsersDepartments.Where(wt_users_rights => usernames.Contains(wt_users_rights.UserLogin));

                db.WTUsersDepartments.DeleteAllOnSubmit(rightsToRemove);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Report-access counterpart of RemoveWTDepartmentsForUsers. It also commits immediately in
        /// its own context.
        /// </summary>
        public void RemoveReportsForUsers(string[] usernames)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                var rightsToRemove = db.WTUsersReports.Where(wt_users_rights => usernames.Contains(wt_users_rights.UserLogin));

                db.WTUsersReports.DeleteAllOnSubmit(rightsToRemove);
                db.SubmitChanges();
            }
        }

        // AM

        public IEnumerable<IDepartment> GetAMDepartments(string login = null)
        {

            // Same login resolution and rs/anonymous shortcut as GetDepartments, but other logins
            // are filtered through am_get_departments. Failures are logged under the label
            // GetDepartments and yield an empty list.
            using (WorkTimeDataContext db = createDataContext())
            {
                if (login == null)
                    login = HttpContext.Current != null
                                ? HttpContext.Current.User.Identity.Name
                                : "anonymous";

                if (login == "rs" || login == "anonymous")
                {
                    return (from d in db.Departments orderby d.Name select d).Cast<IDepartment>().ToList();
                }

                try
                {
                    return (from d in db.am_get_departments(login) orderby d.Name select d).Cast<IDepartment>().ToList();
                }
                catch (Exception e)
                {
                    Log.Error(e, "GetDepartments");
                    return new List<IDepartment>();
                }
            }
        }

        /// <summary>
        /// AM counterpart of GetWTUserReports: it splits the first matching Reports string on
        /// commas, and unlike the WT version it logs exceptions before returning an empty list.
        /// </summary>
        public IEnumerable<string> GetAMUserReports(string login)
        {
            using (var db = createDataContext())
            {
                try
                {
                    var result =
                        db.AMUsersReports.Where(p => p.UserLogin == login)
                          .Select(r => r.Reports)
                          .FirstOrDefault();

                    return !string.IsNullOrEmpty(result)
                               ? result.Split(',')
                               : new List<string>();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetAMUserReports");
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Replaces the AM report rows for each user with one comma-joined string. The delete
        /// commits in RemoveAMReportsForUsers before this context inserts.
        /// </summary>
        public void AddAMReportsToUsers(string[] usernames, string[] reports)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                string reps = "";

                for (int i = 0; i < reports.Length; i++)
                {
                    reps += reports[i] + ((i == reports.Length - 1) ? "" : ",");
                }

                var users = usernames.Select(username => new AMUsersAccess_TO_Reports { Reports = reps, UserLogin = username });

                RemoveAMReportsForUsers(usernames);

                db.AMUsersReports.InsertAllOnSubmit(users);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Replaces AM department rows per user with the comma-joined department ids, removing old
        /// rows first in a separate commit.
        /// </summary>
        public void AddAMDepartmentsToUsers(string[] usernames, string[] departments)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                string dep = "";

                for (int i = 0; i < departments.Length; i++)
                {
                    dep += departments[i] + ((i == departments.Length - 1) ? "" : ",");
                }

                var users = usernames.Select(username => new AMUsersAccess_TO_Departments { DepartmentsId = dep, UserLogin = username });

                RemoveAMDepartmentsForUsers(usernames);


                db.AMUsersDepartments.InsertAllOnSubmit(users);

                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Deletes every AM department row whose login is in usernames, with tracking on so
        /// SubmitChanges can apply the deletions.
        /// </summary>
        public void RemoveAMDepartmentsForUsers(string[] usernames)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                var rightsToRemove = db.AMUsersDepartments.Where(am_users_rights => usernames.Contains(am_users_rights.UserLogin));

                db.AMUsersDepartments.DeleteAllOnSubmit(rightsToRemove);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Deletes every AM report row whose login is in usernames, committing immediately.
        /// </summary>
        public void RemoveAMReportsForUsers(string[] usernames)
        {
            using (WorkTimeDataContext db = createDataContext())
            {
                db.ObjectTrackingEnabled = true;

                var rightsToRemove = db.AMUsersReports.Where(am_users_rights => usernames.Contains(am_users_rights.UserLogin));

                db.AMUsersReports.DeleteAllOnSubmit(rightsToRemove);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns users from wt2_get_intellect_users sorted by name, followed by a "*"
        /// pseudo-person. Union keeps the first sequence's order, adds the second afterwards, and
        /// drops items it considers equal under default equality. The database part is materialized
        /// by ToList before the context is disposed.
        /// </summary>
        public IEnumerable<IPerson> GetIntellectUsers()
        {
            using (var db = createDataContext())
            {
                List<IPerson> li = new List<IPerson>() {new Person() { Id = "*", LastName = "*" } };
                return (from d in db.wt2_get_intellect_users() orderby d.Name select d).ToList().Union((IEnumerable<IPerson>)li);
            }
        }

        /// <summary>
        /// Lists slaves in procedure order; no sorting is applied.
        /// </summary>
        public IEnumerable<ISlave> GetSlaves()
        {
            using (var db = createDataContext())
            {
                return (from d in db.wt2_get_intellect_slaves() select d).Cast<ISlave>().ToList();
            }
        }

        /// <summary>
        /// Events from wt2_get_events sorted by name and materialized before disposal.
        /// </summary>
        public IEnumerable<IEvents> GetEvents()
        {
            using (var db = createDataContext())
            {
                return (from d in db.wt2_get_events() orderby d.Name select d).Cast<IEvents>().ToList();
            }
        }

        /// <summary>
        /// Post values from wt2_get_post_personnel sorted by name. Cast requires each row to be a
        /// PostPersonnel, or enumeration throws InvalidCastException.
        /// </summary>
        public List<PostPersonnel> GetPostPersonnel()
        {
            using (var db = createDataContext())
            {
                return (from d in db.wt2_get_post_personnel() orderby d.Name select d).Cast<PostPersonnel>().ToList();
            }
        }

        /// <summary>
        /// Runs raw SQL against DBSettings.IntellectDB through an Entity Framework DbContext, not
        /// the WorkTime connection. Values are trimmed before DISTINCT, so "  Staff " and "Staff"
        /// collapse to one "Staff", and blank or NULL values are excluded. On error it logs and
        /// returns null, not an empty list.
        /// </summary>
        public List<CategoryPersonnel> GetCategoryPersonnel()
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    var sql = @"SELECT DISTINCT Name
	                             FROM (
		                            SELECT RTRIM(LTRIM(personnelCat)) as Name
		                            FROM OBJ_PERSON
	                             ) A
	                             where isnull(Name,'') <> ''";

                    // SqlQuery maps the single Name column onto CategoryPersonnel by property
                    // name.
                    return db.Database.SqlQuery<CategoryPersonnel>(sql).ToList();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method GetCategoryPersonnel");
                    return null;
                }
            }
        }

        /// <summary>
        /// Same query shape as GetCategoryPersonnel over the specialty column, and it also returns
        /// null on failure.
        /// </summary>
        public List<SpecialtyPersonnel> GetSpecialtyPersonnel()
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    var sql = @"SELECT DISTINCT Name
	                             FROM (
		                            SELECT RTRIM(LTRIM(specialty)) as Name
		                            FROM OBJ_PERSON
	                             ) A
	                             where isnull(Name,'') <> ''";

                    return db.Database.SqlQuery<SpecialtyPersonnel>(sql).ToList();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method GetSpecialtyPersonnel");
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Reports whether dbo.obj_person in the Intellect database has a column with the given
        /// name. The name is passed as a parameter, not spliced into the SQL. A null field becomes
        /// DBNull; comparing Name with NULL matches nothing, so the result is 0 and the method
        /// returns false.
        /// </summary>
        public bool CheckExistFiledOnPerson(string field)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                var sql = @"IF EXISTS(SELECT 1 FROM sys.columns 
                                  WHERE Name = @field
                                  AND Object_ID = Object_ID(N'dbo.obj_person'))
		                          select 1
		                          ELSE
		                          select 0";

                // The IF/ELSE always selects exactly one row, so SingleOrDefault yields 1 or 0
                // here.
                var result = db.Database.SqlQuery<int>(sql, new SqlParameter("field", field ?? (object)DBNull.Value)).SingleOrDefault();
                return result == 1;
            }
        }

        /// <summary>
        /// Distinct trimmed non-empty course values from OBJ_PERSON. On error it logs and returns
        /// null.
        /// </summary>
        public List<CoursePersonnel> GetCoursePersonnel()
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    var sql = @"SELECT DISTINCT Name
	                             FROM (
		                            SELECT RTRIM(LTRIM(course)) as Name
		                            FROM OBJ_PERSON
	                             ) A
	                             where isnull(Name,'') <> ''";

                    return db.Database.SqlQuery<CoursePersonnel>(sql).ToList();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method GetCoursePersonnel");
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike the other OBJ_PERSON lookups, this one uses _connectionString and plain ADO.NET.
        /// It has no error handling, so connection or query failures propagate. No ORDER BY is
        /// given, so the order of the distinct values is up to the server.
        /// </summary>
        public List<string> GetTypePasskind() 
        {
            List<string> result = new List<string>();

             using (SqlConnection conn = new SqlConnection( _connectionString))
                 {
                    conn.Open();
                    string sql = "select distinct passkind from OBJ_PERSON where passkind <> '' AND passkind IS NOT NULL";
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                        using (SqlDataReader rdr = cmd.ExecuteReader())
                            while (rdr.Read())
                                result.Add(rdr.GetString(0));
                 }

            return result;
        }

        /// <summary>
        /// Fills the passkind template with the person ids, passkind filter and a two-value date
        /// range, then runs it through GetReportData.
        /// </summary>
        public DataSet GetLisPersonPasskind(IEnumerable<string> personalIds, string passkind, DateTime dateStart, DateTime dateEnd)
        {
            var id = string.Join(",",personalIds);
            var reportTemplate = GeneratePasskindReportTemplate();
            // Each report method copies the caller's sequence into an array, so the template holds
            // a fixed snapshot. A null sequence makes ToArray throw ArgumentNullException.
            reportTemplate.ParameterDictionary["person_list"].Value = personalIds.ToArray();
            reportTemplate.ParameterDictionary["passkind"].Value = passkind;
            reportTemplate.ParameterDictionary["date"].Value = new[] { dateStart, dateEnd };
            return GetReportData(reportTemplate);

        }

        /// <summary>
        /// Returns the operator reactions from wt2_get_react, cast to IOperatorAction, in procedure
        /// order.
        /// </summary>
        public IEnumerable<IOperatorAction> GetReacts()
        {
            using (var db = createDataContext())
            {
                return (from d in db.wt2_get_react() select d).Cast<IOperatorAction>().ToList();
            }
        }

         /// <summary>
         /// Access readers sorted by name. These supply the reader ids used by the readers_list
         /// report parameters.
         /// </summary>
         public IEnumerable<IReadersOfAccess> GetReaders()
        {
            using (var db = createDataContext())
            {
                return (from d in db.wt2_get_readers_of_access() orderby d.name select d).Cast<IReadersOfAccess>().ToList();
            }
        }

        /// <summary>
        /// OrderBy comes after Cast to IRegion. Sorting on the interface's Name still compiles into
        /// the database query, because LINQ to SQL resolves the interface member to the entity's
        /// column mapping.
        /// </summary>
        public IEnumerable<IRegion> GetRegions()
        {
            using (var db = createDataContext())
            {
                return db.Regions.Cast<IRegion>().OrderBy(d => d.Name).ToList();
            }
        }

        /// <summary>
        /// GetTable gives the schedules table directly, sorted by name. These ids are what the
        /// schedule_id report parameters receive.
        /// </summary>
        public IEnumerable<ISchedule> GetSchedules()
        {
            using (var db = createDataContext())
            {
                return db.GetTable<WorkSchedule>().Cast<ISchedule>().OrderBy(d => d.Name).ToList();
            }
        }


        /// <summary>
        /// Wraps the single region and date in one-element arrays because both are list-shaped
        /// parameters. compressed is passed as a bool and scheduleId as a plain string.
        /// </summary>
        public DataSet GetGeneralDetailedReportData(string region, DateTime current, IEnumerable<string> departments, bool compressed, string scheduleId)
        {
            var reportTemplate = GenerateGeneralDetailedReportTemplate();
            reportTemplate.ParameterDictionary["region_id"].Value = new[] {region};
            reportTemplate.ParameterDictionary["current_date"].Value = new[] { current };
            reportTemplate.ParameterDictionary["department_list"].Value = departments.ToArray();
            reportTemplate.ParameterDictionary["compressed"].Value = compressed;
            reportTemplate.ParameterDictionary["schedule_id"].Value = scheduleId;
            return GetReportData(reportTemplate);
        }

        public DataSet GetArrivalReportWithLatecomersData(IEnumerable<string> employees, DateTime from, DateTime to)
        {
            // The date range is set before the person list; assignment order does not matter
            // because values are looked up by key.
            var reportTemplate = GetArrivalReportWithLatecomersTemplate();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["person_list"].Value = employees.ToArray();
            return GetReportData(reportTemplate);
        }

        public DataSet GetCountPersonReportData(string region, DateTime from, DateTime to, IEnumerable<string> departments)
        {
            // The cast cannot fail because the factory always builds a CountPersonReportTemplate.
            // It gives access to the subclass type if needed.
            var reportTemplate = (CountPersonReportTemplate)GenerateCountPersonOnRegionReportTemplate();
            reportTemplate.ParameterDictionary["region_id"].Value = new[] { region };
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["department_list"].Value = departments.ToArray();
            return GetReportData(reportTemplate);
        }


        public DataSet GetGeneralReportData(string region, DateTime current, IEnumerable<string> departments, string scheduleId, bool compressed)
        {
            var reportTemplate = GenerateGeneralReportTemplate();
            reportTemplate.ParameterDictionary["region_id"].Value = new[] { region };
            reportTemplate.ParameterDictionary["current_date"].Value = new[] { current };
            reportTemplate.ParameterDictionary["department_list"].Value = departments.ToArray();
            reportTemplate.ParameterDictionary["schedule_id"].Value = scheduleId;
            // Sent as the string "1" or "0", unlike GetGeneralDetailedReportData, which assigns
            // the bool directly to the same kind of BoolParameter.
            reportTemplate.ParameterDictionary["compressed"].Value = compressed ? "1" : "0";
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Person list and a two-value date range; nothing else is configurable for this report.
        /// </summary>
        public DataSet GetRegViolationsReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            var reportTemplate = GenerateRegViolationsReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// truantsOnly is passed through as a bool into the template's truants_only parameter.
        /// </summary>
        public DataSet GetHoursWorkedReportData(IEnumerable<string> persons, DateTime from, DateTime to, bool truantsOnly)
        {
            var reportTemplate = GenerateHoursWorkedReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["truants_only"].Value = truantsOnly;
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// schedule_id is passed unchanged; a null id leaves the parameter value null.
        /// </summary>
        public DataSet GetArrivalLeavingWithScheduleReportData(IEnumerable<string> persons, DateTime from, DateTime to, string schedule_id)
        {
            var reportTemplate = GenerateArrivalLeavingWithScheduleReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["schedule_id"].Value = schedule_id;
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Same shape as the errors and regulations reports: persons plus a from/to pair.
        /// </summary>
        public DataSet GetDocumentsReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            var reportTemplate = GenerateDocumentsReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Fills the errors template with persons and the date pair before execution.
        /// </summary>
        public DataSet GetErrorsReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            var reportTemplate = GenerateErrorsReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// isMonthly fills the ismonthly flag. The date parameter receives both dates though it
        /// lists only date_start as a database name.
        /// </summary>
        public DataSet GetLateReportData(IEnumerable<string> persons, DateTime from, DateTime to, bool isMonthly)
        {
            var reportTemplate = GenerateLateReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["ismonthly"].Value = isMonthly;
            return GetReportData(reportTemplate);
        }

        public DataSet GetPresenceReportData(IEnumerable<string> persons, string region, bool onlyWorkinRegion, DateTime from, DateTime to)
        {
            var reportTemplate = GeneratePresenceReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            // An empty or null region sets the list parameter to null instead of a one-element
            // array holding an empty string.
            reportTemplate.ParameterDictionary["region_id"].Value = string.IsNullOrEmpty(region) ? null : new[] { region };
            reportTemplate.ParameterDictionary["working_region"].Value = onlyWorkinRegion;
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Binds every filter by key. The optional string filters default to null and are assigned
        /// as null when the caller omits them. seconds is always sent because it is a non-nullable
        /// int.
        /// </summary>
        public DataSet GetPresenceTotalReportData(IEnumerable<string> persons, TimeSpan timeStartBegin, TimeSpan timeStartEnd, TimeSpan timeEndBegin, TimeSpan timeEndEnd, 
                                                  DateTime periodFrom, DateTime periodTo, string condition, int seconds, string name, string surname, 
                                                  string patronymic, string tabnum = null, string contractNumber = null, string post = null, 
                                                  string specialty = null, string category = null, string course = null)
        {
            var reportTemplate = GeneratePresenceReportTotalTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            // Each pair goes into a TimeParameter whose two database names receive begin and end
            // in array order, so swapping the arguments swaps the bounds.
            reportTemplate.ParameterDictionary["timeStart"].Value = new[] { timeStartBegin, timeStartEnd };
            reportTemplate.ParameterDictionary["timeEnd"].Value = new[] { timeEndBegin, timeEndEnd };
            reportTemplate.ParameterDictionary["date"].Value = new[] { periodFrom, periodTo };
            reportTemplate.ParameterDictionary["tabnum"].Value = tabnum;
            reportTemplate.ParameterDictionary["contractNumber"].Value = contractNumber;
            reportTemplate.ParameterDictionary["post"].Value = post;
            reportTemplate.ParameterDictionary["specialty"].Value = specialty;
            reportTemplate.ParameterDictionary["category"].Value = category;
            reportTemplate.ParameterDictionary["course"].Value = course;
            reportTemplate.ParameterDictionary["condition"].Value = condition;
            reportTemplate.ParameterDictionary["seconds"].Value = seconds;
            reportTemplate.ParameterDictionary["name"].Value = name;
            reportTemplate.ParameterDictionary["surname"].Value = surname;
            reportTemplate.ParameterDictionary["patronymic"].Value = patronymic;
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Runs wt2_get_presence_on_workplace2 on the Intellect database through EF rather than a
        /// template. Lists are comma-joined, e.g. persons {"1","5"} gives "1,5" and an empty
        /// sequence gives "". Time bounds are sent as TimeSpan.ToString text such as "08:30:00".
        /// Null seconds or condition become DBNull. Rows map to PresenceReportData by column name.
        /// </summary>
        public List<PresenceReportData> GetPresenceReportDataExtended(IEnumerable<string> persons, IEnumerable<string> region, bool onlyWorkinRegion, DateTime periodFrom, DateTime periodTo,
                                               TimeSpan timeStartBegin, TimeSpan timeStartEnd, TimeSpan timeEndBegin, TimeSpan timeEndEnd, string condition = null, int? seconds = null)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"exec wt2_get_presence_on_workplace2 @person_list, @region_id, @working_region,
                                                                                      @date_start, @date_end, @date_start_begin,
                                                                                      @date_start_end, @date_end_begin, @date_end_end,
                                                                                      @seconds, @condition";

                // The SQL text's placeholders match these ParameterName values, so renaming one
                // requires changing both places.
                var sqlData = new SqlParameter[]
                    {
                                  new SqlParameter { Value = string.Join(",",persons), DbType = DbType.String, ParameterName = "person_list"},
                                  new SqlParameter { Value = string.Join(",",region), DbType = DbType.String, ParameterName = "region_id"},
                                  new SqlParameter { Value = onlyWorkinRegion,DbType = DbType.Boolean, ParameterName = "working_region" },
                                  new SqlParameter {Value = periodFrom, DbType = DbType.DateTime, ParameterName = "date_start"},
                                  new SqlParameter {Value = periodTo, DbType = DbType.DateTime, ParameterName = "date_end"},
                                  new SqlParameter {Value = timeStartBegin.ToString(),DbType = DbType.String,ParameterName = "date_start_begin"},
                                  new SqlParameter {Value = timeStartEnd.ToString(),DbType = DbType.String, ParameterName = "date_start_end"},
                                  new SqlParameter {Value = timeEndBegin.ToString(),DbType = DbType.String,ParameterName = "date_end_begin"},
                                  new SqlParameter {Value = timeEndEnd.ToString(),DbType = DbType.String, ParameterName = "date_end_end"},
                                  new SqlParameter {Value = (object)seconds ?? DBNull.Value, DbType = DbType.Int32, ParameterName = "seconds"},
                                  new SqlParameter {Value = (object)condition ?? DBNull.Value, DbType = DbType.String, ParameterName = "condition"}
                              };

                List<PresenceReportData> result =
                    db.Database.SqlQuery<PresenceReportData>(sql, sqlData).ToList();
                return result;
            }
        }

        /// <summary>
        /// Fills the arrival template with persons, the date pair and the monthly flag.
        /// </summary>
        public DataSet GetArrivalReportData(IEnumerable<string> persons, DateTime from, DateTime to, bool isMonthly)
        {
            var reportTemplate = GenerateArrivalReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["ismonthly"].Value = isMonthly;
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Uses only the start date, matching the date parameter's single database name; the to
        /// argument is not passed on.
        /// </summary>
        public DataSet WelvoNix12ReportData(string department, DateTime from, DateTime to)
        {
            var reportTemplate = (T12ReportTemplate)GenerateT12ReportTemplate();
            reportTemplate.ParameterDictionary["department_id"].Value = new[] { department };
            reportTemplate.ParameterDictionary["date"].Value = new[] { from };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// One department and one date. The cast matches the factory's concrete type.
        /// </summary>
        public DataSet WelvoNix13ReportData(string department, DateTime from)
        {
            var reportTemplate = (T13ReportTemplate)GenerateT13ReportTemplate();
            reportTemplate.ParameterDictionary["department_id"].Value = new[] { department };
            reportTemplate.ParameterDictionary["date"].Value = new[] { from };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Binds the same values as WelvoNix13ReportData but runs through the simplified template
        /// subclass.
        /// </summary>
        public DataSet WelvoNix13_SimplifiedReportData(string department, DateTime from)
        {
            T13_SimplifiedReportTemplate rep = (T13_SimplifiedReportTemplate)GenerateT13_SimplifiedReportTemplate();
            rep.ParameterDictionary["department_id"].Value = new[] { department };
            rep.ParameterDictionary["date"].Value = new[] { from };
            return GetReportData(rep);
        }

        /// <summary>
        /// Exactly one of department_id and person_id gets a value. With person null the department
        /// id is sent and person_id is null; otherwise only the person. Example: person "42" gives
        /// person_id ["42"] and department_id null. compressed_report is set but kept off the
        /// database call.
        /// </summary>
        public DataSet GetSummaryReportData(string department, string person, DateTime from, DateTime to, bool compressed)
        {
            var reportTemplate = (SummaryReportTemplate)GenerateSummaryReportTemplate();
            reportTemplate.ParameterDictionary["department_id"].Value = person == null ? new[] { department } : null;
            reportTemplate.ParameterDictionary["person_id"].Value = person == null ? null : new[] { person };
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            reportTemplate.ParameterDictionary["compressed_report"].Value = compressed;
            return GetReportData(reportTemplate);
        }


        /// <summary>
        /// Persons and a from/to pair for the discipline/overtime procedure.
        /// </summary>
        public DataSet GetDisciplineAndOvertimeReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            var reportTemplate = GenerateDisciplineOvertimeReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Passes person ids into a list parameter typed as Department.
        /// </summary>
        public DataSet GetSummarySimplifiedReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            var reportTemplate = (SummarySimplifiedReportTemplate)GenerateSummarySimplifiedReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// noReaders is assigned as a bool to a parameter declared with type byte.
        /// </summary>
        public DataSet GetAccessLevelsUsersReportData(IEnumerable<string> personsIds, bool noReaders)
        {
            var reportTemplate = GenerateAccessLevelsUsersReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = personsIds.ToArray();
            reportTemplate.ParameterDictionary["no_readers"].Value = noReaders;
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Three inputs: access level ids, reader ids and the type flag sent as report_t.
        /// </summary>
        public DataSet GetUsersOfAccessReadersReportData(IEnumerable<string> access, IEnumerable<string> readers, bool type)
        {
            var reportTemplate = GenerateUsersOfAccessReadersReportTemplate();
            reportTemplate.ParameterDictionary["access_list"].Value = access.ToArray();
            reportTemplate.ParameterDictionary["readers_list"].Value = readers.ToArray();
            reportTemplate.ParameterDictionary["report_t"].Value = type;
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Person and reader id lists plus a two-date range.
        /// </summary>
        public DataSet GetWhereAreWalkingPersonReportData(IEnumerable<string> personsIds, IEnumerable<string> readers, DateTime from, DateTime to)
        {
            var reportTemplate = GenerateWhereAreWalkingPersonReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = personsIds.ToArray();
            reportTemplate.ParameterDictionary["readers_list"].Value = readers.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }
        /// <summary>
        /// First/last pass report for persons over a date range, limited by Arrival_MaxRowsCount.
        /// </summary>
        public DataSet GetFirstAndLastPassReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            var reportTemplate = GenerateFirstAndLastPassReportTemplate();
            reportTemplate.ParameterDictionary["person_list"].Value = persons.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Queries the photo-identification procedure directly through EF on the Intellect
        /// database. It adds a React_List argument that the template version lacks. Each list is
        /// comma-joined, empty sequences become "", and null sequences make string.Join throw.
        /// </summary>
        public List<PhotoidentificationEventsData> GetPhotoidentificationEventsReportData(IEnumerable<string> persons, IEnumerable<string> operators,
            IEnumerable<string> slaves, IEnumerable<string> events, IEnumerable<string> reacts, DateTime from, DateTime to)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Placeholder order matches the procedure's positional arguments, while each value
                // is bound by ParameterName from the array below.
                var sql = @"exec wt2_get_photoidentification_events @person_list, @Operators_list, @Slaves_List, @Events_List, @React_List, @date_start, @date_end";

                var sqlData = new SqlParameter[]
                                  {
                                      new SqlParameter { Value = string.Join(",",persons),DbType = DbType.String, ParameterName = "person_list"},
                                      new SqlParameter { Value = string.Join(",",operators), DbType = DbType.String, ParameterName = "Operators_list"},
                                      new SqlParameter { Value = string.Join(",",slaves), DbType = DbType.String, ParameterName = "Slaves_List"},
                                      new SqlParameter { Value = string.Join(",",events), DbType = DbType.String, ParameterName = "Events_List"},
                                      new SqlParameter { Value = string.Join(",",reacts), DbType = DbType.String, ParameterName = "React_List"},
                                      new SqlParameter { Value = from, DbType = DbType.DateTime, ParameterName = "date_start" },
                                      new SqlParameter { Value = to, DbType = DbType.DateTime, ParameterName = "date_end" }
                                  };

                List<PhotoidentificationEventsData> result =
                    db.Database.SqlQuery<PhotoidentificationEventsData>(sql, sqlData).ToList();
                return result;
            }

        }
        
        /// <summary>
        /// Both dates are assigned, though the template's date parameter lists only the single
        /// database name date.
        /// </summary>
        public DataSet GetUserStatusReportData(DateTime from, DateTime to)
        {
            var reportTemplate = GenerateUserStatusReportTemplate();
            reportTemplate.ParameterDictionary["date"].Value = new[] { from, to };
            return GetReportData(reportTemplate);
        }


        /// <summary>
        /// dayAgo is an int look-back count, and the department ids are copied into the list
        /// parameter.
        /// </summary>
        public DataSet GetNoCommeEmployeesReportData(int dayAgo, IEnumerable<string> departments)
        {
            var reportTemplate = GenerateNoCommeEmployeesReportTemplate();
            reportTemplate.ParameterDictionary["dayAgo"].Value = dayAgo;
            reportTemplate.ParameterDictionary["department_list"].Value = departments.ToArray();
            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Shared execution step for every template-based report. It creates an unopened connection
        /// on _connectionString and an empty adapter. Opening, building the command and filling the
        /// DataSet are left to GetPreparedData. Both objects are disposed when it returns, so its
        /// DataSet must already be filled by then.
        /// </summary>
        internal DataSet GetReportData(ReportTemplate reportTemplate)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                using (var adapter = new SqlDataAdapter())
                {
                    return reportTemplate.GetPreparedData(connection, adapter);
                }
            }
        }



        /// <summary>
        /// Runs any stored procedure by name with caller-built parameters and fills a new DataSet,
        /// one table per result set. Virtual so subclasses can replace it.
        /// </summary>
        public virtual DataSet GetData(string StoredProc, List<SqlParameter> parameterDictionary)
        {

            DataSet ds = new DataSet();

            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                SqlCommand cmd = conn.CreateCommand();

                int timeout;
                // Uses the CommandTimeout appSettings value only when it parses as an integer.
                // Example: "600" gives 600 seconds, while a missing or non-numeric value keeps the
                // SqlCommand default of 30 seconds.
                if (!String.IsNullOrEmpty(ConfigurationManager.AppSettings["CommandTimeout"]) && Int32.TryParse(ConfigurationManager.AppSettings["CommandTimeout"], out timeout))
                {
                    cmd.CommandTimeout = timeout;
                }

                cmd.CommandText = StoredProc;
                // CommandText must be a bare procedure name, not a SQL statement such as the
                // summary template's SELECT, because it is run as a stored procedure.
                cmd.CommandType = CommandType.StoredProcedure;

                foreach (var parameter in parameterDictionary)
                {
                    // A SqlParameter can belong to only one command's collection at a time.
                    // Passing the same list objects to another command later throws
                    // ArgumentException.
                    cmd.Parameters.Add(parameter);
                }

                using (SqlDataAdapter da = new SqlDataAdapter())
                {
                    da.SelectCommand = cmd;
                    // Fill opens the closed connection itself and closes it afterwards. The using
                    // block on the connection disposes it even if Fill throws.
                    da.Fill(ds);
                }

            }

            return ds;
        }
    }
}
