using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// A camera offered in the discovered-device filter as a template; only devices of its vendor
    /// and model are then shown.
    /// </summary>
    public interface ITemplateItem
    {
        IIpDeviceUnitTypeDescriptor Camera { get; }
    }
}
