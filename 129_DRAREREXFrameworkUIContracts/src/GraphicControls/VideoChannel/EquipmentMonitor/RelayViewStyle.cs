/*
 * Serializable relay look: icons for the on and off states and the spacing between inner elements.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor
{
	[Serializable]
	public class RelayViewStyle
	{
		public string OnStateIcon { get; set; }

		public string OffStateIcon { get; set; }

		public int DistanceBetweenInternalElement { get; set; }
	}
}
