/*
 * Declares a sensitivity-carrying hot-key command with a localized display name, whose key type
 * combines the Keyboard and PressAndHold flags.
 */
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry
{
    public class DiscreteFocusFar: SupportSensitivityCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DiscreteFocusFar;
        public override KeyPressedType KeyType => KeyPressedType.Keyboard | KeyPressedType.PressAndHold;
    }
}
