/*
 * Changeable request data holding paths, a count and device data; nothing links Count to the
 * length of Paths.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
	public class AddBatchRequestEventArgs : EventArgs
	{
		public string[] Paths { get; set; }
		public int Count { get; set; }
		public IDiscoveredIpDeviceData DeviceData { get; set; }
	}
}
