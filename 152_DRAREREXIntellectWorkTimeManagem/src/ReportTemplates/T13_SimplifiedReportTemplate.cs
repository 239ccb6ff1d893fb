using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    /// <summary>
    /// Шаблон для отчёта Упрошенный табель учёта рабочего времени.
    /// </summary>
    class T13_SimplifiedReportTemplate : ReportTemplate
    {
        public T13_SimplifiedReportTemplate(Guid id, string name) : base(id, name)
        { }

        /// <summary>
        /// Перегруженый метод подготовки данных, т.к. дата-источник формируется из трёх таблиц.
        /// Первая таблица с данными о сотрудниках, вторая с данными о рабочих днях,
        /// третья шаблон
        /// </summary>
        public override DataSet PrepareData(DataSet dataSet)
        {
            // Result holds Data (31 day rows per person), Absences (two rows per person) and
            // Person, linked by PersonID.
            DataSet reportDataSet = new DataSet();

            //Таблица с данными о сотрудниках
            DataTable personTable = dataSet.Tables[0].Copy();
            personTable.TableName = "Person";
            
            //Табица с данными о рабочих днях
            DataTable worktimeTable = dataSet.Tables[1];
            
            //Шаблон данных для отчёта
            DataTable t = new DataTable("Data");
            // Each Absences row has four slots of code, total time and day count; two rows give
            // eight slots per person.
            DataTable t_absenceCode = new DataTable("Absences");
            //Столбцы первой таблицы
            DataColumn personId = new DataColumn("PersonID");
            DataColumn workedTime = new DataColumn("WorkedTime");
            DataColumn workedTimeCode = new DataColumn("WorkedTimeCode");
            //Столбцы второй таблицы
            DataColumn personID2 = new DataColumn("PersonID");
            DataColumn absenceCode1 = new DataColumn("CodeHalf1");
            DataColumn absenceCode2 = new DataColumn("CodeHalf2");
            DataColumn absenceCode3 = new DataColumn("CodeHalf3");
            DataColumn absenceCode4 = new DataColumn("CodeHalf4");
            DataColumn absenceTime1 = new DataColumn("TimeReason1");
            DataColumn absenceTime2 = new DataColumn("TimeReason2");
            DataColumn absenceTime3 = new DataColumn("TimeReason3");
            DataColumn absenceTime4 = new DataColumn("TimeReason4");
            DataColumn absenceDay1 = new DataColumn("DaysAbsences1");
            DataColumn absenceDay2 = new DataColumn("DaysAbsences2");
            DataColumn absenceDay3 = new DataColumn("DaysAbsences3");
            DataColumn absenceDay4 = new DataColumn("DaysAbsences4");

            //Добавить таблицы в набор данных
            reportDataSet.Tables.AddRange(new DataTable[] { t, t_absenceCode,personTable });

            //Добавить столбцы в таблицы
            t.Columns.AddRange(new DataColumn[] { personId, workedTime, workedTimeCode });
            // The order of the columns does not matter, because the slots are filled by name.
            t_absenceCode.Columns.AddRange(new DataColumn[] { personID2, absenceCode1, absenceCode2, absenceTime1, absenceTime2, absenceCode3, absenceCode4, absenceTime3, absenceTime4, absenceDay1, absenceDay2,absenceDay3,absenceDay4 });

            //Задать типы данных ячеек столбцов
            absenceCode1.DataType = typeof(string);
            absenceCode2.DataType = typeof(string);
            absenceTime1.DataType = typeof(int);
            absenceTime2.DataType = typeof(int);
            absenceCode3.DataType = typeof(string);
            absenceCode4.DataType = typeof(string);
            absenceTime3.DataType = typeof(int);
            absenceTime4.DataType = typeof(int);
            absenceDay1.DataType = typeof(int);
            absenceDay2.DataType = typeof(int);
            absenceDay3.DataType = typeof(int);
            absenceDay4.DataType = typeof(int);
            workedTime.DataType = typeof(int);
            workedTimeCode.DataType = typeof(string);

            //Перебор сотрудников
            foreach (DataRow dRow in personTable.Select())
            {
                //Словарь кодов причин отсутсвия с суммой отсуствия и количеством дней.
                Dictionary<string, KeyValuePair<int,int>> resultTable = new Dictionary<string,KeyValuePair<int,int>>();
                // Maps an absence code to (total AbsenceTime, number of days).
                resultTable.Clear();
                //Перебор строк с данными по отработаннам времени и причинам отсутствия
                System.Collections.IEnumerator en = worktimeTable.Select(string.Format("person_id = '{0}'", dRow["PersonID"])).GetEnumerator();
                // Index of this person's first day row. Day is 1-based here, so day 1 goes to
                // currentIndex; a Day above 31 or below 1 throws.
                int currentIndex = t.Rows.Count;
                //Добавить заготовку под данные по рабочим дням
                for (int i = 1; i <= 31; i++)
                {
                    //Объявление строки шаблона.
                    DataRow newRow = t.NewRow();
                    //Пометить строку
                    newRow[personId] = dRow["PersonID"];
                    //Добавить строку шаблона в конец таблицы.
                    t.Rows.Add(newRow);
                }
                //Перебор данных по сотруднику
                while (en.MoveNext())
                {
                    //Объехт, который содержит данные для вывода в шаблон
                    DataRow wtRow = (DataRow)en.Current;
                    //Проверка на NULL
                    if (wtRow["Day"] != System.DBNull.Value)
                    {
                        //Получить номер рабочего дня
                        int dayInMonth = (int)wtRow["Day"];
                        //Объект куда записывать данные из объекта 
                        DataRow t_row = t.Rows[currentIndex + dayInMonth-1];
                        //Сохранить код пропуска
                        t_row[personId] = wtRow["person_id"];
                        //Сохранить количество отработанного времени
                        t_row[workedTime] = wtRow["WorkedTime"];
                        //Сохранить символ, отвечающий за связанное количество отработанного времени
                        t_row[workedTimeCode] = wtRow["WorkedTimeCode"];
                    }
                }
                // Reset is needed because the first pass used up the enumerator, and the array
                // enumerator supports rewinding.
                en.Reset();
                while (en.MoveNext())
                {
                    DataRow wtRow = (DataRow)en.Current;
                    if (wtRow["WorkedTimeCode"] == System.DBNull.Value)
                        continue;
                    string code = (string)wtRow["WorkedTimeCode"];
                    // Codes "Я" and "В" are left out of the absence summary. Rows with a DBNull
                    // WorkedTimeCode are skipped, a DBNull AbsenceTime throws on the cast, and rows
                    // with a null Day still count here.
                    if (code != "Я" && code != "В")
                    {
                        if (resultTable.ContainsKey(code))
                        {
                            KeyValuePair<int, int> current = resultTable[code];
                            KeyValuePair<int, int> _new = new KeyValuePair<int, int>(current.Key + (int)wtRow["AbsenceTime"], current.Value + 1);
                                resultTable[code] = _new;
                        } 
                        else 
                        {
                            KeyValuePair<int,int> _new = new KeyValuePair<int,int>((int)wtRow["AbsenceTime"], 1);
                            resultTable[code] = _new;
                        }
                    }
                }
                
                // Dictionary order decides which codes get a slot. Codes after the eighth are
                // dropped, and unused slots stay DBNull.
                Dictionary<string, KeyValuePair<int, int>>.Enumerator t_enum = resultTable.GetEnumerator();
                //Максимум есть только 8 полей для записи, так что ограничимся 8 циклами
                for (int i = 0; i < 2; i++)
                {
                    DataRow t_absenceRow = t_absenceCode.NewRow();
                    t_absenceRow[personID2] = dRow["PersonID"];
                    for (int j = 0; j < 4; j++)
                    {
                        if (t_enum.MoveNext() == false)
                            break;
                        t_absenceRow[string.Format("CodeHalf{0}", j + 1)] = t_enum.Current.Key;
                        t_absenceRow[string.Format("TimeReason{0}", j + 1)] = t_enum.Current.Value.Key;
                        t_absenceRow[string.Format("DaysAbsences{0}", j + 1)] = t_enum.Current.Value.Value;
                    }
                    t_absenceCode.Rows.Add(t_absenceRow);
               }
            }
            // Both relations need every child PersonID to be in Person; all child rows take the
            // person's own id.
            reportDataSet.Relations.AddRange(new DataRelation[] {
                new DataRelation("Person2Data", reportDataSet.Tables["Person"].Columns["PersonID"], personId),
                new DataRelation("Person2Absences", reportDataSet.Tables["Person"].Columns["PersonID"], personID2)
            });

            return reportDataSet;
        }

    }
}
