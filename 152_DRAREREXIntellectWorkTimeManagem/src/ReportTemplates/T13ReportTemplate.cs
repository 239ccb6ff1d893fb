/*
 * Reshapes a two-table timesheet DataSet into the three related tables that a T-13 style report
 * template binds to. Table 0 supplies one row per person, and table 1 supplies timesheet rows
 * matched to people by person_id. For each person the code builds 16 daily rows that pair a
 * first-half day with a second-half day. It then totals the non-attendance codes into two absence
 * rows of up to four code slots each. The relations from Person to both output tables are added
 * last, after all rows exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// http://ru.wikipedia.org/wiki/%D0%A2%D0%B0%D0%B1%D0%B5%D0%BB%D1%8C_%D1%83%D1%87%D0%B5%D1%82%D0%B0_%D1%80%D0%B0%D0%B1%D0%BE%D1%87%D0%B5%D0%B3%D0%BE_%D0%B2%D1%80%D0%B5%D0%BC%D0%B5%D0%BD%D0%B8_(%D1%84%D0%BE%D1%80%D0%BC%D0%B0_%E2%84%96_%D0%A2-13)
namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    internal class T13ReportTemplate : ReportTemplate
    {
        public T13ReportTemplate(Guid id, string name) : base(id, name)
        {
        }

        /// <summary>
        /// Input table 0 needs a PersonID column, and table 1 needs person_id, Day, WorkedTime,
        /// WorkedTimeCode and AbsenceTime. The result is a new DataSet holding the tables Data,
        /// Absences and Person.
        /// </summary>
        public override System.Data.DataSet PrepareData(System.Data.DataSet dataSet)
        {
            System.Data.DataSet resultingDataSet = new System.Data.DataSet();
            // A DataTable can belong to only one DataSet, so the person table is copied before it
            // is added to the result. The timesheet table is only read and stays in the input.
            System.Data.DataTable persons = dataSet.Tables[0].Copy();
            persons.TableName = "Person";
            System.Data.DataTable timesheet = dataSet.Tables[1];

            System.Data.DataTable dataTable = new System.Data.DataTable("Data");
            System.Data.DataTable absencesTable = new System.Data.DataTable("Absences");

            // The PersonID columns get no DataType, so they hold strings. The relations at the end
            // need the copied Person.PersonID column to have a matching type.
            System.Data.DataColumn personIdColumn = new System.Data.DataColumn("PersonID");
            System.Data.DataColumn upWorkedTimeColumn = new System.Data.DataColumn("UpWorkedTime");
            System.Data.DataColumn upWorkedTimeCodeColumn = new System.Data.DataColumn("UpWorkedTimeCode");
            System.Data.DataColumn dnWorkedTimeColumn = new System.Data.DataColumn("DnWorkedTime");
            System.Data.DataColumn dnWorkedTimeCodeColumn = new System.Data.DataColumn("DnWorkedTimeCode");

            // A second PersonID column is needed because one DataColumn instance can belong to
            // only one table.
            System.Data.DataColumn personIdColumn2 = new System.Data.DataColumn("PersonID");
            System.Data.DataColumn codeHalf1Column = new System.Data.DataColumn("CodeHalf1");
            System.Data.DataColumn codeHalf2Column = new System.Data.DataColumn("CodeHalf2");
            System.Data.DataColumn codeHalf3Column = new System.Data.DataColumn("CodeHalf3");
            System.Data.DataColumn codeHalf4Column = new System.Data.DataColumn("CodeHalf4");
            System.Data.DataColumn timeReason1Column = new System.Data.DataColumn("TimeReason1");
            System.Data.DataColumn timeReason2Column = new System.Data.DataColumn("TimeReason2");
            System.Data.DataColumn timeReason3Column = new System.Data.DataColumn("TimeReason3");
            System.Data.DataColumn timeReason4Column = new System.Data.DataColumn("TimeReason4");
            System.Data.DataColumn daysAbsences1Column = new System.Data.DataColumn("DaysAbsences1");
            System.Data.DataColumn daysAbsences2Column = new System.Data.DataColumn("DaysAbsences2");
            System.Data.DataColumn daysAbsences3Column = new System.Data.DataColumn("DaysAbsences3");
            System.Data.DataColumn daysAbsences4Column = new System.Data.DataColumn("DaysAbsences4");

            resultingDataSet.Tables.AddRange(new []{dataTable, absencesTable, persons});
            dataTable.Columns.AddRange(new[] {personIdColumn, upWorkedTimeColumn, dnWorkedTimeColumn, upWorkedTimeCodeColumn, dnWorkedTimeCodeColumn});
            absencesTable.Columns.AddRange(new [] { personIdColumn2 , codeHalf1Column, codeHalf2Column, timeReason1Column, timeReason2Column,
                                                           codeHalf3Column, codeHalf4Column, timeReason3Column, timeReason4Column, 
                                                           daysAbsences1Column, daysAbsences2Column, daysAbsences3Column, daysAbsences4Column});
            codeHalf1Column.DataType = typeof (string);
            codeHalf2Column.DataType = typeof (string);
            timeReason1Column.DataType = typeof (int);
            timeReason2Column.DataType = typeof (int);
            codeHalf3Column.DataType = typeof (string);
            codeHalf4Column.DataType = typeof (string);
            timeReason3Column.DataType = typeof (int);
            timeReason4Column.DataType = typeof (int);
            daysAbsences1Column.DataType = typeof (int);
            daysAbsences2Column.DataType = typeof (int);
            daysAbsences3Column.DataType = typeof (int);
            daysAbsences4Column.DataType = typeof (int);
            upWorkedTimeColumn.DataType = typeof (int);
            dnWorkedTimeColumn.DataType = typeof (int);
            upWorkedTimeCodeColumn.DataType = typeof (string);
            dnWorkedTimeCodeColumn.DataType = typeof (string);

            // build dictionary of codes
            Dictionary<string, KeyValuePair<int, int>/*time, days*/> codesAndTime = new Dictionary<string, KeyValuePair<int, int>>();

            foreach (System.Data.DataRow person in persons.Select())
            {
                // The dictionary is reused for each person, so clearing it keeps one person's
                // absence totals out of the next person's.
                codesAndTime.Clear();

                // Single quotes in the id are doubled so the value stays a valid string literal
                // inside the Select filter expression.
                var details = timesheet.Select(string.Format("person_id = '{0}'", person["PersonID"].ToString().Replace("'", "''")));
                System.Collections.IEnumerator detailsEnumerator = details.GetEnumerator();

                // The current row count marks where this person's block of 16 Data rows starts.
                // Daily values are written into that block by offset.
                int rowIndex = dataTable.Rows.Count;
                //первый столбец таблицы T-13 - дни (1-16)
                for (int i = 1; i <= 16; i++)
                {
                    System.Data.DataRow row = dataTable.NewRow();
                    row[personIdColumn] = person["PersonID"];
                    dataTable.Rows.Add(row);
                }

                while (detailsEnumerator.MoveNext())
                {
                    System.Data.DataRow data = (System.Data.DataRow)detailsEnumerator.Current;
                    // Rows without a Day are left out of the daily grid, but the absence pass
                    // below still counts them.
                    if (data["Day"] != DBNull.Value)
                    {
                        int day = (Int32)data["Day"];

                        //первая половина месяца
                        if (day < 16)
                        {
                            // Days 1 to 15 land on offsets 0 to 14. For example, with rowIndex 32,
                            // day 3 writes to row 34. Only this branch also rewrites PersonID from
                            // the timesheet row.
                            System.Data.DataRow row = dataTable.Rows[rowIndex + day - 1];
                            row[personIdColumn] = data["person_id"];
                            row[upWorkedTimeColumn] = data["WorkedTime"];
                            row[upWorkedTimeCodeColumn] = data["WorkedTimeCode"];
                        }
                        else
                        {
                            // Days from 16 upward map from offset 0, so day 16 shares a row with
                            // day 1 and day 20 shares one with day 5. With rowIndex 32, day 20
                            // writes to row 36.
                            System.Data.DataRow row = dataTable.Rows[rowIndex + day - 16];
                            row[dnWorkedTimeColumn] = data["WorkedTime"];
                            row[dnWorkedTimeCodeColumn] = data["WorkedTimeCode"];
                        }
                    }
                }

                //отсутствия
                foreach (System.Data.DataRow data in timesheet.Select(string.Format("person_id = '{0}'", person["PersonID"].ToString().Replace("'", "''"))))
                {
                    // Rows without a code add nothing to the absence statistics.
                    if (data["WorkedTimeCode"] == DBNull.Value) continue;
                    string workedTimeCode = (string) data["WorkedTimeCode"];
                    //пропускаем коды явки и выходных, они не входят в коды отсутствия/неявки
                    if (workedTimeCode == "Я" || workedTimeCode == "В") continue;

                    // Each code maps to its total AbsenceTime and the number of rows seen. For
                    // example, two rows with the same code and times 8 and 4 give (12, 2).
                    if (codesAndTime.ContainsKey(workedTimeCode))
                    {
                        var value = codesAndTime[workedTimeCode];
                        //Приращение суммарного времени отсутствия по коду и количества дней этого вида, если код уже существует в статистике
                        KeyValuePair<int, int> statistics = new KeyValuePair<int, int>(value.Key + (int) data["AbsenceTime"], value.Value + 1);
                        codesAndTime[workedTimeCode] = statistics;
                    }
                    else
                    {
                        //Добавление нового кода
                        KeyValuePair<int, int> statistics = new KeyValuePair<int, int>((int) data["AbsenceTime"], 1);
                        codesAndTime[workedTimeCode] = statistics;
                    }
                }

                //Заполнение данных об отсутствиях отобранных и сгруппированных строк в таблицу "Absences"
                Dictionary<string, KeyValuePair<int, int>/*time, days*/>.Enumerator codesEnumerator = codesAndTime.GetEnumerator();
                // Every person gets exactly two Absences rows, even with no codes, and any slots
                // left unfilled stay null. At most eight codes (2 rows of 4 slots) are written,
                // and any further codes in the dictionary are dropped.
                for (int i = 0; i < 2 /*По условиям шаблона - 2 строчки*/; i++)
                {
                    System.Data.DataRow row = absencesTable.NewRow();
                    row[personIdColumn2] = person["PersonID"];
                    for (int j = 0; j < 4; j++/*По условиям шаблона - 4 пары "код-время" на строку*/)
                    {
                        // Once the enumerator is exhausted, MoveNext keeps returning false, so the
                        // second row's loop also breaks straight away.
                        if (!codesEnumerator.MoveNext()) break;
                        // Column names are built from the slot number, so slot j+1 fills CodeHalf,
                        // TimeReason and DaysAbsences columns with the same suffix.
                        row[string.Format("CodeHalf{0}", j + 1)] = codesEnumerator.Current.Key;
                        row[string.Format("TimeReason{0}", j + 1)] = codesEnumerator.Current.Value.Key;
                        row[string.Format("DaysAbsences{0}", j + 1)] = codesEnumerator.Current.Value.Value;
                    }
                    absencesTable.Rows.Add(row);
                }
            }

            // With default constraint creation, these relations add a unique constraint on
            // Person.PersonID and foreign keys on both child tables. Duplicate person ids in table
            // 0 would therefore make this call throw.
            resultingDataSet.Relations.AddRange(new []{
                new System.Data.DataRelation("Person2Data", resultingDataSet.Tables["Person"].Columns["PersonID"], personIdColumn),
                new System.Data.DataRelation("Person2Absences", resultingDataSet.Tables["Person"].Columns["PersonID"], personIdColumn2)});

            return resultingDataSet;
        }
    }
}
