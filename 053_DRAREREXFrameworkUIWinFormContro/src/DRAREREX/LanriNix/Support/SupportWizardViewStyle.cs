/*
 * A serializable set of header and subheader fonts, a text colour and a flat style for buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.LanriNix.Support
{
	[Serializable]
	public class SupportWizardViewStyle
	{
		public ThemeFont HeaderFont { get; set; }

		public ThemeFont SubHeaderFont { get; set; }

		public Color ForeColor { get; set; }

		public FlatStyle ButtonsFlatStyle { get; set; }
	}
}
