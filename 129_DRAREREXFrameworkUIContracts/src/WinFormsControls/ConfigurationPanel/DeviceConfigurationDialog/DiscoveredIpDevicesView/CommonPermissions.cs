/*
 * Plain data holder for a role id and arrays of camera, telemetry and microphone ids.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
  public class CommonPermissions
  {
    public Guid RoleId;
    public Guid[] Camera;
    public Guid[] Telemetry;
    public Guid[] Microphone;
  }
}
