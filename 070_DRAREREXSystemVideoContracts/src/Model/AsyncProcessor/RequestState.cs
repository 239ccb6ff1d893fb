namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Состояние выполняемого запроса
    /// </summary>
    public enum RequestState
    {
        /// <summary>
        /// Изменился статус обработки запроса
        /// </summary>
        StartedFirst,
        /// <summary>
        /// Изменился статус обработки запроса
        /// </summary>
        Started, 
        
        /// <summary>
        /// Обработка запроса завершена
        /// </summary>
        Completed, 
        
        /// <summary>
        /// Обработка запроса была отменена принудительно
        /// </summary>
        Canceled
    }
}
