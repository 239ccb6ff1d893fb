using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.AlertCache
{
    /// <summary>
    /// Кэш информации о событиях.
    /// </summary>
    public partial interface IBaseAlertCache : IDisposable
    {
        /// <summary>
        /// Событие, происходит при запросе удаления информации о событии из кэша.
        /// </summary>
        event DataEventHandler<Guid> RemoveAlertRequested;

        /// <summary>
        /// Событие, происходит при запросе добавления информации о событии в кэш.
        /// </summary>
        event DataEventHandler<Guid> AddAlertRequested;

        /// <summary>
        /// Событие, происходит при запросе переинициализации.
        /// </summary>
        event EventHandler ReinitializeRequested;
    }
}
