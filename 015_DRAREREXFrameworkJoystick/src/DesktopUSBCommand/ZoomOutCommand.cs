/*
 * Desktop zoom-out bound to button 17, which calls ZoomOut on the executor while the button reads
 * as pressed. It shares its simple name with the telemetry ZoomOutCommand in the TelemetryCommands
 * namespace but is a separate type.
 */
using DRAREREX.BusinessLayer.Contracts; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects; 
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic; 
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class ZoomOutCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public ZoomOutCommand()
        {
            ButtonIndex = 17;
        }

        /// <summary>
        /// Выполнить комманду, если соблюдены необходимые условия;
        /// </summary>
        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if(IsPressed)
            {
                desktopUsbService.ZoomOut();
            }
        }
    }
}
