/*
 * Builds the fixed set of desktop USB joystick commands, one new instance of each of the 24 listed
 * types per call. The command classes shown elsewhere set their own button, axis or sequence index
 * in their constructors, so no configuration file is read here.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.Joystick.DesktopUSBCommand;

namespace DRAREREX.Framework.Joystick.Configuration
{
    public class DesktopUSBCommandFactory
    {
        public static IEnumerable<IDesktopUSBCommand> CreateCommands()
        {
            // A fresh list on every call means per-instance state, such as the Direction captured
            // by axis commands, is not shared between callers. Some entries share an index:
            // ChangeVideoModeCommand and SelectNextTimePickerCommand both use button 26.
            return new List<IDesktopUSBCommand>
            {
                new ChangePlaybackCommand(),
                new DecreaseSpeedCommand(),
                new IncreaseSpeedCommand(),
                new ZoomInCommand(),
                new ZoomOutCommand(),
                new RiseAlertCommand(),
                new SetAlarmAlertResolutionCommand(),
                new SetFalseAlertResolutionCommand(),
                new SetWarningAlertResolutionCommand(),
                new ChangeVideoModeCommand(),
                new MoveToNextFrameCommand(),
                new MoveToPreviousFrameCommand(),
                new MoveToNextFragmentCommand(),
                new MoveToPreviousFragmentCommand(),
                new SelectNextLayoutCommand(),
                new SelectPreviousLayoutCommand(),
                new ShowCalendarCommand(),
                new SelectNextTimePickerCommand(),
                new SelectPreviuosTimePickerCommand(),
                new IncreaseCalendarTimeValueCommand(),
                new DecreaseCalendarTimeValueCommand(),
                new ChangeCalendarMonthCommand(),
                new SelectCameraCommand(),
                new SelectLayoutCommand()
            };
        }
    }
}
