using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Base of all background loaders for timeline tracks; requests are grouped by track id.
    /// </summary>
    public interface IAsyncProcessor : IDisposable
    {
        /// <summary>
        /// Свойство задает состояние процессора - если true, то какие-либо запросы были обработаны или обрабатываются
        /// </summary>
        bool IsUpdating { get; }

        /// <summary>
        /// Tells whether a load covering the given range of the given track is still in progress.
        /// </summary>
        bool IsRangeLoading(Guid trackId, TimeRange rangeToCheck);

        /// <summary>
        /// Событие, сообщающее об изменении состаяния обработки запросов (запущен, завершен, не исполняется)
        /// </summary>
        event DataEventHandler<RequestStateEventArgs> RequestStateChanged;

        /// <summary>
        /// Метод отменяет запросы для заданного трека
        /// </summary>
        void CancelRequests(Guid trackId);
    }
}
