using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RelayConfiguratorTool
{
	/// <summary>
	/// One relay contact of a capture device: its number on the device, whether the device publishes it as a state
	/// control (enabled), and the state it starts in; 1 is yes, 0 is no.
	/// </summary>
	public class ContactConfig
	{
		[XmlElement("contact")]
		public int contact = 0;
		[XmlElement("enabled")]
		public int enabled = 0;
		[XmlElement("default_state")]
		public int defaultState = 0;
	}

	/// <summary>
	/// The relay page of a device panel: one row per contact, numbered from 0, with "enabled" and "default state"
	/// boxes. Contacts sets the rows from a saved configuration; ContactCount sets how many contacts the device has,
	/// keeping the settings of the contacts that stay and adding new ones switched off.
	/// </summary>
	public class RelayConfigurator : UserControl
	{
		private readonly DataGridView grid = new DataGridView();
		private ContactConfig[] contacts = new ContactConfig[0];

		/// <summary>Raised when the user changes a contact.</summary>
		public event EventHandler ConfigChanged;

		public RelayConfigurator()
		{
			grid.Name = "grid";
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "contact", HeaderText = "Contact", ReadOnly = true });
			grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "enabled", HeaderText = "Enabled" });
			grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "defaultState", HeaderText = "Default state" });
			// A check box is committed at once, so its change is seen before the cell is left.
			grid.CurrentCellDirtyStateChanged += delegate { if (grid.IsCurrentCellDirty) grid.CommitEdit(DataGridViewDataErrorContexts.Commit); };
			grid.CellValueChanged += grid_CellValueChanged;
			Controls.Add(grid);
		}

		[DefaultValue(0)]
		public int ContactCount
		{
			get { return contacts.Length; }
			set
			{
				ContactConfig[] resized = new ContactConfig[value];
				for (int i = 0; i < value; ++i)
					resized[i] = i < contacts.Length ? contacts[i] : new ContactConfig { contact = i };
				Fill(resized);
			}
		}

		[Browsable(false)]
		public ContactConfig[] Contacts
		{
			get { return (ContactConfig[])contacts.Clone(); }
			set { Fill(value ?? new ContactConfig[0]); }
		}

		private void Fill(ContactConfig[] value)
		{
			contacts = value;
			grid.CellValueChanged -= grid_CellValueChanged;
			grid.Rows.Clear();
			foreach (ContactConfig c in contacts)
				grid.Rows.Add(c.contact, c.enabled != 0, c.defaultState != 0);
			grid.CellValueChanged += grid_CellValueChanged;
		}

		private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 1)
				return;
			bool value = (bool)grid[e.ColumnIndex, e.RowIndex].Value;
			if (e.ColumnIndex == 1)
				contacts[e.RowIndex].enabled = value ? 1 : 0;
			else
				contacts[e.RowIndex].defaultState = value ? 1 : 0;
			if (ConfigChanged != null)
				ConfigChanged(this, EventArgs.Empty);
		}
	}
}
