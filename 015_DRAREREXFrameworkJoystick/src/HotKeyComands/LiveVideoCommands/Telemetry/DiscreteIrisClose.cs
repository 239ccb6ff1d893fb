/*
 * Declares a sensitivity-carrying hot-key command whose display name is localized and whose key
 * type joins the Keyboard and PressAndHold flags.
 */
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry
{
    public class DiscreteIrisClose:SupportSensitivityCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DiscreteIrisClose;
        public override KeyPressedType KeyType => KeyPressedType.Keyboard | KeyPressedType.PressAndHold;
    }
}
