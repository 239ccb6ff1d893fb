/*
 * Declares a sensitivity-carrying hot-key command with a localized display name and a key type
 * combining the Keyboard and PressAndHold flags.
 */
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry
{
    public class DiscreteFocusNear : SupportSensitivityCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DiscreteFocusNear;
        public override KeyPressedType KeyType => KeyPressedType.Keyboard | KeyPressedType.PressAndHold;
    }
}
