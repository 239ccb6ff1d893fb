/*
 * Serializable style values for the map load error widget: padding, the gap between image and
 * text, and size limits.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;

namespace DRAREREX.Framework.UI.GraphicControls.MapDialog
{
	[global::System.Serializable]
	public class MapLoadErrorStyle : IMapLoadErrorStyle
	{
		public Padding Padding { get; set; }

		public int ControlsIndent { get; set; }

		public Size MinimumSize { get; set; }

		public Size MaximumSize { get; set; }
	}
}
