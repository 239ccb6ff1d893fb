using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar
{
    /// <summary>
    /// Toolbar of tabs. AddTab returns the id that GetTab, OpenTab, SelectTab and the other tab
    /// methods take.
    /// </summary>
    public interface ITabbedToolbar : IWidget
    {
        /// <summary>
        /// Номер основной выбранной вкладки
        /// </summary>
        int SelectedTabIndex { get; }

        /// <summary>
        /// Событие, возникает при выборе вкладки
        /// </summary>
        event EventHandler<TabSelectedEventArgs> TabSelected;

        /// <summary>
        /// Добавить вкладку
        /// </summary>
        /// <param name="skinId">Id скина кнопки вкладки</param>
        /// <param name="panelSkinId">Id скина панели вкладки</param>
        /// <param name="tooltip">подсказка для кнопки вкладки</param>
        int AddTab(string skinId, string panelSkinId, string tooltip);

        /// <summary>
        /// Получить вкладку
        /// </summary>
        /// <param name="tabId">Id вкладки</param>
        ITab GetTab(int tabId);

        /// <summary>
        /// Получить панель вкладки
        /// </summary>
        /// <param name="tabId">Id вкладки</param>
        ISlidePanel GetTabPanel(int tabId);

        /// <summary>
        /// Выполнить открытие вкладки
        /// </summary>
        /// <param name="tabId">Id вкладки</param>
        void OpenTab(int tabId);

        /// <summary>
        /// Выбрать вкладку
        /// </summary>
        /// <param name="tabId">Id вкладки</param>
        void SelectTab(int tabId);

        /// <summary>
        /// Перевести в требуемый режим состояние вкладки
        /// </summary>
        /// <param name="tabId">Ид</param>
        /// <param name="isActivate">Признак активации</param>
        void ChangeAnimationStateOfTab(int tabId, bool isActivate);

        /// <summary>
        /// Показать/скрыть вкладку
        /// </summary>
        /// <param name="tabId">Ид вкладки</param>
        /// <param name="isVisible">Признак видимости</param>
        void SetTabVisibility(int tabId, bool isVisible);

        /// <summary>
        /// Признак того, что разрешена ли плавная анимация панелей при переключении между ними
        /// </summary>
        bool IsSmoothMotionAllowed { get; set; }
    }
}
