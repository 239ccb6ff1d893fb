using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// A telemetry (PTZ) device of the devices tree (TelemetryConfigurableObject); declared nowhere.
    /// </summary>
    public interface ITelemetryConfigurableObject : IConfigurableObject
    {
    }
}
