/*
 * A joystick command whose Execute step acts through a desktop USB command executor.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;


namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IDesktopUSBCommand : IJoysticCommand
    {
        void Execute(IDesktopUSBCommandExecutor desktopUsbService);
    }
}
