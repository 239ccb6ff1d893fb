using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    /// <summary>
    /// Команда отображения меню выбора клиентов 
    /// </summary>
    public class ShowClientsMenu : GlobalHotKeyCommand
    {
        /// <summary>
        /// Строка ресурсов "Выбор клиентов для отображения лайаута"
        /// </summary>
        public override string LocalizedName
        {
            get { return StringResources.HotKeyCommand_ShowClientsMenu; }
        }

        /// <summary>
        /// Строка ресурсов "Меню выбора клиентов, на которых отображается лайаут"
        /// </summary>
        public override string LocalizedDescription
        {
            get { return StringResources.HotKeyCommand_ShowClientsMenu_Description; }
        }
    }
}
