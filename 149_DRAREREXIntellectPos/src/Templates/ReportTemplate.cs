using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos.Templates
{
    /// <summary>
    /// Базовый класс шаблонов пользовательских отчетов
    /// </summary>
    internal class ReportTemplate
    {
        /// <summary>
        /// Максимальное кол-во записей ограничивает вывод данных в отчете,
        /// нужно чтобы избежать переполнения памяти
        /// </summary>
        public const int DEFAULT_MAX_ROW_COUNT = Int32.MaxValue;
        
        /// <summary>
        /// Идентификатор шаблона, является уникальным относительно
        /// всех других шаблонов
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Название шаблона
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// Максимальное кол-во записей
        /// </summary>
        public int MaxRecordCount { get; set; }

        /// <summary>
        /// Список параметров, используемых в шаблоне
        /// </summary>
        public Dictionary<string, ReportParameter> ParameterDictionary { get; set; }

        /// <summary>
        /// Путь к файлу с шаблоном
        /// </summary>
        public virtual string TemplateFilePath { get; set;}

        /// <summary>
        /// Имя ХП, выполняющей выборку данных для отчета
        /// </summary>
        public string StoredProc { get; set; }

        /// <summary>
        /// Флаг указывающий является ли данный шаблон подотчетом
        /// </summary>
        public bool IsSubReport { get; set; }

        /// <summary>
        /// The parameterless form gives an empty id and an empty name.
        /// </summary>
        protected ReportTemplate()
            : this(Guid.Empty, string.Empty) { }

        /// <summary>
        /// Конструктор класса ReportTemplate 
        /// </summary>
        /// <param name="id">Идентификатор шаблона</param>
        /// <param name="name">Название шаблона</param>
        public ReportTemplate(Guid id, string name)
        {
            ParameterDictionary = new Dictionary<string,ReportParameter>();
            Name = name;
            Id = id;
            // Int32.MaxValue leaves the row count effectively unlimited unless a caller lowers it.
            MaxRecordCount = ReportTemplate.DEFAULT_MAX_ROW_COUNT;
        }

        /// <summary>
        /// Возвращает команду на заполнения данными
        /// </summary>
        /// <param name="connection">Объект соединения с ХП</param>
        /// <returns></returns>
        protected virtual DbCommand GetDatabaseCommand(DbConnection connection)
        {
            // CommandTimeout comes from the app settings when it parses as an integer; otherwise
            // the provider default stays.
            DbCommand command = connection.CreateCommand();
            int tempInt;
            if ((!(string.IsNullOrEmpty(ConfigurationManager.AppSettings["CommandTimeout"]))) && (int.TryParse(ConfigurationManager.AppSettings["CommandTimeout"], out tempInt)))
            {
                command.CommandTimeout = tempInt;
            }
            command.CommandText = StoredProc;
            command.CommandType = CommandType.StoredProcedure;
            return command;
        }
        
        /// <summary>
        /// Возвращает команду с параметрами, входящими в шаблон
        /// </summary>
        /// <param name="connection">Объект соединения с ХП</param>
        /// <returns></returns>
        protected DbCommand GetDatabaseCommandWithParams(DbConnection connection)
        {
            DbCommand command = GetDatabaseCommand(connection);
            foreach (ReportParameter parameter in ParameterDictionary.Values)
            {
                // A parameter may add several DbParameters, so they are added as a range.
                command.Parameters.AddRange(parameter.GetDbParameters(command));
            }
            return command;
        }


        /// <summary>
        /// Выполняет получение данных для шаблона
        /// </summary>
        /// <param name="connection">Объект соедниения с БД</param>
        /// <param name="dataAdapter">Объект адаптера</param>
        /// <returns></returns>
        public virtual DataSet GetData(DbConnection connection, DbDataAdapter dataAdapter)
        {
            DataSet result = new DataSet();
            using (DbCommand command = GetDatabaseCommandWithParams(connection))
            {
                dataAdapter.SelectCommand = command;
                // Every result set of the stored procedure becomes its own table, in order.
                // Subclasses depend on that order.
                dataAdapter.Fill(result);
            }

            return result;
        }
        /// <summary>
        /// Подготавливает полученные данные
        /// </summary>
        /// <param name="dataSet">Данные полученные в GetData</param>
        /// <returns></returns>
        public virtual DataSet PrepareData(DataSet dataSet)
        {
            //придаем таблице с данными название, с которым работает шаблон
            if (dataSet.Tables.Count > 0)
            {
                dataSet.Tables[0].TableName = "Data";
            }
            return dataSet;
        }

        /// <summary>
        /// Получает данные и подготавливает их
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="dataAdapter"></param>
        /// <returns></returns>
        public DataSet GetPreparedData(DbConnection connection, DbDataAdapter dataAdapter)
        {
            DataSet data = PrepareData(GetData(connection, dataAdapter));
            return data;
        }

        /// <summary>
        /// Производит анализ данных для определения опасности переполнения памяти
        /// </summary>
        /// <param name="dataSet">Набор данных для анализа</param>
        /// <returns>true, если есть опасность переполнения памяти, иначе - false</returns>
        [Obsolete]
        public virtual bool CanCauseMemoryOverflow(DataSet dataSet)
        {
            // Throws when there is no "Data" table, so PrepareData must run first.
            return dataSet.Tables["Data"].Rows.Count > MaxRecordCount;
        }
    }

    /// <summary>
    /// Класс шаблона "Сотрудники-Кассы"
    /// </summary>
    internal class OperatorPosTemplate : ReportTemplate
    {
        /// <summary>
        /// Идентификатор шаблона
        /// </summary>
        public static readonly Guid TEMPLATE_ID = new Guid("E9D5D47E-0D8F-480E-9D08-899FDC779B3C");

        /// <summary>
        /// Pivots counts per function (rows) and per operator (columns).
        /// </summary>
        public OperatorPosTemplate(string name)
            : base(OperatorPosTemplate.TEMPLATE_ID, name) { }

        public override DataSet PrepareData(DataSet dataSet)
        {
            // Only an empty dataset is guarded. Fewer than three result sets makes the indexing
            // below throw.
            if (dataSet.Tables.Count <= 0)
            {
                Log.Error("[OperatorPosTemplate]: Cannot prepare data. The dataset is empty.");
                return dataSet;
            }

            //придаем таблице с данным название, с которым работает шаблон
            dataSet.Tables[0].TableName = "Data";
            dataSet.Tables[1].TableName = "TotalData";
            dataSet.Tables[2].TableName = "ListOperators";

            //создаем таблицу
            DataTable newTable = new DataTable("OperatorTable");
            //создаем колонки для сотрудников на кассах
            DataColumn column1 = new DataColumn("FunctionNumber") { DataType = typeof(int) };
            DataColumn column2 = new DataColumn("FunctionName") { DataType = typeof(string) };
            DataColumn column3 = new DataColumn("Total") { DataType = typeof(int) };

            //пихаем их в таблицу
            newTable.Columns.AddRange(new DataColumn[] { column1, column2, column3 });

            //добавляем колонки с именами для каждого оператора
            foreach (DataRow dataRow in dataSet.Tables[2].Rows)
            {
                // Each operator id becomes a string column. Duplicate ids in the operator list
                // would throw on Add.
                newTable.Columns.Add(new DataColumn(dataRow["PosOperatorID"].ToString()) { DataType = typeof(string) });
            }; 
            
            // Detail rows are copied to a list once rather than scanned through the table on every
            // function.
            List<DataRow> datarowList = dataSet.Tables[0].Select().ToList();
            //заполняем строки
            foreach (DataRow row in dataSet.Tables[1].Rows)
            {
                //функция, по которой идет сортировка
               string function = row["FunctionNumber"].ToString();
               //выполняем сортровку по функциям(строкам), таким образом оператор на одной кассе будет в одной колонке: имя-оператор, значаение - кол-во
               DataRow[] result =
                   datarowList.Where(x => x["FunctionNumber"].ToString() == function).OrderBy(x => x["FunctionName"].ToString()).ToArray();

               //задаем шаблон для строки - идентификатор, кол-во, имена операторов
               var newRow = newTable.NewRow();
               newRow["FunctionNumber"] = row["FunctionNumber"];
               newRow["FunctionName"] = row["FunctionName"];
               newRow["Total"] = row["Total"];

               //расписываем операторов по колонкам
               foreach (DataRow opRow in result)
               {
                   // An operator id that is not in the operator list has no column and throws.
                   // Operators with no row for a function leave a DBNull cell.
                   newRow[opRow["PosOperatorID"].ToString()] = opRow["Count"];
               }
               //добавляем в таблицу новую строку
               newTable.Rows.Add(newRow);
            }

            // заменяем существующие таблица новой подготовленной
            dataSet.Tables.Add(newTable);

            // The raw "Data" table is removed after the pivot; "TotalData" and the operator list
            // stay in the set.
            dataSet.Tables.Remove("Data");
            //отправляем на переработку гоф-гоф
            return dataSet;
        }
    }

    /// <summary>
    /// Класс шаблона "Отчет по клиентам за кассой"
    /// </summary>
    internal class PosTemplate : ReportTemplate
    {
        public static readonly Guid TEMPLATE_ID = new Guid("D444C089-530E-4D67-AF3C-8C21D4B71B6A");

        /// <summary>
        /// Same pivot as OperatorPosTemplate, with a column per register keyed by PosGUID.
        /// </summary>
        public PosTemplate(string name)
            : base(PosTemplate.TEMPLATE_ID, name) { }

        public override DataSet PrepareData(DataSet dataSet)
        {
            // Only an empty dataset is guarded. Fewer than three result sets throws below.
            if (dataSet.Tables.Count <= 0)
            {
                Log.Error("[EventsByPosTemplate]: Cannot prepare data. The dataset is empty.");
                return dataSet;
            }

            //придаем таблице с данным название, с которым работает шаблон
            dataSet.Tables[0].TableName = "Data";
            dataSet.Tables[1].TableName = "TotalData";
            dataSet.Tables[2].TableName = "ListPosTerminals";

            //создаем таблицу
            DataTable newTable = new DataTable("PosTerminalTable");
            //создаем колонки для сотрудников на кассах
            DataColumn column1 = new DataColumn("FunctionNumber") { DataType = typeof(int) };
            DataColumn column2 = new DataColumn("FunctionName") { DataType = typeof(string) };
            DataColumn column3 = new DataColumn("Total") { DataType = typeof(int) };

            //пихаем их в таблицу
            newTable.Columns.AddRange(new DataColumn[] { column1, column2, column3 });

            //добавляем колонки с именами для каждого оператора
            foreach (DataRow dataRow in dataSet.Tables[2].Rows)
            {
                // Each register GUID becomes a column. Duplicate GUIDs would throw.
                newTable.Columns.Add(new DataColumn(dataRow["PosGUID"].ToString()) { DataType = typeof(string) });
            }; 
            
            List<DataRow> datarowList = dataSet.Tables[0].Select().ToList();
            //заполняем строки
            foreach (DataRow row in dataSet.Tables[1].Rows)
            {
                //функция, по которой идет сортировка
               string function = row["FunctionNumber"].ToString();
               //выполняем сортровку по функциям(строкам), таким образом оператор на одной кассе будет в одной колонке: имя-оператор, значаение - кол-во
               DataRow[] result =
                       datarowList.Where(x => x["FunctionNumber"].ToString() == function).OrderBy(x => x["FunctionName"].ToString()).ToArray();
               //задаем шаблон для строки - идентификатор, кол-во, имена операторов
               var newRow = newTable.NewRow();
               newRow["FunctionNumber"] = row["FunctionNumber"];
               newRow["FunctionName"] = row["FunctionName"];
               newRow["Total"] = row["Total"];

               //расписываем операторов по колонкам
               foreach (DataRow opRow in result)
               {
                   // A GUID missing from the register list has no column and throws.
                   newRow[opRow["PosGUID"].ToString()] = opRow["Count"];
               }
               //добавляем в таблицу новую строку
               newTable.Rows.Add(newRow);
            }

            // заменяем существующие таблица новой подготовленной
            dataSet.Tables.Add(newTable);

            // The raw detail table is dropped once the pivot is built.
            dataSet.Tables.Remove("Data");
            //отправляем на переработку гоф-гоф
            return dataSet;
        }
    }
}
