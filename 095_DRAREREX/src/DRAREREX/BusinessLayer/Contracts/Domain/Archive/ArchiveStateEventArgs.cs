using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// Аргументы, описывающие состояние архива.
    /// </summary>
    public class ArchiveStateEventArgs : EventArgs
    {
        /// <summary>
        /// Текущее состояние архива.
        /// </summary>
        public ArchiveState State;

        /// <summary>
        /// Конструктор класса ArchiveStateEventArgs.
        /// </summary>
        public ArchiveStateEventArgs(ArchiveState state)
        {
            // State is a public field and can be replaced after the event is raised.
            State = state;
        }
    }
}
