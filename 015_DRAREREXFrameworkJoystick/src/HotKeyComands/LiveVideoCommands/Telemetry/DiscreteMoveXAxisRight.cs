/*
 * Hot-key command derived from SupportSensitivityCommand that supplies a localized name and sets
 * its key type to RepeatWhilePressed.
 */
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry
{
    public class DiscreteMoveXAxisRight: SupportSensitivityCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DiscreteMoveXAxisRight;

        public override KeyPressedType KeyType => KeyPressedType.RepeatWhilePressed;
    }
}
