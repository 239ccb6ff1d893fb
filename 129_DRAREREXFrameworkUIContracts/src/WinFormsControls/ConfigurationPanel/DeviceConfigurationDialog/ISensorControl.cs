/*
 * Describes a sensor grid with preview whose sensor information part takes the sensor state as a
 * StateControlSwitch.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface ISensorControl : IGridWithPreview
    {
        ISensorInformation SensorInformation { get; }
    }

    public interface ISensorInformation
    {
        void UpdateSensorState(StateControlSwitch sensorState);
    }
}
