using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm
{
    /// <summary>
    /// Интерфейс контроллера к контейнеру алларм-сообщений.
    /// </summary>
    public interface IAlarmViewController : IDisposable
    {
        /// <summary>
        /// Событие выбора события.
        /// </summary>
        event DataEventHandler<BusinessLayer.Contracts.SystemEvents.ISystemEvent> EventSelected;
        
        /// <summary>
        /// Событие двойного нажатия на панели с информацией о событие.
        /// </summary>
        event DataEventHandler<BusinessLayer.Contracts.SystemEvents.ISystemEvent> EventDoubleClicked;
        
        /// <summary>
        /// Список событий, отображаемых в контейнере.
        /// </summary>
        IEnumerable<BusinessLayer.Contracts.SystemEvents.ISystemEvent> EventList { get;}

        /// <summary>
        /// Возвращает коллекцию отображенных в списке событий.
        /// </summary>
        IEnumerable<Framework.UI.Contracts.GraphicControls.IGraphicControl> VisibleEventViewList { get; }

        /// <summary>
        /// Добавляет коллекцию событий в контейнер.
        /// </summary>
        /// <param name="events">Список событий.</param>
        void SetEventList(IEnumerable<BusinessLayer.Contracts.SystemEvents.ISystemEvent> events);
        
        /// <summary>
        /// Add new alarm message in container.
        /// </summary>
        /// <param name="newEvent">New event.</param>
        /// <param name="blink">If set on, new event will blink when added.</param>
        IAlarmView AddEvent(BusinessLayer.Contracts.SystemEvents.ISystemEvent newEvent, bool blink = false);

        /// <summary>
        /// Searches for first matched event view.
        /// </summary>
        /// <returns>First matched event view.</returns>
        IAlarmView FindEvent(Predicate<Framework.UI.Contracts.GraphicControls.IGraphicControl> match);

        /// <summary>
        /// Removes the oldest view in the domain.
        /// </summary>
        /// <returns>Oldest view the in domain.</returns>
        BusinessLayer.Contracts.SystemEvents.ISystemEvent RemoveOldestView();

        /// <summary>
        /// Updates the thumbnail image for the view(s).
        /// </summary>
        void UpdateImages(IDictionary<BusinessLayer.Contracts.SystemEvents.ISystemEvent, Framework.UI.Contracts.ITexture> updateData);
    }
}
