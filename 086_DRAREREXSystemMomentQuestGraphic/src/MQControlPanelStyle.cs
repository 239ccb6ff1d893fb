/*
 * Serializable settings holding toolbar and panel heights as integers.
 */
using System;

namespace DRAREREX.System.MomentQuest.GraphicControls.ControlPanel {
	[Serializable]
	public class MQControlPanelStyle {
		public int ToolbarHeight { get; set; }
		public int PanelHeight { get; set; }

	}
}
