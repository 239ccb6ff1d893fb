/*
 * Reshapes three source tables into a report DataSet of Data, Schedule and Person tables linked by
 * PersonID. For each person it adds one blank Data row per Schedule row. It then fills those rows
 * by the day index of that person's rows in the third source table, and totals scheduled and
 * worked seconds into two new Person columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    class ArrivalLeavingWithScheduleReportTemplate : ReportTemplate
    {
        public ArrivalLeavingWithScheduleReportTemplate(Guid id, string name)
            : base(id, name)
        {

        }

        public override DataSet PrepareData(DataSet dataSet)
        {
            DataSet result = new DataSet();

            // Copies are taken because a DataTable belongs to a single DataSet; the copy can be
            // renamed and added to the result.
            DataTable scheduleTable = dataSet.Tables[0].Copy();
            scheduleTable.TableName = "Schedule";

            DataTable personTable = dataSet.Tables[1].Copy();
            personTable.TableName = "Person";

            DataColumn totalScheduleTimeColumn = new DataColumn("TotalScheduleTime", typeof(int));
            DataColumn totalWorkTimeColumn = new DataColumn("TotalWorkTime", typeof(int));
            personTable.Columns.Add(totalScheduleTimeColumn);
            personTable.Columns.Add(totalWorkTimeColumn);

            DataTable dataTable = dataSet.Tables[2];

            
            DataColumn personIDColumn = new DataColumn("PersonID");
            DataColumn beginColumn = new DataColumn("Start");
            DataColumn endColumn = new DataColumn("End");
            DataColumn scheduleTimeColumn = new DataColumn("ScheduleTime");
            DataColumn dayColumn = new DataColumn("Day");
            DataTable t = new DataTable("Data");
            
            result.Tables.AddRange(new DataTable[] { t, scheduleTable, personTable });
            
            t.Columns.AddRange(new DataColumn[] { personIDColumn, beginColumn, endColumn, scheduleTimeColumn, dayColumn });
            
            // Types are set before any row is added, while a column's DataType can still change.
            beginColumn.DataType = typeof(DateTime);
            endColumn.DataType = typeof(DateTime);
            scheduleTimeColumn.DataType = typeof(int);
            dayColumn.DataType = typeof(DateTime);

            foreach (DataRow person in personTable.Select())
            {
                // sInd marks where this person's block of rows begins, so Day indexes into that
                // block.
                int sInd = t.Rows.Count;
                foreach (DataRow day in scheduleTable.Rows)
                {
                    DataRow newRow = t.NewRow();
                    newRow[personIDColumn] = person["PersonID"];
                    t.Rows.Add(newRow);
                }

                System.Collections.IEnumerator en = dataTable.Select(string.Format("PersonId = '{0}'", person["PersonID"])).GetEnumerator();
                int TotalScheduleTime = 0, TotalWorkTime = 0;
                while (en.MoveNext())
                {
                    DataRow row = (DataRow)en.Current;

                    if (row["Day"] != System.DBNull.Value)
                    {
                        // Day is read as an int offset into the block: 0 selects the first row. It
                        // must be below the Schedule row count, or the row indexer throws.
                        int dayInMonth = (int)row["Day"];
                        DataRow t_row = t.Rows[sInd + dayInMonth];

                        t_row[personIDColumn] = row["PersonId"];
                        t_row[scheduleTimeColumn] = row["ScheduleTime"];
                        t_row[beginColumn] = row["Start"];
                        t_row[endColumn] = row["End"];

                        // Values are read back as typed nullables, so a DBNull Start, End or
                        // ScheduleTime comes back as null.
                        DateTime? start = t_row.Field<DateTime?>("Start");
                        DateTime? end = t_row.Field<DateTime?>("End");
                        int? scheduleTime = t_row.Field<int?>("ScheduleTime");

                        // Worked time counts only when both ends exist; for example, Start 09:00
                        // and End 18:00 add 32400 seconds.
                        if (start != null && end != null)
                        {
                            TimeSpan t_workTime = ((DateTime)end) - ((DateTime)start);
                            TotalWorkTime += Convert.ToInt32(t_workTime.TotalSeconds);
                        }

                        if (scheduleTime != null)
                        {
                            TotalScheduleTime += (int)scheduleTime;
                        }
                    }
                }

                person[totalScheduleTimeColumn] = TotalScheduleTime;
                person[totalWorkTimeColumn] = TotalWorkTime;
            }

                      
            // The relation adds a constraint that each Data PersonID has a Person row. The blank
            // rows carry the person's ID, which keeps that constraint satisfied.
            result.Relations.AddRange(new DataRelation[] {
                new DataRelation("Person2Data", result.Tables["Person"].Columns["PersonID"] ,personIDColumn) 
            });
            

            return result;
        }
    }
}
