using System.Drawing;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor
{
    /// <summary>
    /// Each value here pairs with one colour property in ISensorViewStyle.
    /// </summary>
    public enum SensorDisplayState
    {
        DisarmedNormal,
        DisarmedTriggered,
        ArmedNormal,
        ArmedTriggered,
        Disabled,
        // The sensor controllers' names (133 SensorRayController: a ray's alarm on an armed or disarmed camera;
        // SensorDetectorController: a measurement below its warning level, between the levels, at its alert level)
        AlarmForDisarmed = DisarmedTriggered,
        NoAlarmForDisarmed = DisarmedNormal,
        AlarmForArmed = ArmedTriggered,
        NoAlarmForArmed = ArmedNormal,
        Normal = DisarmedNormal,
        Warning = ArmedNormal,
        Alert = ArmedTriggered,
        Inactive = Disabled
    }

    /// <summary>
    /// Sensor control whose colour follows its display state and whose level is set separately.
    /// </summary>
    public interface ISensorView : IMovableGraphicControl
    {
        ISensorViewStyle Style { get; }
        void SetLevel(double level);
        void SetSensorState(SensorDisplayState state);
    }

    /// <summary>
    /// Style for the sensor icon: the resource to draw and one colour for each SensorDisplayState
    /// value.
    /// </summary>
    public interface ISensorViewStyle
    {
        string ResourceName { get; set; }

        Size IconSize { get; set; }

        Color DisarmedNormalColor { get; set; }

        Color DisarmedTriggeredColor { get; set; }

        Color ArmedNormalColor { get; set; }

        Color ArmedTriggeredColor { get; set; }

        Color DisabledColor { get; set; }

    }
}
