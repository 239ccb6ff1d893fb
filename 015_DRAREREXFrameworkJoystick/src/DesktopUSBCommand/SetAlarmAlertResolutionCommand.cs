/*
 * Resolves the current alert with AlertSeverity.Alarm while button 14 reads as pressed. Button 13
 * resolves it as a warning, through SetWarningAlertResolutionCommand.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SetAlarmAlertResolutionCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public SetAlarmAlertResolutionCommand()
        {
            ButtonIndex = 14;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SetAlertResolution(AlertSeverity.Alarm);
            }
        }
    }
}
