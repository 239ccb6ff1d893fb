using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    /// <summary>
    /// Подсчет ивентов приходяшхих за последний интервал при работе в онлайн
    /// </summary>
    public class LastEventCountManager : IDisposable
    {
        /// <summary>
        /// Поверка на отменох часов мыжду клиентом и сервером
        /// </summary>
        private readonly static TimeSpan _maxForwardClockSkew = TimeSpan.FromMinutes(1);
        /// <summary>
        /// пойнтсбилдер
        /// </summary>
        private readonly PointsBuilder _pointsBuilder;
        /// <summary>
        /// перечень уникальных ивенов для последнего интервала
        /// </summary>
        private HashSet<IEventMeta> _lastEvents;
        /// <summary>
        /// редактор для каунтер боарда
        /// </summary>
        private readonly ICounterBoardEditor _editor;
        /// <summary>
        /// контрол боад
        /// </summary>
        private readonly ICounterBoard _board;

        /// <summary>
        /// загружает данные полученные в конструкторе, подписывается на события
        /// </summary>
        /// <param name="pointsBuilder">пойнтс бибдер</param>
        /// <param name="editor">каунтер боард едитор</param>
        /// <param name="board">каунтер боард</param>
        public LastEventCountManager(PointsBuilder pointsBuilder, ICounterBoardEditor editor, ICounterBoard board)
        {
            _board = board.ArgumentNotNull("board");
            _pointsBuilder = pointsBuilder.ArgumentNotNull("pointsBuilder");
            _editor = editor.ArgumentNotNull("editor");
            _lastEvents = new HashSet<IEventMeta>();
            _editor.AveragingIntervalChanged += editor_AveragingIntervalChanged;
            _editor.AveragingIntervalFactorChanged += editor_AveragingIntervalFactorChanged;
            // The chart starts with a zero-count last point at the current time, so LastPoint is
            // set before the first update arrives.
            LastPoint = _pointsBuilder.CreateLastPoint(DateTime.Now, 0);
        }
        /// <summary>
        /// Последний пойнт
        /// </summary>
        public ChartPoint LastPoint { get; private set; }
        /// <summary>
        /// Обновление перечня ивентов
        /// </summary>
        public void Update()
        {
            updateLastEvents(getLastRange(DateTime.Now));
        }

        /// <summary>
        /// Обновление перечня ивентов из переданного диапазона
        /// </summary>
        /// <param name="loadedRange">диапазон</param>
        /// <param name="events">массив метаданных ивентов</param>
        public void Update(TimeRange loadedRange, IEventMeta[] events)
        {
            var lastRange = getLastRange(DateTime.Now);
            // Loaded data that does not overlap the current last interval is ignored, so loading
            // older history leaves the live count untouched.
            if (!lastRange.IsIntersectWith(loadedRange, 0)) return;
            addUniqueEvents(events, lastRange);
        }

        /// <summary>
        /// Добавлениe новых ивентов
        /// </summary>
        /// <param name="newEvents">метаданные новых ивентов</param>
        public void AddNewEvents(IEventMeta[] newEvents)
        {
            addUniqueEvents(newEvents, getLastRange(DateTime.Now));
        }
        /// <summary>
        /// добавление только новых уникальных ивентов
        /// </summary>
        /// <param name="events">массив метаданных ивентов</param>
        /// <param name="lastRange">диапазон</param>
        private void addUniqueEvents(IEventMeta[] events, TimeRange lastRange)
        {
            // Events are kept in a HashSet, so an event delivered both by a range load and as a
            // new event is counted once, as far as IEventMeta equality tells them apart.
            events.ForEach(ev => _lastEvents.Add(ev));
            updateLastEvents(lastRange);
        }

        /// <summary>
        /// Отписка от событий
        /// </summary>
        public void Dispose()
        {
            // The handlers are detached so the editor does not keep this manager alive after
            // disposal.
            _editor.AveragingIntervalChanged -= editor_AveragingIntervalChanged;
            _editor.AveragingIntervalFactorChanged -= editor_AveragingIntervalFactorChanged;
        }
        /// <summary>
        /// Очистка перечня ивентов
        /// </summary>
        public void Clear()
        {
            _lastEvents.Clear();
        }

        /// <summary>
        /// Обработка события: смена интервала усреднения
        /// </summary>
        /// <param name="sender">каунтер боард едитор</param>
        /// <param name="e">параметры события</param>
        private void editor_AveragingIntervalChanged(object sender, EventArgs e)
        {
            // A new interval length makes the collected events meaningless, so the set is emptied.
            // The chart count and LastPoint are not refreshed here and keep their old values until
            // the next update.
            Clear();
        }
        /// <summary>
        /// Обработка событий: смена коэффициента количества интервалов усреднения
        /// </summary>
        /// <param name="sender">каунтер боард едитор</param>
        /// <param name="e">параметры события</param>
        private void editor_AveragingIntervalFactorChanged(object sender, EventArgs e)
        {
            // A changed factor only shifts the range, so the existing events are filtered again
            // rather than thrown away.
            updateLastEvents(getLastRange(DateTime.Now));
        }
        /// <summary>
        /// Обновление данных для последнего пойнта
        /// </summary>
        /// <param name="lastRange">диапазон</param>
        private void updateLastEvents(TimeRange lastRange)
        {
            // Rebuilding the set (instead of removing items in place) drops every event that has
            // left the latest interval, so the count only ever covers the current range. A set
            // with 5 events, 2 of which are older than the range start, ends up with 3.
            _lastEvents = new HashSet<IEventMeta>(_lastEvents.Where(ev => isEventTimeInLastRange(ev.EventTime, lastRange)));
            var currentEventCount = _lastEvents.Count;
            // The chart count and LastPoint are always written together from the same filtered
            // set, so both show the same number.
            _board.Chart.CurrentEventCount = currentEventCount; 
            LastPoint = _pointsBuilder.CreateLastPoint(lastRange.End, currentEventCount);  //обновление данных для последней точки
        }

        /// <summary>
        /// проверка находится ли событие в диапазоне
        /// </summary>
        /// <param name="eventTime">время события</param>
        /// <param name="lastRange">диапазон</param>
        /// <returns></returns>
        private static bool isEventTimeInLastRange(DateTime eventTime, TimeRange lastRange)
        {
            // An event also counts when it is stamped up to one minute after the range end, which
            // tolerates a client clock running behind the server. An event two minutes past the
            // end is dropped until the range catches up to it.
            return lastRange.IsInRange(eventTime, 3) || eventTime > lastRange.End && eventTime < lastRange.End + _maxForwardClockSkew;
        }
        /// <summary>
        /// Получение диапазона времени для последней точки
        /// </summary>
        /// <param name="lastTime">левая граница</param>
        /// <returns></returns>
        private TimeRange getLastRange(DateTime lastTime)
        {
            return _pointsBuilder.GetRangeForLastPoint(lastTime);
        }
    }
}
