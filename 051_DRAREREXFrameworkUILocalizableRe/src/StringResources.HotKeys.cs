namespace DRAREREX.Framework.UI.LocalizableResources
{
    /// <summary>
    /// The names and descriptions that 015's hot key commands OpenCommentPanel, ShowClientMonitorsMenu, ShowClientsMenu
    /// and PauseLiveVideo read.
    /// </summary>
    public partial class StringResources
    {
        public static string HotKeyCommand_OpenCommentPanel => ResourceManager.GetString("HotKeyCommand_OpenCommentPanel", _resourceCulture);

        public static string HotKeyCommand_ShowClientMonitorsMenu => ResourceManager.GetString("HotKeyCommand_ShowClientMonitorsMenu", _resourceCulture);

        public static string HotKeyCommand_ShowClientMonitorsMenu_Description => ResourceManager.GetString("HotKeyCommand_ShowClientMonitorsMenu_Description", _resourceCulture);

        public static string HotKeyCommand_ShowClientsMenu => ResourceManager.GetString("HotKeyCommand_ShowClientsMenu", _resourceCulture);

        public static string HotKeyCommand_ShowClientsMenu_Description => ResourceManager.GetString("HotKeyCommand_ShowClientsMenu_Description", _resourceCulture);

        public static string HotKeyCommand_PauseLiveVideo => ResourceManager.GetString("HotKeyCommand_PauseLiveVideo", _resourceCulture);

        public static string HotKeyCommand_PauseLiveVideo_Description => ResourceManager.GetString("HotKeyCommand_PauseLiveVideo_Description", _resourceCulture);
    }
}
