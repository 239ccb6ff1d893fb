using System;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary> Событие системного журнала, отображающее изменение состояния блока управления
    /// </summary>
    public sealed class StateControlStateChangedSystemEvent : SystemEvent<StateControlStateChangeEvent>
    {
        /// <summary> Конструктор события системного журнала изменения состояния блока управления
        /// </summary>
        /// <param name="blEvent">Событие от бэка системы</param>
        /// <param name="domain">Домен-источник события</param>
        public StateControlStateChangedSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            // The storage id and event object are set only for the media kinds handled below; for
            // any other kind both stay null.
            NewState = tt.NewState;
            Media = tt.Media;
            var parentSource = tt.ParentSource;
            switch (Media)
            {
                case StateControlStateChangeEvent.Types.EMediaImplementor.Simple:
                    // For a simple media source, only a parent that is a video object yields a
                    // storage id and becomes the event object.
                    if (garvito.ngp.Common.ObjectName.IsVideo(parentSource.AccessPoint))
                    {
                        StorageId = getStorageId(tt.ObjectId);
                        EventObject = parentSource;
                    }
                    break;
                // Archive and composite sources report the object itself, and StorageId stays null
                // for them.
                case StateControlStateChangeEvent.Types.EMediaImplementor.Archive:
                case StateControlStateChangeEvent.Types.EMediaImplementor.Composite:
                    EventObject = tt.ObjectId;
                    break;
            }
        }
        /// <summary> Идентификатор хранилища
        /// </summary>
        public ComponentRef StorageId { get; }
        /// <summary> Новое состояние блока управления
        /// </summary>
        public StateControlStateChangeEvent.Types.SCSwitch NewState { get; }
        /// <summary> Тип медиа реализации
        /// </summary>
        public StateControlStateChangeEvent.Types.EMediaImplementor Media { get; }
        /// <summary> Компонент, который вызвал событие изменения блока управления
        /// </summary>
        public override ComponentRef EventObject { get; }

        protected override string GetTimestamp()
        {
            return tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return tt.Guid;
        }

        /// <summary>
        /// The access point of the ref passed in is rewritten in place, so tt.ObjectId itself is
        /// changed, not a copy.
        /// </summary>
        private ComponentRef getStorageId(ComponentRef componentRef)
        {
            // An empty access point cannot be parsed, so the ref is returned unchanged.
            if (string.IsNullOrEmpty(componentRef.AccessPoint)) 
                return componentRef;
            var name = garvito.ngp.Common.ObjectName.Parse(componentRef.AccessPoint);
            // Keeps the object name and swaps only the access point part to "MultimediaStorage".
            componentRef.AccessPoint =  name.ReplaceAccessPoint("MultimediaStorage").ToString();
            return componentRef;
        }
    }
}
