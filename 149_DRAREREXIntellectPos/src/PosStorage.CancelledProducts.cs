/*
 * Reads point-of-sale event logs and check details from the POS database and shapes them for
 * reports. GetCancelProductTime and GetPosEventsByTime both fetch add and cancel events through
 * GetPosEventsList, using the function numbers from the replacement table. They then pair each add
 * with a cancel of the same item that follows it inside a time window within one receipt.
 * GetPosEventsByCheckId folds quantity-change events into the matching add events before returning
 * them. The product list is loaded on first request and cached in ListProducts; the remaining
 * methods run parameterized queries or stored procedures and map rows to models.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using System.Data;
using System.Collections;
using DRAREREX.Intellect.Pos;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        /// <summary>
        /// Алгоритм поиска - 
        /// Получаем события GetPosEventsList по операциям 2006 и 2002 (с учётом замены функций), затем определяем линки на операции 2002
        /// Для каждой операции 2002 в чеке находим операцию 2006 с тем же товаром
        /// </summary>
        public List<CancelProductByTimeTotal> GetCancelProductTime(string[] cashiersNumbers, string[] posTerminals, Int32 seconds, DateTime startDate, DateTime endDate)
        {

            // The numbers actually logged for original functions 2006 and 2002 come from the
            // replacement table, so the filter below matches whatever numbers the terminals now
            // use.
            var newFunctions = GetFunctionsReplace();
            int FunctionCancel = newFunctions.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).ReplacementFunctionNumber;
            int FunctionAddProduct = newFunctions.FirstOrDefault(f => f.OriginalFunctionNumber == 2002).ReplacementFunctionNumber;
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                // Both numbers go into one comma-separated string, the form GetPosEventsList takes
                // for its function filter.
                string functionsString = $"{FunctionCancel},{FunctionAddProduct}";
                var rec = new List<PosEvent>(
                    GetPosEventsList(string.Join(",", cashiersNumbers), string.Join(",", posTerminals), "", functionsString, startDate, endDate)
                    );
                rec.ForEach(x =>
                {
                    // Fraction is added as milliseconds so events logged in the same second still
                    // order correctly: a TimeStamp of 10:00:05 with Fraction 250 becomes
                    // 10:00:05.250. This changes the fetched event objects in place.
                    x.TimeStamp = x.TimeStamp.AddMilliseconds(x.Fraction);
                });
                //Отсеиваем количество
                var listReport = new List<CancelProductByTimeTotal>();
                // One report row at most is built per requested cashier number, and cashiers with
                // no matching events are skipped by the continue below.
                foreach (var item in cashiersNumbers)
                {
                    // Only add and cancel events are kept here; they are told apart later by the
                    // replacement numbers.
                    var records = (from i in rec
                                   where i.CashierNumber == item && (i.FunctionNumber == FunctionCancel || i.FunctionNumber == FunctionAddProduct)
                                   select i).ToList();

                    // Pairing is only done inside one receipt; an add and a cancel with different
                    // check_id values are never matched.
                    var groupByChkId = records.GroupBy(g => g.check_id).ToList();
                    if (groupByChkId.Count == 0) continue;
                    else
                    {
                        //список операций удаления товара с одинаковым именем кассира, названием функции, имени товара и номером чека
                        var eventsByName = new List<PosEvent>();

                        foreach (var g in groupByChkId)
                        {
                            // Only events with is_auto equal to 0 are paired; the rest of the
                            // receipt is ignored.
                            var recordsOrder = g.Where(o => o.is_auto == 0).OrderBy(o => o.TimeStamp).ToArray();
                            var countRec = recordsOrder.Count();

                            //получить все операции добавления товара по отсортированному набору записей
                            //для сохранения хронологии
                            for (int i = 0; i < countRec; i++)
                            {
                                // The search runs over the whole sorted receipt, but the TimeStamp
                                // condition keeps only cancels at or after the add. Example with
                                // seconds = 30: add A at 10:00:00 and cancel A at 10:00:20 match,
                                // while a cancel at 10:00:40 does not.
                                if (recordsOrder[i].FunctionNumber == FunctionAddProduct)
                                {
                                    // Only a cancel with the same item_code that follows the add
                                    // within the given seconds counts; the first such cancel is
                                    // taken.
                                    var record = recordsOrder.FirstOrDefault(f => f.FunctionNumber == FunctionCancel && f.item_code == recordsOrder[i].item_code && f.TimeStamp >= recordsOrder[i].TimeStamp && (f.TimeStamp - recordsOrder[i].TimeStamp).TotalSeconds <= seconds); //находим операции удаления
                                    if (record != null)
                                        eventsByName.Add(record);
                                }
                            }
                        }
                        // A cashier whose events produce no add/cancel pair gets no row, not a row
                        // with a zero count.
                        if (eventsByName.Count != 0)
                        {
                            //формирование отчета спредварительной группировкой данных
                            var recF = groupByChkId.First().First();
                            var newrecord = new CancelProductByTimeTotal()
                            {
                                CashierName = recF.CashierName,
                                CashierNumber = recF.CashierNumber,
                                FunctionNumber = recF.FunctionNumber,
                                Count = eventsByName.Distinct().Count()
                            };

                            listReport.Add(newrecord);
                        }
                    }
                }
                return listReport.ToList();
            }
        }

        /// <summary>
        /// Pairs add and cancel events for one cashier with the same rules as GetCancelProductTime.
        /// It returns the events themselves instead of counts, and it does not filter on is_auto.
        /// </summary>
        public List<PosEvent> GetPosEventsByTime(string cashierNumber, string pos, Int32 seconds, DateTime startDate, DateTime endDate)
        {
            var newFunctions = GetFunctionsReplace();
            int FunctionCancel = newFunctions.FirstOrDefault(f => f.OriginalFunctionNumber == 2006).ReplacementFunctionNumber;
            int FunctionAddProduct = newFunctions.FirstOrDefault(f => f.OriginalFunctionNumber == 2002).ReplacementFunctionNumber;
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string functionsString = $"{FunctionCancel},{FunctionAddProduct}";
                // Joining a one-element array yields cashierNumber unchanged; pos is passed to
                // GetPosEventsList as given.
                string cashiersString = string.Join(",", new string[] { cashierNumber });
                var rec = new List<PosEvent>(
                    GetPosEventsList(cashiersString, pos, "", functionsString, startDate, endDate)
                    );
                rec.ForEach(x =>
                {
                    x.TimeStamp = x.TimeStamp.AddMilliseconds(x.Fraction);
                });
                var records = rec;


                var recordsByTime = new List<PosEvent>();

                if (records.Count() > 0)
                {
                    var groupByChkId = records.GroupBy(g => g.check_id);

                    foreach (var g in groupByChkId)
                    {
                        var recordsOrder = g.OrderBy(o => o.TimeStamp).ToArray();
                        var countRec = recordsOrder.Count();
                        // The loop starts at 0, so every add event of a receipt is checked.
                        for (int i = 0; i < countRec; i++)
                        {
                            if (recordsOrder[i].FunctionNumber == FunctionAddProduct)
                            {
                                // As above, the cancel must follow the add within the given seconds.
                                // Each pair is stored as cancel, then add.
                                var prevRecord = recordsOrder.FirstOrDefault(f => f.FunctionNumber == FunctionCancel && f.item_code == recordsOrder[i].item_code && f.TimeStamp >= recordsOrder[i].TimeStamp && (f.TimeStamp - recordsOrder[i].TimeStamp).TotalSeconds <= seconds);
                                if (prevRecord != null)
                                {
                                    // Each pair is stored as cancel, then add, so a caller reading
                                    // the list sees the cancel just before its add.
                                    recordsByTime.Add(prevRecord);
                                    recordsByTime.Add(recordsOrder[i]);
                                }
                            }
                        }
                    }

                }
                // An event matched in more than one pair, such as one cancel shared by two adds,
                // stays in the result only once.
                recordsByTime = recordsByTime.Distinct().ToList();
                return recordsByTime;
            }
        }
        /// <summary>
        /// Получение списка товаров
        /// </summary>
        private void _getProducts()
        {   
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                // Distinct non-null item names from the detail log, sorted by name, become the
                // product list.
                string sql = " SELECT distinct [item_name] as Name FROM [dbo].[POS_LOG_DETAIL] where [item_name] is not null order by [item_name] asc ";
                ListProducts = dbContext.Database.SqlQuery<Product>(sql).ToList();

            }
        }
        public List<Product> GetProducts()
        {

            // The list is loaded only once; later calls return the same cached list and never
            // re-read the table.
            if (ListProducts == null)
            {

                _getProducts();
            }
            
            return ListProducts;
        }

        /// <summary>
        /// Summarizes one receipt: the earliest and latest detail dates plus the receipt's header
        /// fields, found by check id and POS id together.
        /// </summary>
        public ResumeCheck GetResumeCheck(string checkId, string pos_id)
        {
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string sql = @"select m.check_id as CheckId, m.check_number as CheckNumber, min(d.date) as DateFirstRecord, max(d.date) as DateLastRecord, m.cashier_name as CashierName, m.pos_id as PosTerminalName from POS_LOG_DETAIL d
                                inner join POS_LOG_MASTER m on m._id = d.master_id
                                where m.check_id = @checkId and m.pos_id = @posId
                                group by m.check_id, m.check_number, m.cashier_name, m.pos_id";
                // A null argument is sent as DBNull. Under standard SQL null comparison, "= NULL"
                // matches no row, so the method then returns null.
                var parametrs = new SqlParameter[2]
                {
                    new SqlParameter() { Value = (object)checkId ?? DBNull.Value, DbType = DbType.String, ParameterName = "checkId"},
                    new SqlParameter() { Value = (object)pos_id ?? DBNull.Value, DbType = DbType.String, ParameterName = "posId"}
                };
                // SingleOrDefault gives null when nothing matches and throws if the grouping
                // yields more than one row.
                var res = dbContext.Database.SqlQuery<ResumeCheck>(sql, parametrs).SingleOrDefault();

                return res;
            }
        }

        /// <summary>
        /// Runs the GetPosEventsByCheckIds procedure. The order of names in the SQL text decides
        /// which procedure argument gets which value, while the array entries are bound by name, so
        /// their order does not matter.
        /// </summary>
        public IEnumerable<PosEvent> GetPosEventsByCheckIds(string cashiersNumbers, string cheksIds, string functionsNumbers, string posIds, DateTime from, DateTime to, Guid? statusFilter)
        {
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string sql = $"GetPosEventsByCheckIds @CashiersNumbers, @posIds, @ChecksIds, @FunctionsNumbers, @DateFrom, @DateTo";
                // Check ids and POS ids map null to DBNull; cashier and function strings are
                // passed as they are.
                var parametrs = new SqlParameter[6]
                {
                    new SqlParameter() { Value = cashiersNumbers, DbType = DbType.String, ParameterName = "CashiersNumbers"},
                    new SqlParameter() { Value = (object)cheksIds ?? DBNull.Value, DbType = DbType.String, ParameterName = "ChecksIds" },
                    new SqlParameter() { Value = (object)posIds ?? DBNull.Value, DbType = DbType.String, ParameterName = "posIds" },
                    new SqlParameter() { Value = functionsNumbers, DbType = DbType.String, ParameterName = "FunctionsNumbers"},
                    new SqlParameter() { Value = from, DbType = DbType.DateTime, ParameterName = "DateFrom"},
                    new SqlParameter() { Value = to, DbType = DbType.DateTime, ParameterName = "DateTo"},
                };
                return dbContext.Database.SqlQuery<PosEvent>(sql, parametrs).ToList();
            }
        }

        /// <summary>
        /// Runs the same procedure with the same parameters as GetPosEventsByCheckIds, so both
        /// return the same rows for the same arguments.
        /// </summary>
        public IEnumerable<PosEvent> GetPosEventsByDetailReport(string cashiersNumbers, string cheksIds, string functionsNumbers, string posIds, DateTime from, DateTime to, Guid? statusFilter)
        {
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string sql = $"GetPosEventsByCheckIds @CashiersNumbers, @posIds, @ChecksIds, @FunctionsNumbers, @DateFrom, @DateTo";
                var parametrs = new SqlParameter[6]
                {
                    new SqlParameter() { Value = cashiersNumbers, DbType = DbType.String, ParameterName = "CashiersNumbers"},
                    new SqlParameter() { Value = (object)cheksIds ?? DBNull.Value, DbType = DbType.String, ParameterName = "ChecksIds" },
                    new SqlParameter() { Value = (object)posIds ?? DBNull.Value, DbType = DbType.String, ParameterName = "posIds" },
                    new SqlParameter() { Value = functionsNumbers, DbType = DbType.String, ParameterName = "FunctionsNumbers"},
                    new SqlParameter() { Value = from, DbType = DbType.DateTime, ParameterName = "DateFrom"},
                    new SqlParameter() { Value = to, DbType = DbType.DateTime, ParameterName = "DateTo"},
                };
                return dbContext.Database.SqlQuery<PosEvent>(sql, parametrs).ToList();
            }
        }

        public IEnumerable<PosEvent> GetPosEventsByCheckId(string posId,string chekId, DateTime from, DateTime to, Guid? statusFilter)
        {
            using (var dbContext = new DRAREREX_DBContext(_posDBConnectionString))
            {
                // Events for one receipt on one POS within the date range are loaded before
                // quantity changes are merged in memory.
                string sql = $"GetPosEventsByCheckId @posId, @chekId, @DateFrom, @DateTo";
                var parametrs = new SqlParameter[4]
                {
                    new SqlParameter() { Value = posId, DbType = DbType.String, ParameterName = "posId"},
                    new SqlParameter() { Value = chekId, DbType = DbType.String, ParameterName = "chekId"},
                    new SqlParameter() { Value = from, DbType = DbType.DateTime, ParameterName = "DateFrom"},
                    new SqlParameter() { Value = to, DbType = DbType.DateTime, ParameterName = "DateTo"}
                };

                var list = dbContext.Database.SqlQuery<PosEvent>(sql, parametrs).ToList();
                // Each change-item-count event is matched to add_item events with the same item
                // code, check id, check number and calendar day.
                var changes = list.Where(q => q.FunctionNumber == KnownFunctions("change_item_count_in_the_document")).ToList();
                // Changes are applied in list order, so when one item has several change events
                // the last one processed sets the final count and total.
                foreach (var item in changes)
                {
                    var nextrecords = list.Where(s => s.FunctionNumber == KnownFunctions("add_item") && s.item_code == item.item_code && s.check_id == item.check_id && s.check_number == item.check_number && s.TimeStamp.Date == item.TimeStamp.Date).ToList();
                    // With exactly one matching add, the change's count and total overwrite it.
                    // Example: an add of X with count 1 followed by a change to count 3 leaves one
                    // add with count 3.
                    if (nextrecords.Count==1)
                    {
                        var record = nextrecords.First();
                        record.item_count = item.item_count;
                        record.item_total = item.item_total;
                    }
                    else if (nextrecords.Count > 1)
                    {
                        // With several matching adds, only the first is kept and updated and the
                        // others are removed from the list, so the item appears once with the
                        // changed quantity.
                        var record = new PosEvent();
                        record = nextrecords.First();
                        // Removing from list here is safe because the loop walks nextrecords, a
                        // separate list made by ToList, not list itself.
                        for (int i = 1; i < nextrecords.Count; i++)
                        {
                            var value = nextrecords.ElementAt(i);
                            list.Remove(value);
                        }
                        record.item_count = item.item_count;
                        record.item_total = item.item_total;
                        
                    }
                    
                }
                // Change events are dropped from the result because their values now live in the
                // add events. The Where is lazy and calls KnownFunctions on each enumeration, but
                // it reads only the in-memory list, so using it after the context is disposed
                // still works.
                var listUpd = list.Where(q => q.FunctionNumber != KnownFunctions("change_item_count_in_the_document"));
                


                return listUpd;
            }
        }
    }
}
