/*
 * Selects a camera by a number collected by BaseSequenceCommand, whose sequence starts at button
 * index 10.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SelectCameraCommand : BaseSequenceCommand
    {
        public SelectCameraCommand()
        {
            StartSequenceButtonIndex = 10;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            base.Execute(desktopUsbService);
            // Any number of -1 or below is ignored. Otherwise the camera is selected and
            // ResetParameters is called afterwards.
            if (Number > -1)
            {
                desktopUsbService.SelectCamera(Number);
                ResetParameters();
            }
        }
    }
}
