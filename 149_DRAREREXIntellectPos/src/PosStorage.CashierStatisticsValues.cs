/*
 * Builds per-cashier POS statistics for a date range and optional status, and reads sweethearting
 * detector alarms from the Intellect protocol table. Base counts and sums come from
 * getCashierNumberCountByFunction or getCashierNumberSumByFunction, keyed by a function number
 * from KnownFunctions, and get cashier names from GetCashiers. Derived metrics (time per item,
 * annulled percentages, average check) call the base methods again and parse their raw Value
 * strings back into numbers, so each raw Value must stay plain and parseable. Every row carries a
 * resource Key, a raw Value and a formatted DisplayValue.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Data.MsSql;
using DRAREREX.Intellect.Pos.Data;
using System.Web.UI;
using DRAREREX.Intellect.DataTypes;
using System.Web;
using System.Collections;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#endregion

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        /// <summary>
        /// Среднее время на один проданный товар
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetTimePerSoldItem(DateTime from, DateTime to, Guid? status)
        {
            // The login function number only tags the result rows; it plays no part in the
            // calculation.
            var loginFunctionNumber = KnownFunctions("login");

            // Both source lists are computed over the whole range, and each is searched once per
            // cashier below.
            IEnumerable<ICashierStatisticsValue> worktime = GetWorkTimeDuration(from, to, status);
            IEnumerable<ICashierStatisticsValue> items = GetSoldItemsCount(from, to, status);
            var cashiers = GetCashiers().ToList();

            // Acts as an inner join: only cashiers that have both a work-time row and a sold-items
            // row produce a result, in GetCashiers order. Single requires exactly one row per
            // cashier in each source.
            return
                (from _ in cashiers
                 where worktime.Any(__ => __.CashierNumber == _.Id)
                 where items.Any(__ => __.CashierNumber == _.Id)
                 select _.Id
                 into id
                 let itemscount = int.Parse(items.Single(__ => __.CashierNumber == id).Value)
                 let time = worktime.Single(__ => __.CashierNumber == id).Value.Split(':')
                 let ts = time.Select((x) => int.Parse(x)).ToArray()
                 let seconds = ts[0] * 3600 + ts[1] * 60 + ts[2]
                 let averageTime = TimeSpan.FromSeconds(seconds / itemscount)
                 select new CashierStatisticsValue
                 {
                     // The work-time Value is split on ':' into hours, minutes and seconds. For
                     // example, "02:30:00" with 50 items gives 9000 seconds, and the integer
                     // division 9000 / 50 gives 180 seconds, which is 00:03:00. The integer
                     // division drops any fractional second.
                     CashierNumber = id,
                     CashierName = cashiers.Single(__ => __.Id == id).Name,
                     FunctionNumber = loginFunctionNumber,
                     Key = Resources.StatsTimePerSoldItem,
                     Value = TimeSpanString(averageTime),
                     DisplayValue = TimeSpanString(averageTime)
                 }).ToList();
        }

        /// <summary>
        /// Количество проведенных чеков
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetCheckCount(DateTime from, DateTime to, Guid? status)
        {
            // Each started check counts as one check, so the start_check function number is what
            // gets counted.
            var startCheckFunctionNumber = KnownFunctions("start_check");

            var cashiers = GetCashiers().ToList();
            // Returns one count per cashier number for the start_check function within the range
            // and status.
            var checkcount = getCashierNumberCountByFunction(from, to, startCheckFunctionNumber, status);

            // Each count row must belong to a cashier who appears exactly once in GetCashiers, or
            // Single throws.
            return (from check in checkcount
                    select new CashierStatisticsValue
                               {
                                   // Value stays a plain integer string so that the percentage and
                                   // average methods can int.Parse it. DisplayValue uses "n0" for
                                   // group separators, for example 1234 becomes "1,234" in an
                                   // en-US culture.
                                   CashierNumber = check.CashierNumber,
                                   CashierName = cashiers.Single(__ => __.Id == check.CashierNumber).Name,
                                   FunctionNumber = startCheckFunctionNumber,
                                   Key = Resources.StatsCheckCount,
                                   Value = check.Count.ToString(),
                                   DisplayValue = check.Count.ToString("n0")
                               })
                               .Cast<ICashierStatisticsValue>().ToList();
        }

        /// <summary>
        /// Количество аннулированных чеков
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetCheckAnnulatedCount(DateTime from, DateTime to, Guid? status )
        {
            // Annulled checks are counted through the annulate_check function, in the same way
            // GetCheckCount counts start_check.
            var annulateCheckFunctionNumber = KnownFunctions("annulate_check");

            var cashiers = GetCashiers().ToList();
            // Same per-cashier count query as GetCheckCount, but for the annulate_check function.
            var checkcount = getCashierNumberCountByFunction(from, to, annulateCheckFunctionNumber, status);

            return (from check in checkcount
                    select new CashierStatisticsValue
                               {
                                   CashierNumber = check.CashierNumber,
                                   CashierName = cashiers.Single(__=>__.Id==check.CashierNumber).Name,
                                   FunctionNumber = annulateCheckFunctionNumber,
                                   Key = Resources.StatsCheckAnnulated,
                                   Value = check.Count.ToString(),
                                   DisplayValue = check.Count.ToString("n0")
                               })
                               .Cast<ICashierStatisticsValue>().ToList();
        }

        /// <summary>
        /// Процент аннулированых чеков
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetCheckAnnulatedPercent(DateTime from, DateTime to, Guid? status)
        {
            // Rows are tagged with the annulate_check function, although the figure combines two
            // queries.
            var annulateCheckFunctionNumber = KnownFunctions("annulate_check");

            // Both inputs are complete lists whose raw Values are integer strings, ready for
            // int.Parse below.
            IEnumerable<ICashierStatisticsValue> annulated = GetCheckAnnulatedCount(from, to, status);
            IEnumerable<ICashierStatisticsValue> checks = GetCheckCount(from, to, status);
            var cashiers = GetCashiers().ToList();

            // Only cashiers who have both annulled checks and checks are listed. A cashier with no
            // annulled checks in the range has no count row, so that cashier gets no percentage
            // row rather than 0%.
            return (from _ in cashiers
                    where annulated.Any(__ => __.CashierNumber == _.Id)
                    where checks.Any(__ => __.CashierNumber == _.Id)
                    select _.Id
                    into id
                    let annulatedsum = int.Parse(annulated.Single(__ => __.CashierNumber == id).Value)
                    let checksum = int.Parse(checks.Single(__ => __.CashierNumber == id).Value)
                    select new CashierStatisticsValue
                               {
                                   // The 100.0 factor forces floating-point division. For example,
                                   // 3 annulled out of 40 checks gives Value "7.50" and
                                   // DisplayValue "7.50%".
                                   CashierNumber = id,
                                   CashierName = cashiers.Single(__ => __.Id == id).Name,
                                   FunctionNumber = annulateCheckFunctionNumber,
                                   Key = Resources.StatsCheckAnnulatedPercent,
                                   Value = (100.0*annulatedsum/checksum).ToString("0.00"),
                                   DisplayValue = (100.0*annulatedsum/checksum).ToString("0.00")+"%"
                               }).ToList();
        }

        /// <summary>
        /// Количество аннулированных в чеках товаров
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetSoldItemsAnnulatedCount(DateTime from, DateTime to, Guid? status)
        {
            // Annulled line items are counted through the annulate_item function.
            var annulateItemFunctionNumber = KnownFunctions("annulate_item");

            var cashiers = GetCashiers().ToList();
            var checkcount = getCashierNumberCountByFunction(from, to, annulateItemFunctionNumber, status);
            // Maps each per-cashier count to a row in the same form as GetCheckCount, with a raw
            // integer Value and an "n0" DisplayValue.
            return (from check in checkcount
                    select new CashierStatisticsValue
                               {
                                   CashierNumber = check.CashierNumber,
                                   CashierName = cashiers.Single(__ => __.Id == check.CashierNumber).Name,
                                   FunctionNumber = annulateItemFunctionNumber,
                                   Key = Resources.StatsAnnulatedItems,
                                   Value = check.Count.ToString(),
                                   DisplayValue = check.Count.ToString("n0")
                               })
                               .Cast<ICashierStatisticsValue>().ToList();
        }

        /// <summary>
        /// Процент аннулированых в чеках товаров
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetSoldItemsAnnulatedPercent(DateTime from, DateTime to, Guid? status)
        {
            // Rows are tagged with annulate_item, although the denominator comes from
            // GetSoldItemsCount.
            var annulateItemFunctionNumber = KnownFunctions("annulate_item");

            // The same sold-items list feeds GetTimePerSoldItem, so both metrics share one
            // definition of an item.
            IEnumerable<ICashierStatisticsValue> annulated = GetSoldItemsAnnulatedCount(from, to, status);
            IEnumerable<ICashierStatisticsValue> items = GetSoldItemsCount(from, to, status);
            var cashiers = GetCashiers().ToList();

            // Only cashiers with both annulled items and sold items appear. For example, 2
            // annulled out of 80 items gives "2.50" and a DisplayValue of "2.50%".
            return (from _ in cashiers
                    where annulated.Any(__ => __.CashierNumber == _.Id)
                    where items.Any(__ => __.CashierNumber == _.Id)
                    select _.Id
                    into id
                    let annulatedsum = int.Parse(annulated.Single(__ => __.CashierNumber == id).Value)
                    let itemssum = int.Parse(items.Single(__ => __.CashierNumber == id).Value)
                    select new CashierStatisticsValue
                               {
                                   // The percentage is computed twice, once without and once with
                                   // the percent sign, so the two strings always agree.
                                   CashierNumber = id,
                                   CashierName = cashiers.Single(__ => __.Id == id).Name,
                                   FunctionNumber = annulateItemFunctionNumber,
                                   Key = Resources.StatsAnnulatedItemsPercent,
                                   Value = (100.0 * annulatedsum / itemssum).ToString("0.00"),
                                   DisplayValue = (100.0 * annulatedsum / itemssum).ToString("0.00") + "%"
                               }).ToList();
        }

        /// <summary>
        /// Сумма выручки от проведенных чеков
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetMoneySum(DateTime from, DateTime to, Guid? status)
        {
            // Revenue is the sum attached to total_check events, not a count of them.
            var totalCheckFunctionNumber = KnownFunctions("total_check");

            var cashiers = GetCashiers().ToList();
            // Returns one summed amount per cashier number for the total_check function.
            var moneysumm = getCashierNumberSumByFunction(from, to, totalCheckFunctionNumber, status);

            return (from moneysum in moneysumm
                    select new CashierStatisticsValue
                               {
                                   // Value is written with the default ToString so that
                                   // double.Parse in GetAverageCheckSum can read it back. Both
                                   // calls use the current culture, so the decimal separator
                                   // matches. DisplayValue uses the "N" format.
                                   CashierNumber = moneysum.CashierNumber,
                                   CashierName = cashiers.Single(__ => __.Id == moneysum.CashierNumber).Name,
                                   FunctionNumber = totalCheckFunctionNumber,
                                   Key = Resources.StatsSum,
                                   Value = moneysum.Sum.ToString(),
                                   DisplayValue = moneysum.Sum.ToString("N")
                               })
                               .Cast<ICashierStatisticsValue>().ToList();
        }

        /// <summary>
        /// Average check amount per cashier: revenue from GetMoneySum divided by the check count
        /// from GetCheckCount. Rows are tagged with the start_check function number.
        /// </summary>
        public IEnumerable<ICashierStatisticsValue> GetAverageCheckSum(DateTime from, DateTime to, Guid? status)
        {
            var startCheckFunctionNumber = KnownFunctions("start_check");

            // The money Value is parsed as a double and the check Value as an int, matching how
            // each base method formats its raw Value.
            IEnumerable<ICashierStatisticsValue> money = GetMoneySum(from, to, status);
            IEnumerable<ICashierStatisticsValue> checks = GetCheckCount(from, to, status);
            var cashiers = GetCashiers().ToList();

            // Only cashiers present in both lists get a row. For example, 1250.50 over 5 checks
            // gives Value "250.10".
            return (from _ in cashiers
                    where money.Any(__ => __.CashierNumber == _.Id)
                    where checks.Any(__ => __.CashierNumber == _.Id)
                    select _.Id
                    into id
                    let moneysum = double.Parse(money.Single(__ => __.CashierNumber == id).Value)
                    let checksum = int.Parse(checks.Single(__ => __.CashierNumber == id).Value)
                    select new CashierStatisticsValue
                                               {
                                                   // The raw Value is rounded to two places by "0.00",
                                                   // while DisplayValue uses the culture's "N" format
                                                   // with group separators.
                                                   CashierNumber = id,
                                                   CashierName = cashiers.Single(__ => __.Id == id).Name,
                                                   FunctionNumber = startCheckFunctionNumber,
                                                   Key = Resources.StatsAverageCheck,
                                                   Value = (moneysum/checksum).ToString("0.00"),
                                                   DisplayValue = (moneysum/checksum).ToString("N")
                                               }).ToList();
        }


        /// <summary>
        /// Reports whether the current database has an object named SweatheartingEvent by counting
        /// matching sysobjects rows.
        /// </summary>
        public bool IsSweatheartingSupported()
        {
            try
            {
                // The context is disposed after Single has fully read the count.
                using (var db = createContext())
                    return db.ExecuteQuery<int>("SELECT COUNT(*) FROM sysobjects WHERE name = 'SweatheartingEvent'").Single()!=0;
            }
            catch (Exception)
            {
                // Any failure, including a connection or permission error, is reported as "not
                // supported" rather than thrown.
                return false;
            }
        }

        /// <summary>
        /// Reads up to limit sweethearting alarms in [from, to], ordered by time, from the
        /// Intellect database connection string instead of the POS context.
        /// </summary>
        public IEnumerable<SweatheartingDetectorEvent> GetSweatheartingDetectorEvents(DateTime from, DateTime to, int limit)
        {
            // The events are fully read into a list before the context is disposed, so the
            // returned list does not depend on an open connection.
            using (var db = new System.Data.Entity.DbContext(_intellectDBConnectionString))
            {
                // Dates are passed in the sortable "s" format, for example 2020-01-31T08:00:00.
                // The camera is the parent of the detector object joined by objid. Both alarm
                // times start as the protocol date and may be refined from the JSON in param0.
                string query = string.Format(@"
                SELECT TOP {0}
	                p.[pk] as [Id],
	                convert(varchar, p.[date], 126) as [TimeStamp],
                    o.[parent_id] as [CameraGUID],
                    p.param0,
                    p.[date] as [AlarmStartTime],
                    p.[date] as [AlarmFinishTime]
      
                  FROM [dbo].[PROTOCOL] as p
                  INNER JOIN [dbo].[OBJ_SWEETHEARTING_DETECTOR] as o
                  ON o.[id] = p.[objid]
                  WHERE p.[objtype] = 'SWEETHEARTING_DETECTOR' and p.[action] = 'SWEETHEARTING_ACTION'
                        and p.[date]  >= '{1}' AND p.[date] <= '{2}'
                  ORDER by p.[date]
            ", limit, from.ToString("s"), to.ToString("s"));

                // SqlQuery maps the result columns to SweatheartingDetectorEvent properties by
                // name, which is why the query aliases them as Id, TimeStamp and so on.
                List<SweatheartingDetectorEvent> events = db.Database.SqlQuery<SweatheartingDetectorEvent>(query).ToList();

                // Each event's param0 holds JSON alarm settings, which are parsed one event at a
                // time.
                foreach (var evt in events)
                {
                    string json = evt.param0;

                    // Dates in the JSON use a compact ISO form such as 20200131T080000.5, which
                    // the converter's custom format reads. Trailing fraction digits are optional
                    // because of FFFFFF.
                    var alarmSettings = JsonConvert.DeserializeObject<AlaramSettings>(json, new JsonConverter[] 
                        { new IsoDateTimeConverter() { DateTimeFormat = "yyyyMMddTHHmmss.FFFFFF" } });
                    // Only the first detected object supplies the alarm times; any further objects
                    // are ignored.
                    DetectedObjects detectedObjects = alarmSettings.detectedObjects.FirstOrDefault();
                    if (detectedObjects != null)
                    {
                        // When a detected object exists, its start and finish times replace the
                        // protocol date. Otherwise both times stay equal to that date.
                        evt.AlarmStartTime = detectedObjects.alarmStartTime;
                        evt.AlarmFinishTime = detectedObjects.alarmFinishTime;
                    }
                }
                // The list is returned inside the using block, but it is already in memory, so
                // disposing the context leaves it intact.
                return events;
            }
        }
    }
}
