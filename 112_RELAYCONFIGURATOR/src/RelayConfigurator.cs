/*
 * Edits which relay contacts are enabled, with their captions and tooltips, as an XML-serialisable
 * RelayControlConfig. The constructor fills a data table with one row per StateControl object the
 * manager finds, and the grid edits that table through a binding source. ConfigToWindow copies
 * saved settings onto matching rows, WindowToConfig rebuilds a config from every row, and grid
 * edits raise a config-changed notification.
 */
using System;
using System.Windows.Forms;
using ConfiguratorInterface;
using System.Collections.Generic;
using System.Xml.Serialization;
using Offers;
using System.Data;

namespace RELAY_CONFIGURATOR
{
	public partial class RelayConfigurator:BasicXmlConfigurator<RelayControlConfig>
	{
		string UID;
		public RelayConfigurator(IManager manager, string UID)
		{
			this.UID = UID;
			InitializeComponent();
			// Mono's BindingSource drops a data member that its source (a binding source still initialising) cannot
			// show yet, so the grid's one is set again once both are initialised.
			relayDataTableBindingSource1.DataMember = "relayDataTable";

			// Each found object's StateControl offer supplies the connector and default state,
			// while the caption and tooltip start empty and the box starts unchecked.
			foreach (IObjectInfo o in manager.FindObjects("StateControl", null))
			{
				StateControl sc = o.offer<StateControl>();
				relayDataSet.relayDataTable.AddrelayDataTableRow(false,
					o.uid,
					o.name + " " + sc.id,
					"",
					"",
					sc.connector,
					sc.defaultState);
			}
		}

		protected override void ConfigToWindow(RelayControlConfig config)
		{
			for (int i = 0; i < config.contacts.Length; ++i)
			{
				// Rows are found by uid through the table's primary key, so saved contacts with no
				// matching row are skipped and unmatched rows keep their constructor values.
				DataRow dr = relayDataSet.relayDataTable.Rows.Find(config.contacts[i].uid);
				if (dr != null)
				{
					dr["checkColumn"] = config.contacts[i].enabled;
					dr["captionColumn"] = config.contacts[i].caption;
					dr["tooltipColumn"] = config.contacts[i].tooltip;
				}
			}
		}

		protected override RelayControlConfig WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures)
		{
			RelayControlConfig rcc = new RelayControlConfig();
			// Every row becomes a contact, checked or not, in table order.
			rcc.contacts = new ContactConfig[relayDataSet.relayDataTable.Rows.Count];
			int i = 0;
			foreach (DataRow dr in relayDataSet.relayDataTable.Rows)
			{
				rcc.contacts[i] = new ContactConfig();
				rcc.contacts[i].enabled = (bool)dr["checkColumn"];
				rcc.contacts[i].uid = (string)dr["uidColumn"];
				rcc.contacts[i].caption = (string)dr["captionColumn"];
				rcc.contacts[i].tooltip = (string)dr["tooltipColumn"];
				rcc.contacts[i].connector = (string)dr["connectorColumn"];
				rcc.contacts[i].defaultState = (bool)dr["defaultStateColumn"];
				++i;
			}
			return rcc;
		}

		private void OnChanged(object sender, EventArgs e)
		{
			RaiseConfigChanged(true);
		}

		private void buttonsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0 || e.RowIndex < 0)
				return;
			RaiseConfigChanged(true);
		}

		private void buttonsGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Committing at once for display columns 0 and 2 makes CellValueChanged fire straight
			// away, not only when the cell loses focus.
			if (buttonsGrid.CurrentCell.ColumnIndex == 0 || buttonsGrid.CurrentCell.ColumnIndex == 2)
			{
				if (buttonsGrid.IsCurrentCellDirty)
				{
					buttonsGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
			}
		}
	}

	public class ContactConfig
	{
		public bool enabled = false;
		public bool defaultState = false;
		public string uid = "";
		public string connector = "";
		public string caption = "";
		public string tooltip = "";
	}

	public class RelayControlConfig
	{
		/// <summary>
		/// Serialised as a relay element holding one contact element per entry; the empty default
		/// gives zero contacts when that element is absent.
		/// </summary>
		[XmlArray("relay")]
		[XmlArrayItem("contact")]
		public ContactConfig[] contacts = new ContactConfig[0];
	}
}
