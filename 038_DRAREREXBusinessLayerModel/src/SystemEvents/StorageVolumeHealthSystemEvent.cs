using System;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Класс отображает информацию по состоянию хранилища с помощью системного сообщения
    /// </summary>
    public sealed class StorageVolumeHealthSystemEvent : SystemEvent<StorageVolumeHealth>
    {
        /// <summary> Конструктор событий системного журнала на основе доменного события 
        /// </summary>
        /// <param name="blEvent">Базовое событие</param>
        /// <param name="domain">Машина - источник события</param>
        public StorageVolumeHealthSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            // Only the listed health states raise the severity; any other state keeps whatever
            // severity the base constructor assigned.
            State = tt.State;
            switch (State)
            {
                // Whole-disk rotation and a missing or inactive archive both mean recording is at
                // risk, so both are journaled as errors.
                case StorageVolumeHealth.Types.ESWHealthState.WholeHddRotation:
                case StorageVolumeHealth.Types.ESWHealthState.ArchiveNotExistsOrNotActive:
                    JournalSeverity = EJournalSeverity.Error;
                    break;
                // Active space management is journaled as an error too.
                case StorageVolumeHealth.Types.ESWHealthState.SpaceManagementActive:
                    JournalSeverity = EJournalSeverity.Error;
                    break;
            }
        }
        /// <summary> Текущее состояние хранилища
        /// </summary>
        public StorageVolumeHealth.Types.ESWHealthState State { get; }

        protected override string GetTimestamp()
        {
            return tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return tt.Guid;
        }
    }
}
