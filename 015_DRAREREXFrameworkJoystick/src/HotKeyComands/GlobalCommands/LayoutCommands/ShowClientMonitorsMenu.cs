using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    /// <summary>
    /// Команда отображения меню мониторов, на которых отображается лайаут
    /// </summary>
    public class ShowClientMonitorsMenu : GlobalHotKeyCommand
    {
        /// <summary>
        /// Строка ресурсов "Выбор монитора для текущего лайаута"
        /// </summary>
        public override string LocalizedName
        {
            get { return StringResources.HotKeyCommand_ShowClientMonitorsMenu; }
        }

        /// <summary>
        /// Строка ресурсов "Выбор монитора, на котором необходимо воспроизводить текущий лайаут"
        /// </summary>
        public override string LocalizedDescription
        {
            get { return StringResources.HotKeyCommand_ShowClientMonitorsMenu_Description; }
        }
    }
}
