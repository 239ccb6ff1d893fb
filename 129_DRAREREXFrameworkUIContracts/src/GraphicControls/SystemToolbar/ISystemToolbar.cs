using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar
{
    /// <summary>
    /// Configuration toolbar. InitAvailableTabButtons takes a combination of ConfigurationTabs
    /// flags, while SelectTab and SetStatusForTab expect a single flag.
    /// </summary>
    public interface ISystemToolbar : IContentPanel
    {
        /// <summary>
        /// Установить имя пользователя
        /// </summary>
        void SetUserName(string userName);

        /// <summary>
        /// Установить статистику нод
        /// </summary>
        void SetNodeStatistics(string nodeName = null, string text = null);

        /// <summary>
        /// Установить доступность тулбара
        /// </summary>
        void SetTabAvailability(bool isAvailable);

        /// <summary>
        /// Установить статус загрузки
        /// </summary>
        /// <param name="isLoading">признак "Данные загружаются"</param>
        void SetLoadingState(bool isLoading);

        /// <summary>
        /// Установить состояние ожидания журнала
        /// </summary>
        /// <param name="isWaiting"> Признак "Журнал ожидает"</param>
        void SetJournalWaiting(bool isWaiting);

        /// <summary>
        /// Определить доступные вкладки для текущего пользователя
        /// </summary>
        /// <param name="availableTabs">Доступные вкладки</param>
        void InitAvailableTabButtons(ConfigurationTabs availableTabs);

        /// <summary>
        /// Установить статус для вкладки
        /// </summary>
        /// <param name="tabId">Tab ID</param>
        /// <param name="editingStatus">Edit status info</param>
        void SetStatusForTab(ConfigurationTabs tabId, EditingStatus editingStatus);

        /// <summary>
        /// Выбрать вкладку
        /// </summary>
        /// <param name="tabId">Tab ID</param>
        void SelectTab(ConfigurationTabs tabId);

        /// <summary>
        /// Получить выбранную вкладку
        /// </summary>
        ConfigurationTabs GetSelectedTab();
 
        /// <summary>
        /// Признак того, что выбранна вкладка
        /// </summary>
        bool IsTabSelected { get; }

        /// <summary>
        /// Raised with the single tab that was selected.
        /// </summary>
        event DataEventHandler<ConfigurationTabs> TabSelected;
        event EventHandler Opened;
        event EventHandler Exit;
        event EventHandler ChangePasswordClicked;
        event EventHandler BackRequested;

        /// <summary>
        /// Обновление доступности меню смены пароля
        /// </summary>
        void UpdateChangePassword();
    }
}
