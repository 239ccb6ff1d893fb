/*
 * Although placed with the telemetry commands, it derives straight from GlobalHotKeyCommand, so it
 * keeps the single-press key type.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry
{
    public class PatrolActivate: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_PatrolActivate;
    }
}
