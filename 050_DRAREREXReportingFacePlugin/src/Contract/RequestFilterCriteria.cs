namespace DRAREREX.Reporting.FacePlugin.Contract
{

    /// <summary>
    /// A bookmark marks a request as processed by the user.
    /// </summary>
    public enum RequestFilterCriteria
    {
        /// <summary>
        /// Признак запроса как обработанного (проверенного) пользователем
        /// </summary>
        Bookmark,

        /// <summary>
        /// Период создания запросов
        /// </summary>
        Period
    }
}
