/*
 * Serializable pair of image resource names for archive and current alerts; AlertPanelContainer
 * uses CurrentAlertImage.
 */
using System;
using System.Xml.Serialization;

namespace DRAREREX.Framework.UI.GraphicControls.AlertView
{
	[Serializable]
	public class AlertViewContainerStyle
	{
		public string ArchiveAlertImage { get; set; }
		public string CurrentAlertImage { get; set; }
	}
}
