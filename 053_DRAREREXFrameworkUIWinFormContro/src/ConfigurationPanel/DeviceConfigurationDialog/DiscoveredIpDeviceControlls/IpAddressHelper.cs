using System.Net;
using System.Net.Sockets;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
	/// <summary>
	/// Checks of the addresses typed for a discovered device.
	/// </summary>
	public static class IpAddressHelper
	{
		/// <summary>
		/// True for an IPv6 address or a full dotted IPv4 address (four parts: "10.0.0.1", not "10.1").
		/// </summary>
		public static bool IsValidIpAddress(string ip)
		{
			return !string.IsNullOrEmpty(ip) && IPAddress.TryParse(ip, out var address) &&
				(address.AddressFamily == AddressFamily.InterNetworkV6 || ip.Split('.').Length == 4);
		}
	}
}
