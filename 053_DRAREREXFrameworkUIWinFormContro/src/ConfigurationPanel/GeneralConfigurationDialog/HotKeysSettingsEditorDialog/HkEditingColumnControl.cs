using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog
{
	/// <summary>
	/// The right column of HotKeysSettingsEditor: the grid of the selected device's bindings for the selected command
	/// type, with the buttons that load the bindings from an XML file and save them to one.
	/// </summary>
	public class HkEditingColumnControl : UserControl
	{
		public readonly System.Windows.Forms.Button _loadHkConfigFromXml;
		public readonly System.Windows.Forms.Button _saveHkConfigToXml;

		public HkEditingColumnControl()
		{
			HkPropertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false, PropertySort = PropertySort.NoSort };
			_loadHkConfigFromXml = new System.Windows.Forms.Button { Dock = DockStyle.Fill, AutoSize = true };
			_saveHkConfigToXml = new System.Windows.Forms.Button { Dock = DockStyle.Fill, AutoSize = true };
			var buttons = new TableLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 2, RowCount = 1 };
			buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			buttons.Controls.Add(_loadHkConfigFromXml, 0, 0);
			buttons.Controls.Add(_saveHkConfigToXml, 1, 0);
			Controls.Add(HkPropertyGrid);
			Controls.Add(buttons);
		}

		public PropertyGrid HkPropertyGrid { get; }
	}
}
