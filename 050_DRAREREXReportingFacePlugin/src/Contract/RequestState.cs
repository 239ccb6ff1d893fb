namespace DRAREREX.Reporting.FacePlugin.Contract
{
    /// <summary>
    /// Only InProgress moves on: to Completed on success, to Error on failure, or to Canceled when
    /// the client asks. The other three states are final.
    /// </summary>
    public enum RequestState
    {
        /// <summary>
        /// Состояние запроса таково, что в данный момент поиск лиц осуществляется.
        /// В случае успешного завершения состояние запроса изменяется на RequestState.Completed.
        /// Если во время выполнения запроса произошла ошибка, состояние запроса изменяется на RequestState.Error.
        /// </summary>
        InProgress,

        /// <summary>
        /// Состояние запроса таково, что поиск лиц завершен (запрос успешно завершен).
        /// </summary>
        Completed,

        /// <summary>
        /// Состояние запроса таково, что по требованию программы-клиента
        /// выполнение запроса было отменено. Такое состояние может наблюдаться
        /// только у запросов, имеющих состояние InProgress.
        /// </summary>
        Canceled,

        /// <summary>
        /// Во время выполнения запроса произошла ошибка
        /// </summary>
        Error
    }
}
