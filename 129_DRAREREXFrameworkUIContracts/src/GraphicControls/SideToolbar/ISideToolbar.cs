using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar
{
    /// <summary>
    /// Поддерживаемый набор панелей в боковом тулбаре 
    /// </summary>
    public enum SidePanelsType
    {
        /// <summary>
        /// Панель для архива
        /// </summary>
        ArchivePanel,

        /// <summary>
        /// Панель для телеметрии
        /// </summary>
        TelemetryPanel,

        /// <summary>
        /// Панель для информации по объектам
        /// </summary>
        ObjectTreePanel,

        /// <summary>
        /// Панель для StoryBoard
        /// </summary>
        StoryBoard,

        /// <summary>
        /// Панель для событий
        /// </summary>
        EventBoard,

        /// <summary>
        /// Name of the telemetry (PTZ) panel in the side toolbar.
        /// </summary>
        PTZPanel = TelemetryPanel,
        // The PTZ controller's name for the same panel (119 VideoFramePTZController)
        Telemetry = TelemetryPanel,
        // The monitor's names (119 MonitorController) for the right archive and PTZ panels and the left (object tree) panel
        Archive = ArchivePanel,
        RightArchivePanel = ArchivePanel,
        RightPTZPanel = TelemetryPanel,
        LeftPanel = ObjectTreePanel,
        Browser = ObjectTreePanel,
        // older contract's names, for its callers (119 MonitorController.ArchiveConnectionAndAlarmMode.cs, .LayoutTransformationAndStreams.cs)
        UserInfoPanel = 5,
        PresetAlarmsPanel = 6,
        ZoneDevelopmentPanel = 7,
        // The object tree panel's name for itself (119 ObjectTreePanelController)
        ObjectTree = ObjectTreePanel,
        // The layout panel's name for the same panel (046 ControlPanel/LayoutPanel)
        ObjectsCommonSettingsOptions = ObjectTreePanel,
        // The fragment search's name for the object tree it selects its cameras in (119 SearchFragmentsController)
        SelectCameraSearchEvents = ObjectTreePanel,
        // older contract's name, for its callers (119 SearchResultController): the right panel of search results
        MediaSearchInfoPanelType = 8,
        // The side toolbar's name (046 FormExtenders/SideToolbarExtender) for the event board panel
        BoardPanel = EventBoard,
        // The side toolbar manager's name (119 SideToolbarManager) for the event board panel
        Events = EventBoard
    }
    /// <summary>
    /// Side toolbar holding at most one panel per SidePanelsType. A panel type must be added with
    /// AddPanel before ShowPanel or EnablePanel is called for it, otherwise those calls throw
    /// InvalidOperationException.
    /// </summary>
    public interface ISideToolbar : IWidget
    {
        /// <summary>
        /// Панель добавлена в боковой тулбар
        /// </summary>
        /// <param name="panelType">тип панели</param>
        /// <returns>результат проверки</returns>
        bool IsPanelAdded(SidePanelsType panelType);
        /// <summary>
        /// Панель в данный момент отображается
        /// </summary>
        /// <param name="panelType">тип панели</param>
        /// <returns>результат проверки</returns>
        bool IsPanelVisible(SidePanelsType panelType);
        /// <summary>
        /// Панель доступна для отображения
        /// </summary>
        /// <param name="panelType">тип панели</param>
        /// <returns>результат проверки</returns>
        bool IsPanelEnabled(SidePanelsType panelType);
        /// <summary>
        /// Хотя бы одна из панелей отображается
        /// </summary>
        /// <returns>результат проверки</returns>
        bool IsAnyPanelVisible();
        /// <summary>
        /// Ширина текущей панели
        /// </summary>
        int CurrentPanelWidth { get; }

        /// <summary>
        /// Отобразить панель заданного типа.<br/>
        /// Если панель не добавлена, то будет сгенерировано System.InvalidOperationException
        /// </summary>
        /// <param name="panelType">тип панели</param>
        void ShowPanel(SidePanelsType panelType);
        /// <summary>
        /// Скрыть тулбар
        /// </summary>
        void Hide();

        /// <summary>
        /// Убирает доступность панели заданного типа(кнопка недоступна, если даже она была нажата ранее, будет скрыта при следующем нажатии)<br/>
        /// Если панель не добавлена, будет сгенерировано System.InvalidOperationException
        /// </summary>
        /// <param name="panelType">тип панели</param>
        /// <param name="isEnable">доступность</param>
        void EnablePanel(SidePanelsType panelType, bool isEnable);
        /// <summary>
        /// Отобразить информацию о блокировании управления PTZ
        /// </summary>
        /// <param name="enable">включить\выключить</param>
        /// <param name="text">текст информации</param>
        void ShowPTZBlockingInfo(bool enable, string text);

        /// <summary>
        /// Добавить панель
        /// </summary>
        /// <param name="panelType">тип панели</param>
        /// <param name="panel">панель</param>
        void AddPanel(SidePanelsType panelType, IGraphicControl panel);

        /// <summary>
        /// Вызывается при отображении панели
        /// </summary>
        event DataEventHandler<SidePanelsType> PanelShow;
        /// <summary>
        /// Вызывается при скрытии панели
        /// </summary>
        event DataEventHandler<SidePanelsType> PanelHide;
    }
}
