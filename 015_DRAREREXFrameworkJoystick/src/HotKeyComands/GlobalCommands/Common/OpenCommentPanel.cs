using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    /// <summary>
    /// Команда вызова панели комментариев
    /// </summary>
    public class OpenCommentPanel : GlobalHotKeyCommand
    {
        /// <summary>
        /// Строка ресурсов "Вызов панели комментариев"
        /// </summary>
        public override string LocalizedName
        {
            get { return StringResources.HotKeyCommand_OpenCommentPanel; }
        }

        /// <summary>
        /// Строка ресурсов "Вызов панели комментариев"
        /// </summary>
        public override string LocalizedDescription
        {
            get { return StringResources.HotKeyCommand_OpenCommentPanel; }
        }
    }
}
