using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	/// <summary>
	/// Address of a host not yet in the domain, with the button that adds it.
	/// </summary>
	public interface IUnattachedHostControl
	{
		event EventHandler IpAddressChanged;

		string IpAddress { get; }

		int Port { get; }

		bool IsAddHostToDomainButtonEnabled { get; set; }
	}
}
