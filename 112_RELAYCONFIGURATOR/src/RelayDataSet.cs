using System.Data;

namespace RELAY_CONFIGURATOR
{
	/// <summary>
	/// The data set behind the relay grid: one table, relayDataTable, with a row for each state control of the system
	/// (keyed by the control's uid).
	/// </summary>
	public class RelayDataSet : DataSet
	{
		public readonly RelayDataTable relayDataTable = new RelayDataTable();

		public RelayDataSet()
		{
			Tables.Add(relayDataTable);
		}
	}

	/// <summary>
	/// Columns in the order RelayConfigurator adds its rows: shown, uid, relay name, caption, tooltip, event supplier
	/// (connector) and default state.
	/// </summary>
	public class RelayDataTable : DataTable
	{
		public RelayDataTable()
			: base("relayDataTable")
		{
			Columns.Add("checkColumn", typeof(bool));
			PrimaryKey = new DataColumn[] { Columns.Add("uidColumn", typeof(string)) };
			Columns.Add("relayColumn", typeof(string));
			Columns.Add("captionColumn", typeof(string));
			Columns.Add("tooltipColumn", typeof(string));
			Columns.Add("connectorColumn", typeof(string));
			Columns.Add("defaultStateColumn", typeof(bool));
		}

		public DataRow AddrelayDataTableRow(bool check, string uid, string relay, string caption, string tooltip, string connector, bool defaultState)
		{
			return Rows.Add(check, uid, relay, caption, tooltip, connector, defaultState);
		}
	}
}
