#region using directives

using System;
using System.Data;
using System.Resources;
using System.Data.Common;

#endregion

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
	/// <summary>
	/// Отчет о прибытии
	/// </summary>
	internal class ArrivalReportTemplate : ReportTemplate
	{
		public ArrivalReportTemplate(Guid id, string name)
			: base(id, name)
		{
		}

		#region ReportTemplate members

		public override DataSet PrepareData(DataSet dataSet)
		{
			// Table 0 must be the person list; every later table is a per-person detail set.
			DataTable person = dataSet.Tables[0];
			person.TableName = "Person";

			// Формируем название таблиц
			for (int i = 1; i < dataSet.Tables.Count; i++)
			{
				// Detail tables become Data1, Data2, ... ; CanCauseMemoryOverflow counts only
				// tables named with the "Data" prefix.
				dataSet.Tables[i].TableName = "Data" + i.ToString();
				// With default constraints this throws if Person repeats a PersonID or a detail
				// row's PersonID is absent from Person.
				dataSet.Relations.Add(
					"Person2Data" + i.ToString(),
					dataSet.Tables["Person"].Columns["PersonID"],
					dataSet.Tables["Data" + i.ToString()].Columns["PersonID"]);
			}

			return dataSet;
		}

		/// <summary>
		/// Преодоление лимита строк при построении отчета о прибытии 
		/// происходит в том случае, если суммарное количество пересечений за все даты 
		/// превышает определенное значение.
		/// </summary>
		/// <param name="dataSet">Результирующий набор данных для построения отчета</param>
		/// <returns>true - если лимит строк преодолен, иначе - false</returns>
		public override bool CanCauseMemoryOverflow(DataSet dataSet)
		{
			int totalCount = 0;

			// Counts only tables renamed by PrepareData, so that must run first; Person rows never
			// count. A total equal to MaxRecordCount is still allowed.
			for (int i = 0; i < dataSet.Tables.Count; i++)			
			{
				if (dataSet.Tables[i].TableName.StartsWith("Data"))
					totalCount += dataSet.Tables[i].Rows.Count;
			}

			//вернуть true или false
			return totalCount > MaxRecordCount;
		}
		#endregion
	}

	/// <summary>
	/// Отчет о первом и последнем проходе
	/// </summary>
	internal class FirstAndLastPassReportTemplate : ReportTemplate
	{
		public FirstAndLastPassReportTemplate(Guid id, string name)
			: base(id, name)
		{
		}

		#region ReportTemplate members

		public override DataSet PrepareData(DataSet dataSet)
		{
			DataTable person = dataSet.Tables[0];
			person.TableName = "Person";
            // Table 1 holds departments, so detail tables start at index 2 but are still numbered
            // from 1: index 2 becomes Data1.
            DataTable department = dataSet.Tables[1];
            department.TableName = "Department";

            // Department is the parent: DepartmentId must be unique there and every person's
            // DepartmentId must exist in it.
            dataSet.Relations.Add("Person2Department", dataSet.Tables["Department"].Columns["DepartmentId"], dataSet.Tables["Person"].Columns["DepartmentId"]);
			// Формируем название таблиц
			for (int i = 2; i < dataSet.Tables.Count; i++)
			{
				dataSet.Tables[i].TableName = "Data" + (i-1).ToString();
				dataSet.Relations.Add(
					"Person2Data" + (i - 1).ToString(),
					dataSet.Tables["Person"].Columns["PersonID"],
					dataSet.Tables["Data" + (i - 1).ToString()].Columns["PersonID"]);
			}

			return dataSet;
		}

		/// <summary>
		/// Преодоление лимита строк при построении отчета о первом и последнем проходе
		/// происходит в том случае, если суммарное количество пересечений за все даты 
		/// превышает определенное значение.
		/// </summary>
		/// <param name="dataSet">Результирующий набор данных для построения отчета</param>
		/// <returns>true - если лимит строк преодолен, иначе - false</returns>
		public override bool CanCauseMemoryOverflow(DataSet dataSet)
		{
			int totalCount = 0;

			for (int i = 0; i < dataSet.Tables.Count; i++)			
			{
				if (dataSet.Tables[i].TableName.StartsWith("Data"))
					totalCount += dataSet.Tables[i].Rows.Count;
			}

			//вернуть true или false
			return totalCount > MaxRecordCount;
		}
		#endregion
	}

	/// <summary>
	/// Упрощенный сводный отчет
	/// </summary>
	internal class SummarySimplifiedReportTemplate : ReportTemplate
	{
		public SummarySimplifiedReportTemplate(Guid id, string name)
			: base(id, name)
		{
		}

		#region ReportTemplate members

		public override DataSet PrepareData(DataSet dataSet)
		{
			// Only the first table is renamed; any further tables keep their original names.
			DataTable data = dataSet.Tables[0];
			data.TableName = "Data";

			return dataSet;
		}

		#endregion
	}

	/// <summary>
	/// Отчет о нарушениях регламента
	/// </summary>
	internal class RegViolationsReportTemplate : ReportTemplate
	{
		public RegViolationsReportTemplate(Guid id, string name)
			: base(id, name)
		{
		}

		#region ReportTemplate members

		public override DataSet PrepareData(DataSet dataSet)
		{
			DataTable data = dataSet.Tables[0];
			data.TableName = "Data";

			return dataSet;
		}

		#endregion
	}

	/// <summary>
	/// Отчет о опоздании
	/// </summary>
	internal class LateReportTemplate : ReportTemplate
	{
		public LateReportTemplate(Guid id, string name)
			: base(id, name)
		{
		}

		#region ReportTemplate members

		public override DataSet PrepareData(DataSet dataSet)
		{
			DataTable person = dataSet.Tables[0];
			person.TableName = "Person";
			for (int i = 1; i < dataSet.Tables.Count; i++)
			{
				dataSet.Tables[i].TableName = "Data" + i.ToString();
				dataSet.Relations.Add(
					"Person2Data" + i.ToString(),
					dataSet.Tables["Person"].Columns["PersonID"],
					dataSet.Tables["Data" + i.ToString()].Columns["PersonID"]);
			}

			return dataSet;
		}


		/// <summary>
		/// Преодоление лимита строк при построении отчета о опаздании
		/// происходит в том случае, если суммарное количество опозданий за все даты 
		/// превышает определенное значение.
		/// </summary>
		/// <param name="dataSet">Результирующий набор данных для построения отчета</param>
		/// <returns>true - если лимит строк преодолен, иначе - false</returns>
		public override bool CanCauseMemoryOverflow(DataSet dataSet)
		{
			int totalCount = 0;

			for (int i = 0; i < dataSet.Tables.Count; i++)			
			{
				if (dataSet.Tables[i].TableName.StartsWith("Data"))
					totalCount += dataSet.Tables[i].Rows.Count;
			}

			//вернуть true или false
			return totalCount > MaxRecordCount;
		}

		#endregion
	}

	/// <summary>
	/// Отчет о количестве часов отработанных работником
	/// </summary>
	internal class HoursWorkedReportTemplate : ReportTemplate
	{
		public HoursWorkedReportTemplate(Guid id, string name)
			: base(id, name)
		{
		}

		#region ReportTemplate members

		public override DataSet PrepareData(DataSet dataSet)
		{
			DataTable data = dataSet.Tables[0];
			data.TableName = "Data";

			return dataSet;
		}

		#endregion
	}
}
