/*
 * A serializable bundle of appearance settings for the detectors configuration dialog, covering
 * the edit-status icon, the header font and the detector event strip size. It is exposed through
 * both the dialog style and the grid control style interfaces.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility.Theme;


namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	[Serializable]
    public class DetectorsConfigurationDialogStyle : IDetectorsConfigurationDialogStyle, IGridControlStyle
	{
		#region IDetectorsConfigurationDialogStyle implementation

		public Bitmap EditStatusIcon { get; set; }
		public ThemeFont HeaderTextFont { get; set; }
		public Size DetectorEventStripSize { get; set; }

		#endregion
	}
}
