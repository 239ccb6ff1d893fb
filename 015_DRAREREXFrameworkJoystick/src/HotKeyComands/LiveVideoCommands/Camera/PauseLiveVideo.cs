using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera
{
    /// <summary>
    /// Команда остановки видео с камеры
    /// </summary>
    public class PauseLiveVideo : GlobalHotKeyCommand
    {
        /// <summary>
        /// Строка ресурсов "Стопер медиаподложки"
        /// </summary>
        public override string LocalizedName
        {
            get { return StringResources.HotKeyCommand_PauseLiveVideo; }
        }

        /// <summary>
        /// Строка ресурсов "Ставит на паузу видео с камеры, которая сейчас просматривается"
        /// </summary>
        public override string LocalizedDescription
        {
            get { return StringResources.HotKeyCommand_PauseLiveVideo_Description; }
        }
    }
}
