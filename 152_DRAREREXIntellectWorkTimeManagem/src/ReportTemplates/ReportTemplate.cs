using System;
using System.Data.Common;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
	/// <summary>
	/// Параметр отчета
	/// </summary>
	internal abstract class ReportParameter
	{
		/// <summary>
		/// Название параметра
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Тип параметра
		/// </summary>
		public Type Type { get; set; }

		/// <summary>
		/// Значение параметра
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Имена параметров в БД
		/// </summary>
		/// <seealso cref="ReportParameter.GetDbParameters"/>
		public string[] DbParameterNames { get; set; }

		/// <summary>
		/// Указывает, является ли параметр параметром хранимой процедуры.
		/// Параметры, не являющиеся параметрами БД используются для 
		/// подстановки в шаблон отчета.
		/// </summary>
		public bool IsForDatabase { get; set; }

		/// <summary>
		/// Создает объекты параметра БД
		/// </summary>
		/// <param name="command">Команда БД</param>
		/// <returns>Массив параметров БД</returns>
		public abstract DbParameter[] GetDbParameters(DbCommand command);

		/// <summary>
		/// True only when DbParameterNames is set and holds at least length names; a null array
		/// counts as too short instead of throwing.
		/// </summary>
		protected bool CheckParameterNamesLength(int length)
		{
			return this.DbParameterNames != null && this.DbParameterNames.Length >= length;
		}
	}

	/// <summary>
	/// Входной параметр
	/// </summary>
	internal class InputParameter : ReportParameter
	{
		/// <summary>
		/// Создает входной параметр БД
		/// </summary>
		/// <param name="command">Команда БД</param>
		/// <returns>Созданный параметр БД</returns>
		public override DbParameter[] GetDbParameters(DbCommand command)
		{
			if (this.IsForDatabase)
			{
				DbParameter param = command.CreateParameter();
				// Falls back to Name when no database name is given, including an empty
				// DbParameterNames array.
				string name = (this.CheckParameterNamesLength(1)) ? this.DbParameterNames[0] : this.Name;
				param.ParameterName = name;

				// A null Value is sent as DBNull so the procedure receives SQL NULL instead of
				// treating the parameter as not supplied.
				if (this.Value == null)
					param.Value = DBNull.Value;
				else
					param.Value = this.Value;

				// Template-only parameters yield an empty array, so callers can always append the
				// result.
				return new DbParameter[] { param };
			}
			else
				return new DbParameter[] { };
		}
	}

	/// <summary>
	/// Параметр типа bool
	/// </summary>
	internal class BoolParameter : InputParameter
	{
	}
}
