/*
 * A settable set of sizes, paddings, colours and icon names for configuration dialogs, with no
 * defaults or checks, so unset members keep empty or null values. BaseConfigurationDialog assigns
 * a new instance as its starting BaseStyle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
	/// <summary>
	/// The attribute is not inherited, so a derived style needs its own to be serializable.
	/// </summary>
	[Serializable]
	public class BaseConfigurationDialogStyle : IConfigurationDialogStyle
	{
		public int LeftPanelMinWidth { get; set; }

		public int MainPanelMinWidth { get; set; }

		public Size TopLeftButtonSize { get; set; }

		public Padding DefaultPaddingForDialogControls { get; set; }

		public int LeftPanelInitialWidth { get; set; }

		/// <summary>
		/// Only the button size and margin are virtual, so a derived style can override just these
		/// two.
		/// </summary>
		public virtual Size DefaultSizeForButtons { get; set; }

		public virtual Padding DefaultMarginForButtons { get; set; }

		public Size TreeIconSize { get; set; }

		public Color TreeIconColor { get; set; }

		public int TreeItemHeight { get; set; }

		public string IndicatorIconName { get; set; }

		public Size IndicatorIconSize { get; set; }

		public Color IndicatorStartedColor { get; set; }

		public Color IndicatorStoppedColor { get; set; }

		public Color IndicatorBorderColor { get; set; }

		public Size StateIconSize { get; set; }

		public string ButtonResetIconName { get; set; }

		public Size ButtonResetIconSize { get; set; }

		public Color ButtonResetIconColor { get; set; }

		public Color PropertyStatusIconColor { get; set; }

		public Size PropertyStatusIconSize { get; set; }
	}
}
