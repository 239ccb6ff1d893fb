/*
 * Mutable set of visibility and enable flags for a device configuration dialog, plus the object
 * shown in its properties grid. Being a struct, it is copied on assignment, so changing a copy
 * leaves the caller's value unchanged. The default value has every flag false and a null selected
 * object.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public struct ControlsAvailabilityParameterObject
    {
        public bool PropertiesGroupBoxVisible { get; set; }

        public object PropertiesGridSelectedObject { get; set; }

        public bool PropertiesGridEnable { get; set; }

        public bool PreviewGroupBoxVisible { get; set; }

        public bool SoundActivityInformationVisible { get; set; }

        public bool TestButtonVisible { get; set; }

        public bool StopTestButtonVisible { get; set; }

        public bool TestButtonEnable { get; set; }

        public bool AutoDetectButtonsVisible { get; set; }

        public bool SensorInformationGroupBoxVisible { get; set; }

        public bool NotificationGroupBoxVisible { get; set; }
    }
}
