/*
 * Independent, changeable flags for an adding operation's progress, completion and errors, plus an
 * error message; no combination of them is enforced.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    public class DiscoveredIpDeviceAddingState
    {
        public bool InProgress { get; set; }
        public bool Finish { get; set; }
        public bool Error { get; set; }
        public string ErrorMessage { get; set; }
        public bool FatalError { get; set; }
    }
}
