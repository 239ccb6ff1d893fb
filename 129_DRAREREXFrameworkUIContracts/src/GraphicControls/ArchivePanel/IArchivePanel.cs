using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel
{
    /// <summary>
    /// Графическое представление панели архива
    /// </summary>
    public interface IArchivePanel : IWidget
    {
        /// <summary>
        /// Элемент управления для плейбэка
        /// </summary>
        IPlayControl PlayControl { get; }

        /// <summary>
        /// Диалог выбора позиции в архиве (в архиве)
        /// </summary>
        IArchivePositionSelectorDialog ArchivePositionSelectorDialog { get; }

        /// <summary>
        /// Таймлайн с событиями архива
        /// </summary>
        IArchiveTimeline Timeline { get; }

        /// <summary>
        /// Таблица с событиями архива
        /// </summary>
        IListView EventsView { get; }

        /// <summary>
        /// Содержит настройки стиля для архива
        /// </summary>
        IArchivePanelStyle Style { get; }

        /// <summary>
        /// Визуализирует панель, как отключенную от источника
        /// </summary>
        bool IsWaitLogoActive { get; set; }

        /// <summary>
        /// Содержит текущее состояние фильтра для панели архива
        /// </summary>
        EventFilter EventFilter { get; }

        /// <summary>
        /// Вызывается, когда нужно создать запрос на сервер
        /// </summary>
        event EventHandler SwitchToSearchMode;

        /// <summary>
        /// Вызывается, когда в таблице запрошено событие Add Bookmark
        /// </summary>
        event EventHandler AddBookmarkRequest;

        /// <summary>
        /// Вызывается, когда в таблице запрошено событие Remove
        /// </summary>
        event DataEventHandler<Point> RemoveRequest;

        /// <summary>
        /// Вызывается, когда в таблице запрошено событие Replicate
        /// </summary>
        event DataEventHandler<Point> ReplicateRequest;

        /// <summary>
        /// Возникает, когда клиент запрашивает событие открытия/закрытия диалога выбора позиции в архиве
        /// </summary>
        event EventHandler ArchivePositionSelectorDialogOpen;

        /// <summary>
        /// Возникает, когда клиент запрашивает событие изменения позиции курсора таймлайна
        /// </summary>
        event DataEventHandler<Tuple<DateTime, DetectorEventArgs, bool>> CursorTimeChangeRequested;

        /// <summary>
        /// Возникает, когда клиент запрашивает событие изменения фильтров
        /// </summary>
        event EventHandler EventFilterChanged;

        /// <summary>
        /// Устанавливает параметры курсора плейбэка для таймлайна
        /// </summary>
        /// <param name="cursorTime">Позиция курсора плейбэка</param>
        /// <param name="range">Диапазон отображения для таймлайна</param>
        /// <param name="selection">Диапазон выселения таймлайна</param>
        /// <param name="raiseCursorTimeChangeEvent">Нужно ли вызывать событие CursorTimeChangeRequested</param>
        void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, TimeRange selection, bool raiseCursorTimeChangeEvent);

        /// <summary>
        /// Включает или выключает элементы управления панели
        /// </summary>
        /// <param name="isEnable">Включить/выключить элементы управления</param>
        void SetControlsEnabled(bool isEnable);
        
        /// <summary>
        /// Открывает диалог выбора позиции в архиве
        /// </summary>
        void ShowArchivePositionSelectorDialog();

        /// <summary>
        /// Обновляет панель в зависимости от режима мониторинга камеры
        /// </summary>
        /// <param name="mode">Режим мониторинга камеры</param>
        void UpdateMonitoringMode(MonitorViewMode mode);
    }
}
