using System.Data.Common;

namespace DRAREREX.Intellect.Pos.Templates
{
	/// <summary>
	/// <c>Parameter</c> for multiple selection
	/// </summary>
	internal class ListParameter : ReportParameter
	{
		/// <summary>
		/// Gets or sets whether multiple selection is allowed.
		/// </summary>
		public bool IsMultipleChoice { get; set; }

		/// <summary>
		/// Get creating parameters
		/// </summary>
		/// <param name="command">Database command</param>
		/// <returns>Array of database parameters</returns>
		public override DbParameter[] GetDbParameters(DbCommand command)
		{
			// Parameters not meant for the database yield an empty array rather than null.
			if (!IsForDatabase)
			{
				return new DbParameter[] { };
			}
			var name = Name;

			// A single configured database name overrides the parameter's own name.
			if (CheckParameterNamesLength(1))
			{
				name = DbParameterNames[0];
			}

			var parameter = command.CreateParameter();
			parameter.ParameterName = name;

			if (Value == null)
			{
				parameter.Value = System.DBNull.Value;
			}
			else
			{
				// Value must be a string array; selections are sent as one comma-joined string,
				// e.g. "1,2,3".
				parameter.Value = string.Join(",", ((string[])Value));
			}

			return new[] { parameter };
		}
	}
}
