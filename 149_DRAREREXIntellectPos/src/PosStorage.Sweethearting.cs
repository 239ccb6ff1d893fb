/*
 * Reads and writes sweethearting data in three stores: detector alarms from the Intellect protocol
 * tables, sweethearting events and analysis watermarks through the context from createContext, and
 * cashier function code words in the ReportSystem database. The sweethearting-event and watermark
 * methods catch every exception, log it and return an empty list, null, empty string or fixed
 * fallback time. The detector, PosFunctions, product and cancellation queries catch nothing, so
 * their failures reach the caller. The Calendar rows act as shared state: the Get/Set watermark
 * pair reads and writes the same name keys. checkDB creates the PosFunctions table that
 * GetPosFunction and SavePosFunction read and write, so it has to run before them on a fresh
 * database.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Data.MsSql;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Intellect.Pos.Types;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {      

        /// <summary>
        /// Returns detector alarms for one camera with timestamps in the half-open range [from,
        /// to), oldest first. The alarm start and finish times come from the JSON in param0. If the
        /// first detected object has no time set, they fall back to the row timestamp.
        /// </summary>
        public IEnumerable<SweatheartingDetectorEvent> GetSweatheartingDetectorEvents(DateTime from, DateTime to, String cameraGuid)
        {
            using (DbContext context = new DbContext(_intellectDBConnectionString))
            {
                // The "s" format keeps whole seconds only, so fractional seconds in from and to
                // are dropped before the comparison. The SELECT fills AlarmStartTime and
                // AlarmFinishTime with the row date, which stays the value when param0 yields
                // nothing usable.
                string query = string.Format(@"
                SELECT
	                p.[pk] as [Id],
	                p.[date] as TimeStamp,
                    o.[parent_id] as [CameraGUID],
                    p.param0,
                    p.[date] as [AlarmStartTime],
                    p.[date] as [AlarmFinishTime]
      
                  FROM [dbo].[PROTOCOL] as p
                  INNER JOIN [dbo].[OBJ_SWEETHEARTING_DETECTOR] as o
                  ON o.[id] = p.[objid]
                  WHERE p.[objtype] = 'SWEETHEARTING_DETECTOR' and p.[action] = 'SWEETHEARTING_ACTION'
                        and p.[date]  >= '{0}' AND p.[date] < '{1}' AND o.[parent_id] = @cameraGuid
                  ORDER by p.[date]
            ", from.ToString("s"), to.ToString("s"));
                // A null cameraGuid is sent as an empty string, so the camera filter is always a
                // bound parameter.
                var result = context.Database.SqlQuery<SweatheartingDetectorEvent>(query, new SqlParameter("@cameraGuid", cameraGuid ?? string.Empty)).ToList();

                foreach (SweatheartingDetectorEvent sweatheartingDetectorEvent in result)
                {
                    var jsonParam = sweatheartingDetectorEvent.param0;
                    // The converter reads compact ISO dates with up to six optional fractional
                    // digits (yyyyMMddTHHmmss.FFFFFF). Exceptions from this call are not caught
                    // here.
                    var alarmSettings = JsonConvert.DeserializeObject<AlaramSettings>(jsonParam,
                        new JsonConverter[]
                            {
                                new IsoDateTimeConverter{DateTimeFormat = "yyyyMMddTHHmmss.FFFFFF"}
                            });

                    if (alarmSettings != null && alarmSettings.detectedObjects != null)
                    {
                        // Only the first detected object is used; any others in the same alarm are
                        // ignored.
                        var detectedObjects = alarmSettings.detectedObjects.FirstOrDefault();

                        if (detectedObjects != null)
                        {
                            // A parsed time equal to DateTime.MinValue means the JSON lacked that
                            // field, so the row timestamp is used instead.
                            sweatheartingDetectorEvent.AlarmStartTime = detectedObjects.alarmStartTime > DateTime.MinValue ? detectedObjects.alarmStartTime : sweatheartingDetectorEvent.TimeStamp ;
                            sweatheartingDetectorEvent.AlarmFinishTime = detectedObjects.alarmFinishTime > DateTime.MinValue ? detectedObjects.alarmFinishTime : sweatheartingDetectorEvent.TimeStamp;
                        }
                        else
                        {
                            // An empty detectedObjects list leads here, pinning both alarm times
                            // to the row timestamp.
                            sweatheartingDetectorEvent.AlarmStartTime = sweatheartingDetectorEvent.TimeStamp;
                            sweatheartingDetectorEvent.AlarmFinishTime = sweatheartingDetectorEvent.TimeStamp;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns at most limit events between the two bounds, inclusive at both ends, and accepts
        /// the bounds in either order. Passing from later than to asks for newest first. For
        /// example, from 10:00 and to 09:00 searches 09:00–10:00 in DESC order, so TOP picks the
        /// latest limit rows.
        /// </summary>
        public IEnumerable<SweatheartingEvent> GetSweatheartingEvents(DateTime from, DateTime to, int limit)
        {
            using (var context = createContext())
            {
                try
                {
                    // start and finish are the sorted bounds, so the WHERE clause stays valid
                    // whichever way round the caller passes them.
                    var start = from < to ? from : to;
                    var finish = from < to ? to : from;
                    var direction = from > to;

                    var query = @"
                      SELECT TOP {0} [Id],[TimeStamp],[PosId],[CashierNumber],[StatusId],[Comment]
	                    FROM dbo.[SweatheartingEvent]
	                    WHERE [TimeStamp] >= '{1}' AND [TimeStamp] <= '{2}'
                        ORDER by [TimeStamp] {3}
                    ";
                    // An empty direction leaves SQL Server's default ascending order.
                    query = string.Format(query, limit, start.ToString("s"), finish.ToString("s"), direction ? "DESC" : string.Empty);

                    var data = context.ExecuteQuery<SweatheartingEvent>(query).ToList();

                    return data;
                }
                catch (Exception error)
                {
                    Log.Error(error, "GetSweatheartingDetectorEvents from POS database failed");

                    // On any failure the caller gets an empty list instead of an exception.
                    return new List<SweatheartingEvent>();
                }
            }
        }

        /// <summary>
        /// Returns all events whose timestamp falls on the calendar day of date, newest first. When
        /// posId is given, only that POS's events are returned.
        /// </summary>
        public IEnumerable<SweatheartingEvent> GetSweatheartingEventsFilter(string posId, DateTime date)
        {
            using (var context = createContext())
            {
                try
                {
                    string query;
                    // A null or empty posId selects the query without the PosId condition, which
                    // leaves {1} unused.
                    if (string.IsNullOrEmpty(posId))
                    {
                        query = @"
                          SELECT [Id],[TimeStamp],[PosId],[CashierNumber],[StatusId],[Comment]
	                        FROM dbo.[SweatheartingEvent]
	                        where CONVERT(date, TimeStamp) = {0}
                            ORDER by [TimeStamp] desc
                        ";
                    }
                    else
                    {
                        query = @"
                          SELECT [Id],[TimeStamp],[PosId],[CashierNumber],[StatusId],[Comment]
	                        FROM dbo.[SweatheartingEvent]
	                        where CONVERT(date, TimeStamp) = {0} and PosId = {1}
                            ORDER by [TimeStamp] desc
                        ";
                    }
                    
                    // Only the day part of date is sent, as yyyy-MM-dd, and compared with
                    // CONVERT(date, TimeStamp), so any time of day on that date matches.
                    var parametrs = new object[] { date.Date.ToString("yyyy-MM-dd"), posId };

                    var data = context.ExecuteQuery<SweatheartingEvent>(query, parametrs).ToList();

                    return data;
                }
                catch (Exception error)
                {
                    Log.Error(error, "GetSweatheartingEventsFilter from POS database failed");

                    return new List<SweatheartingEvent>();
                }
            }
        } 

        /// <summary>
        /// Returns the event with the given Id, or null when none exists or the query fails.
        /// </summary>
        public SweatheartingEvent GetSweatheartingEvent(Guid eventId)
        {
            using (var context = createContext())
            {
                try
                {
                    var query = @"
                      SELECT [Id],[TimeStamp],[PosId],[CashierNumber],[StatusId],[Comment]
	                    FROM dbo.[SweatheartingEvent]
	                    WHERE [Id] = '{0}'
                    ";
                    query = string.Format(query, eventId.ToString());

                    // FirstOrDefault gives null when no row matches.
                    var data = context.ExecuteQuery<SweatheartingEvent>(query).FirstOrDefault();

                    return data;
                }
                catch (Exception error)
                {
                    Log.Error(error, "GetSweatheartingEvent from POS database failed");

                    return null;
                }
            }
        }

        /// <summary>
        /// Inserts one event row. Failures are logged without the exception and are not reported to
        /// the caller.
        /// </summary>
        public void CreateSweatheartingEvent(SweatheartingEvent evt)
        {
            using (var context = createContext())
            {
                try
                {
                    var query = @"
                      INSERT INTO [dbo].[SweatheartingEvent]
                        ([Id],[TimeStamp],[PosId],[CashierNumber],[StatusId],[Comment]) 
                      VALUES 
                        ({0},{1},{2},{3},{4},{5})
                    ";
                    // The parameters follow the column order of the INSERT. The timestamp is sent
                    // as text with millisecond precision, and FFF drops trailing zero fractions.
                    var parameters = new object[] { 
                        evt.Id,
                        evt.TimeStamp.ToString("yyyy-MM-dd'T'HH:mm:ss.FFF"), 
                        evt.PosId, 
                        evt.CashierNumber,
                        evt.StatusId,
                        evt.Comment
                    };
                    
                    var recordsCount = context.ExecuteCommand(query, parameters);
                }
                catch (Exception)
                {
                    Log.Error(@"CreateSweatheartingEvent from POS database failed");
                }
            }
        }

        /// <summary>
        /// Reads the global analysis watermark, the Calendar row named
        /// SweatheartingAlreadyAnalyzedDateTime. If the row is missing or the read fails, it
        /// returns a fixed fallback time parsed from a constant.
        /// </summary>
        public DateTime GetSweatheartingAlreadyAnalyzedDateTime()
        {
            using (var context = createContext())
            {
                try
                {
                    var query = @"
                      SELECT [TimeStamp]
	                    FROM dbo.[Calendar]
	                    WHERE [Name] = 'SweatheartingAlreadyAnalyzedDateTime'
                    ";

                    // A missing row makes FirstOrDefault return DateTime.MinValue, which the next
                    // check maps to the fallback.
                    var date = context.ExecuteQuery<DateTime>(query).FirstOrDefault();
                    if (date == DateTime.MinValue)
                        return DateTime.ParseExact("2001-01-01T00:00:00.000", "yyyy-MM-ddTHH:mm:ss.FFF", CultureInfo.InvariantCulture);

                    return date;
                }
                catch (Exception error)
                {
                    Log.Error(error, "GetSweatheartingAlreadyAnalyzedDateTime from POS database failed");

                    return DateTime.ParseExact("2001-01-01T00:00:00.000","yyyy-MM-ddTHH:mm:ss.FFF", CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Reads the watermark for one POS from the Calendar row named 'PosGuid ' plus the guid,
        /// with the space included. This is the same key SetSweatheartingAlreadyAnalyzedDateTime
        /// writes.
        /// </summary>
        public DateTime GetSweatheartingAlreadyAnalyzedDateTime(string posGuid)
        {
            using (var context = createContext())
            {
                try
                {
                    var query = @"
                            SELECT [TimeStamp]
	                        FROM dbo.[Calendar]
	                        WHERE [Name] = 'PosGuid ' + {0}
                    ";

                    var date = context.ExecuteQuery<DateTime>(query, posGuid ?? string.Empty).FirstOrDefault();
                    // A POS with no row of its own inherits the global watermark.
                    if (date == DateTime.MinValue)
                        return GetSweatheartingAlreadyAnalyzedDateTime();

                    return date;
                }
                catch (Exception error)
                {
                    Log.Error(error, "GetSweatheartingAlreadyAnalyzedDateTime from POS database failed");

                    // On error this returns the fixed fallback directly, without consulting the
                    // global watermark.
                    return DateTime.ParseExact("2001-01-01T00:00:00.000", "yyyy-MM-ddTHH:mm:ss.FFF", CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Stores the watermark for one POS as an upsert. It tries an UPDATE first and INSERTs only
        /// when no row matched, so a second call for the same guid overwrites the value.
        /// </summary>
        public void SetSweatheartingAlreadyAnalyzedDateTime(DateTime to, string posGuid)
        {
            using (var context = createContext())
            {
                try
                {
                    var updateQuery = @"
                        UPDATE dbo.[Calendar]
                        SET [TimeStamp] = {0}
	                    WHERE [Name] = 'PosGuid ' + {1}
                    ";

                    // The guid is combined into the key the same way as in the reader. A null guid
                    // becomes the key 'PosGuid ' alone.
                    var affectedRowsCount = context.ExecuteCommand(updateQuery, to.ToString("yyyy-MM-dd'T'HH:mm:ss.FFF"), posGuid ?? string.Empty);

                    // Zero affected rows means no Calendar row exists yet for this key.
                    if (affectedRowsCount == 0)
                    {
                        try
                        {
                            var createQuery = @"
                            INSERT INTO dbo.[Calendar] ([Name], [TimeStamp])
                            VALUES('PosGuid ' + {0}, {1})
                            ";

                            context.ExecuteCommand(createQuery, posGuid ?? string.Empty, to.ToString("yyyy-MM-dd'T'HH:mm:ss.FFF"));

                        }
                        catch (Exception error)
                        {
                            Log.Error(error, "SetSweatheartingAlreadyAnalyzedDateTime from POS database failed");
                        }
                    }
                }
                catch (Exception error)
                {
                    Log.Error(error, "SetSweatheartingAlreadyAnalyzedDateTime from POS database failed");
                }
            }
        }

        /// <summary>
        /// Sets an event's status and prepends a history entry to its comment, then returns the new
        /// full comment. It returns an empty string on failure.
        /// </summary>
        public string SetSweatheartingEventStatus(Guid eventID, string userName, DateTime date, Guid statusID, string statusName, string comment, float? elapsedSeconds)
        {
            // The current comment is read first so the new entry can be placed above it. An
            // unknown eventID gives null here, which fails inside the try below and yields an
            // empty string.
            var sweatheartingEvent = GetSweatheartingEvent(eventID);
            using (var context = createContext())
            {
                try
                {
                    // Each entry has the form "[date] user: status", then the new comment and then
                    // the previous comment, separated by carriage returns, so the newest entry is
                    // on top. date.ToString() uses the current culture's format.
                    var commentText = string.Format("[{0}] {1}: {2}\r{3}\r{4}",
                        date.ToString(),
                        userName,
                        statusName,
                        comment,
                        sweatheartingEvent.Comment);

                    var query = @"
                      UPDATE [dbo].[SweatheartingEvent]
                      SET 
                            [StatusId] = {0},
                            [Comment] = {1}
                      WHERE 
                            [Id] = {2}
                    ";
                    var parameters = new object[] { statusID.ToString(), commentText, eventID.ToString() };

                    var recordsCount = context.ExecuteCommand(query, parameters);

                    return commentText;
                }
                catch (Exception error)
                {
                    Log.Error(error, "CreateSweatheartingEvent from POS database failed");

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Makes sure the ReportSystem database has the PosFunctions table. If INFORMATION_SCHEMA
        /// reports it missing, the table is created with columns FunctionName (nvarchar 150) and
        /// FunctionNumber (int).
        /// </summary>
        public void checkDB()
        {
            using (DbContext dbСontext = new DbContext(DBSettings.ReportSystemDB))
            {
                string result = "";
                string query = "select CASE WHEN EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = N'PosFunctions')\r\n                                                   THEN 'Yes' \r\n                                                   ELSE 'No'\r\n                                                   END";
                try
                {
                    // The CASE expression always yields exactly one row, either 'Yes' or 'No'.
                    result = dbСontext.Database.SqlQuery<string>(query).SingleOrDefault();
                    if (result == "No")
                    {
                        query = @"CREATE TABLE [dbo].[PosFunctions](
	                                        [FunctionName] [nvarchar](150) NOT NULL,
	                                        [FunctionNumber] [int] NOT NULL
                                        ) ON [PRIMARY]";
                        // A CREATE TABLE affects no rows, so ExecuteSqlCommand returns -1 on
                        // success. Any other value is logged as an error.
                        int val = dbСontext.Database.ExecuteSqlCommand(query);
                        if (val != -1)
                        {
                            Log.Error("Error create table Calendar in ReportSystem datebase");
                            return;
                        }

                    }

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error in method checkDB");
                    return;
                }
            }
        }

        /// <summary>
        /// Combines the functions from GetFunctions with the code words stored in PosFunctions.
        /// Each result keeps the function's own name as DisplayName and its stored code word as
        /// FunctionName, or an empty string when none is saved.
        /// </summary>
        public List<PosFunction> GetPosFunction()
        {
            var funcList = GetFunctions();
            //Получаем кодовые слова
            List<Function> query;
            List<PosFunction> resFuncList = new List<PosFunction>();
            using (DbContext dbСontext = new DbContext(DBSettings.ReportSystemDB))
            {
                string SQLQuery = "select * from PosFunctions";
                // All code words are loaded once and then matched in memory.
                query = dbСontext.Database.SqlQuery<Function>(SQLQuery).ToList();
            }

            foreach (var function in funcList)
            {
                // SingleOrDefault throws if two PosFunctions rows share a number. SavePosFunction
                // avoids such duplicates by updating an existing number instead of inserting it
                // again.
                var funcDescr = query.SingleOrDefault(t => t.FunctionNumber == function.FunctionNumber);
                resFuncList.Add(new PosFunction { FunctionNumber = function.FunctionNumber, DisplayName = function.FunctionName, FunctionName = funcDescr != null ? funcDescr.FunctionName : "" });
            }
            return resFuncList;
        }

        /// <summary>
        /// Runs the stored procedure sp_getInfoProductsByCheckID on the POS database and returns
        /// one CheckProductInfo per row it yields for the check.
        /// </summary>
        public List<CheckProductInfo> GetInfoProductsByCheck(string checkId)
        {
            List<CheckProductInfo> result;
            using (var context = new DRAREREX_DBContext(this._posDBConnectionString))
            {
                var sql = "sp_getInfoProductsByCheckID @check_id";
                result = context.Database.SqlQuery<CheckProductInfo>(sql, new SqlParameter { Value = checkId, DbType = System.Data.DbType.String, ParameterName = "check_id" }).ToList();

            }
            return result;
        }

        /// <summary>
        /// Saves the code word for a function number. It updates the existing row when one exists
        /// and inserts a new row otherwise, which keeps at most one row per number.
        /// </summary>
        public bool SavePosFunction(int number, string codWord)
        {
            string sql;
            int val;
            bool result;
            using (DbContext dbСontext = new DbContext(DBSettings.ReportSystemDB))
            {
                // number is an int, so concatenating it into the SQL can only produce digits and a
                // sign.
                sql = "SELECT COUNT(*) FROM PosFunctions WHERE FunctionNumber = " + number;
                int ifRec = dbСontext.Database.SqlQuery<int>(sql).SingleOrDefault();
                if (ifRec > 0)
                {
                    sql = "UPDATE PosFunctions SET FunctionName = @codWord WHERE FunctionNumber = " + number;
                }
                else
                {
                    sql = "INSERT INTO PosFunctions (FunctionName,FunctionNumber) VALUES(@codWord," + number + ")";
                }
                // A null code word is stored as an empty string.
                val = dbСontext.Database.ExecuteSqlCommand(sql, new SqlParameter("@codWord", codWord ?? string.Empty));
                // Success is taken to be at least one affected row. Both the UPDATE and the
                // INSERT report affected rows when they succeed.
                result = val > 0;
            }
            return result;
        }

        /// <summary>
        /// Finds checks where the given cashiers ran the given function at least countCancel times
        /// on items whose name contains productName, between startDate and endDate inclusive. It
        /// returns the count and total amount of those items for each check.
        /// </summary>
        public List<CalncelProductByCheck> GetCancelProductByCheck(string[] cashierIds, string productName, int functionNumber, int countCancel, DateTime startDate, DateTime endDate,Int32Range rangeMoney)
        {
            List<CalncelProductByCheck> breakResult;
            using (var context = new DRAREREX_DBContext(this._posDBConnectionString))
            {
                // The money filter is appended only when rangeMoney is given, and BETWEEN includes
                // both ends. A null productName becomes an empty string, so the LIKE pattern
                // becomes '%%' and matches every non-null item name.
                string sql = @" SELECT distinct m.check_id as CheckId, count([item_name]) as CountCancel, sum(item_total) as summ
	                                  ,m.cashier_name as CashierName
	                                  ,m.cashier_number as CashierNumber
                                  FROM [dbo].[POS_LOG_DETAIL] p 
                                  inner join POS_LOG_MASTER m on m._id = p.master_id
                                  where p.FunctionNumber in ('{0}') and m.cashier_number in ('{1}') and p.date between '{2}' and '{3}' and p.item_name like '%' + @productName + '%'" + (rangeMoney != null ? (" and p.item_total between " + rangeMoney.StartValue + " and " + rangeMoney.EndValue): "") + " group by  m.check_id, m.cashier_name, m.cashier_number\r\n" +
                    @"
                                  having count([item_name]) >= {4}";
                // The quoted list for IN is built by doubling any single quote in each id and
                // joining the ids with ','. For example, ids "12" and "3'4" become '12','3''4'
                // inside the outer quotes. An empty array gives (''), and a null element becomes
                // an empty string.
                var cashiers = string.Join("','", cashierIds.Select(id => (id ?? string.Empty).Replace("'", "''")));
                breakResult = context.Database.SqlQuery<CalncelProductByCheck>(string.Format(sql, functionNumber, cashiers, startDate.ToString("s"), endDate.ToString("s"), countCancel), new SqlParameter("@productName", productName ?? string.Empty)).ToList();
            }
            return breakResult;
        }

        /// <summary>
        /// Finds checks where the given cashiers ran the function at least count times in the date
        /// range, with no item-name or amount filter. It returns each check's item count and total
        /// amount.
        /// </summary>
        public List<CancelProductBySumm> GetCancelProductBySumm(string[] cashierIds, int functionNumber, int count, DateTime startDate, DateTime endDate)
        {

            List<CancelProductBySumm> breakResult;
            using (var context = new DRAREREX_DBContext(this._posDBConnectionString))
            {
                string sql = @" SELECT distinct m.check_id as CheckId, count([item_name]) as CountCancel, sum(item_total) as summ
	                                  ,m.cashier_name as CashierName
	                                  ,m.cashier_number as CashierNumber
                                  FROM [dbo].[POS_LOG_DETAIL] p 
                                  inner join POS_LOG_MASTER m on m._id = p.master_id
                                  where p.FunctionNumber in ('{0}') and m.cashier_number in ('{1}') and p.date between '{2}' and '{3}'
                                  group by  m.check_id, m.cashier_name, m.cashier_number
                                  having count([item_name]) >= {4}";

                // The cashier list is quoted and escaped the same way as in
                // GetCancelProductByCheck.
                var cashiers = string.Join("','", cashierIds.Select(id => (id ?? string.Empty).Replace("'", "''")));
                breakResult = context.Database.SqlQuery<CancelProductBySumm>(string.Format(sql, functionNumber, cashiers, startDate.ToString("s"), endDate.ToString("s"), count)).ToList();
            }
            return breakResult;
        }

    }
}
