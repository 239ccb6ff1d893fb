using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using System.Collections.Generic;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter
{
    /// <summary>
    /// интерфейс фильтра для событий на доске
    /// </summary>
    public interface IEventFilter : IEquatable<IEventFilter>
    {
        /// <summary>
        /// Название фильтра.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// получение новых событий 
        /// </summary>
        IObservable<ISystemEvent> NewEvent { get;  }

        /// <summary>
        /// тип события
        /// </summary>
        EEventType EventType { get;  }

        /// <summary>
        /// основной фильтр
        /// </summary>
        string[] Subjects { get;  }

        /// <summary>
        /// дополнительные фильтры
        /// </summary>
        IEnumerable<SearchFilter> SearchFilters { get; }

        /// <summary>
        /// Точное соответсвие запросу 
        /// </summary>
        bool Accept(ISystemEvent systemEvent);

        /// <summary>
        /// точное соответствие с заданым запросом
        /// query == systemEvent. не учитываются под запросы 
        /// </summary>
        bool MatchExact(EventFilterQuery query);
        /// <summary>
        /// соответствие с заданым запросом
        /// 
        /// В запросе можно комбинировать обычные фильтры и подзапросы, однако смена источника обрабатывает только обычные фильтры, 
        /// подзапросы остаются неизменными. 
        /// В результате, если подзапрос меняет устройство, на котором ищутся события – изменение источника он не обработает (маловероятно, 
        /// но следует иметь в виду для CrossStateRequest).
        /// </summary>
        bool Match(EventFilterQuery query);
        /// <summary>
        /// оповещение получения новых событий
        /// </summary>
        void OnNextNewEvent(ISystemEvent systemEvent);
        /// <summary>
        /// создать EventFilterQuery
        /// </summary>
        /// <param name="queryString">строка запроса</param>
        /// <returns>созданный запрос</returns>
        EventFilterQuery CreateEventFilterQuery(string queryString);
    }
}
