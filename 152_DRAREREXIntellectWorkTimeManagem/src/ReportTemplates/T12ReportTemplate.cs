/*
 * Reshapes a three-table input into a new set for a monthly timesheet with a Person table, two
 * per-person day grids for days 1–15 and 16–31, and a Total table extended with absence sums. For
 * each person it first appends blank day rows to both grids, then overwrites them by day number
 * from that person's data rows. Next it groups the data rows by code to add up absence time and
 * row counts into the person's totals row. Relations built without constraints tie the grids and
 * totals to Person. CanCauseMemoryOverflow reads table names that only the set returned by
 * PrepareData has.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class T12ReportTemplate : ReportTemplate
    {
        public T12ReportTemplate(Guid id, string name)
            : base(id, name)
        {
        }

        public override System.Data.DataSet PrepareData(System.Data.DataSet dataSet)
        {
            DataSet tempSet = new DataSet();

            // Copies leave the input set untouched and let the tables join tempSet, since a
            // DataTable can belong to only one DataSet.
            DataTable personTable = dataSet.Tables[0].Copy();
            personTable.TableName = "Person";

            // The data copy is only read for lookups and is never added to tempSet.
            DataTable dataTable = dataSet.Tables[1].Copy();

            DataTable totalTable = dataSet.Tables[2].Copy();
            totalTable.TableName = "Total";

            DataTable half1Table = new DataTable("Half1Data");
            DataTable half2Table = new DataTable("Half2Data");

            DataColumn absenceCountDayColumn = new DataColumn("AbsenceCountDay");
            DataColumn absenceColumn = new DataColumn("Absence");
            DataColumn absenceReasonCodeColumn = new DataColumn("AbsenceReasonCode");
            DataColumn absenceReasonColumn = new DataColumn("AbsenceReason");
            DataColumn absenceReasonCountDayColumn = new DataColumn("AbsenceReasonCountDay");

            DataColumn personIdColumn = new DataColumn("PersonID");
            DataColumn workedTimeColumn = new DataColumn("WorkedTime");
            DataColumn overTimeColumn = new DataColumn("OverTime");
            DataColumn workedTimeCodeColumn = new DataColumn("WorkedTimeCode");

            // A DataColumn can belong to only one table, so the second grid needs its own column
            // objects.
            DataColumn personIdColumn2 = new DataColumn("PersonID");
            DataColumn workedTimeColumn2 = new DataColumn("WorkedTime");
            DataColumn overTimeColumn2 = new DataColumn("OverTime");
            DataColumn workedTimeCodeColumn2 = new DataColumn("WorkedTimeCode");

            // Columns made without a type default to string; their types are set below while the
            // tables are still empty, and the PersonID columns stay string.
            tempSet.Tables.AddRange(new DataTable[] { half1Table, half2Table, personTable, totalTable });

            half1Table.Columns.AddRange(new DataColumn[] { personIdColumn, workedTimeColumn, overTimeColumn, workedTimeCodeColumn });
            half2Table.Columns.AddRange(new DataColumn[] { personIdColumn2, workedTimeColumn2, overTimeColumn2, workedTimeCodeColumn2 });

            workedTimeColumn.DataType = typeof(int);
            overTimeColumn.DataType = typeof(int);
            workedTimeCodeColumn.DataType = typeof(string);

            workedTimeColumn2.DataType = typeof(int);
            overTimeColumn2.DataType = typeof(int);
            workedTimeCodeColumn2.DataType = typeof(string);

            // Maps each absence code to a pair of (summed AbsenceTime, number of rows); it is
            // cleared for every person.
            Dictionary<String, KeyValuePair<int, int>> absenceReasons = new Dictionary<string, KeyValuePair<int, int>>();

            absenceCountDayColumn.DataType = typeof(int);
            absenceColumn.DataType = typeof(int);
            absenceReasonCodeColumn.DataType = typeof(string);
            absenceReasonColumn.DataType = typeof(int);
            absenceReasonCountDayColumn.DataType = typeof(int);

            // The new columns start as DBNull on every copied totals row, which is why the sums
            // below test for DBNull before adding.
            totalTable.Columns.Add(absenceCountDayColumn);
            totalTable.Columns.Add(absenceColumn);
            totalTable.Columns.Add(absenceReasonCodeColumn);
            totalTable.Columns.Add(absenceReasonColumn);
            totalTable.Columns.Add(absenceReasonCountDayColumn);

            foreach (DataRow person in personTable.Select())
            {
                absenceReasons.Clear();

                //Заполним 1ую половину месяца
                IEnumerator enumerator = dataTable.Select(string.Format("person_id = '{0}'", person["PersonID"])).GetEnumerator();

                // These offsets mark where this person's block starts, so day d lands on row
                // offset + d - 1 in the first grid and offset + d - 16 in the second.
                int half1RowOffset = half1Table.Rows.Count;
                int half2RowOffset = half2Table.Rows.Count;

                // Every person gets exactly 15 and 16 rows whatever the month's length, holding
                // zeros and an empty code where no data row fills them.
                for (int day = 1; day <= 15; day++)
                {
                    DataRow newRow = half1Table.NewRow();
                    newRow[personIdColumn] = person["PersonID"];
                    newRow[workedTimeColumn] = 0;
                    newRow[overTimeColumn] = 0;
                    newRow[workedTimeCodeColumn] = string.Empty;
                    half1Table.Rows.Add(newRow);
                }

                for (int day = 16; day <= 31; day++)
                {
                    DataRow newRow = half2Table.NewRow();
                    newRow[personIdColumn2] = person["PersonID"];
                    newRow[workedTimeColumn2] = 0;
                    newRow[overTimeColumn2] = 0;
                    newRow[workedTimeCodeColumn2] = string.Empty;
                    half2Table.Rows.Add(newRow);
                }

                while (enumerator.MoveNext())
                {
                    DataRow row = (DataRow)enumerator.Current;
                    if (row["Day"] != System.DBNull.Value)
                    {
                        // Example: if two earlier people put 30 rows in the first grid, day 5 goes
                        // to row 34; with 32 rows already in the second grid, day 20 goes to row
                        // 36.
                        int day = (int)row["Day"];
                        if (day < 16)
                        {
                            DataRow destinationRow = half1Table.Rows[half1RowOffset + day - 1];
                            // Data rows with a null Day are skipped, and a later row for the same
                            // day overwrites an earlier one.
                            destinationRow[personIdColumn] = row["person_id"];
                            destinationRow[workedTimeColumn] = row["WorkedTime"];
                            destinationRow[overTimeColumn] = row["OverTime"];
                            destinationRow[workedTimeCodeColumn] = row["WorkedTimeCode"];
                        }
                        else
                        {
                            DataRow destinationRow = half2Table.Rows[half2RowOffset + day - 16];
                            destinationRow[personIdColumn2] = row["person_id"];
                            destinationRow[workedTimeColumn2] = row["WorkedTime"];
                            destinationRow[overTimeColumn2] = row["OverTime"];
                            destinationRow[workedTimeCodeColumn2] = row["WorkedTimeCode"];
                        }
                    }
                }

                //Подсчитаем количество дней и часов отсутствий

                foreach (DataRow row in dataTable.Select(string.Format("person_id = '{0}'", person["PersonID"])))
                {
                    // Rows without a code are ignored, and the codes "Я" and "В" are left out of
                    // the absence counts.
                    if (row["WorkedTimeCode"] == System.DBNull.Value)
                        continue;
                    string code = (string)row["WorkedTimeCode"];
                    if (code != "Я" && code != "В")
                    {
                        if (absenceReasons.ContainsKey(code))
                        {
                            KeyValuePair<int, int> pair = absenceReasons[code];
                            // Example: two rows with the same code and AbsenceTime 8 and 4
                            // accumulate to the pair (12, 2).
                            KeyValuePair<int, int> newPair = new KeyValuePair<int, int>(pair.Key + (int)row["AbsenceTime"], pair.Value + 1);
                            absenceReasons[code] = newPair;
                        }
                        else
                        {
                            KeyValuePair<int, int> newPair = new KeyValuePair<int, int>((int)row["AbsenceTime"], 1);
                            absenceReasons[code] = newPair;
                        }
                    }
                }

                //Запишем подсчитанные данные

                DataRow totalRow = totalTable.Select(string.Format("person_id = '{0}'", person["PersonID"]))[0];
                // The totals row used here is the first Total row whose person_id matches. Each
                // code adds its row count to AbsenceCountDay and its time to Absence.
                foreach (KeyValuePair<string, KeyValuePair<int, int>> kvp in absenceReasons)
                {
                    totalRow[absenceCountDayColumn] = kvp.Value.Value + (totalRow[absenceCountDayColumn] == System.DBNull.Value ? 0 : (int)totalRow[absenceCountDayColumn]);
                    totalRow[absenceColumn] = kvp.Value.Key + (totalRow[absenceColumn] == System.DBNull.Value ? 0 : (int)totalRow[absenceColumn]);

                    // The codes НН, Я(С) and РВ count only toward the overall totals. Other codes
                    // are joined into AbsenceReasonCode in the dictionary's enumeration order and
                    // summed into the reason columns. For example, code X with (16, 2) and code Y
                    // with (8, 1) give "X, Y", 24 and 3.
                    if (kvp.Key != "НН" && kvp.Key != "Я(С)" && kvp.Key != "РВ")
                    {
                        if (totalRow[absenceReasonCodeColumn] == System.DBNull.Value)
                        {
                            totalRow[absenceReasonCodeColumn] = kvp.Key;
                        }
                        else
                        {
                            totalRow[absenceReasonCodeColumn] = string.Format("{0}, {1}", (string)totalRow[absenceReasonCodeColumn], kvp.Key);
                        }
                        totalRow[absenceReasonColumn] = kvp.Value.Key + (totalRow[absenceReasonColumn] == System.DBNull.Value ? 0 : (int)totalRow[absenceReasonColumn]);
                        totalRow[absenceReasonCountDayColumn] = kvp.Value.Value + (totalRow[absenceReasonCountDayColumn] == System.DBNull.Value ? 0 : (int)totalRow[absenceReasonCountDayColumn]);
                    }
                }
            }

            // The final false argument skips creating constraints, so no uniqueness or matching
            // parent rows are enforced on these links.
            tempSet.Relations.AddRange(new DataRelation[]
                                           {
                                               new DataRelation("Person2Half1Data", tempSet.Tables["Person"].Columns["PersonID"], personIdColumn, false),
                                               new DataRelation("Person2Half2Data", tempSet.Tables["Person"].Columns["PersonID"], personIdColumn2, false),
                                               new DataRelation("Person2Total", tempSet.Tables["Person"].Columns["PersonID"], tempSet.Tables["Total"].Columns["person_id"], false),
                                           });

            return tempSet;
        }

        public override bool CanCauseMemoryOverflow(System.Data.DataSet dataSet)
        {
            // Each person adds 31 grid rows in total, so 10 people give 310 rows to compare
            // against MaxRecordCount.
            return (dataSet.Tables["Half1Data"].Rows.Count + dataSet.Tables["Half2Data"].Rows.Count) > MaxRecordCount;
        }
    }
}
