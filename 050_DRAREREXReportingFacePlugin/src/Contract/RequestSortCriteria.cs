namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System.ComponentModel;
    using DRAREREX.Reporting.Plugin.Attributes;

    /// <summary>
    /// StartTime is 0, so it is also the default value of this enum.
    /// </summary>
    public enum RequestSortCriteria
    {
        [LocalizedDisplayName("RequestSortCriteria_StartTime", ResourceType = typeof(Resources))]
        /// <summary>
        /// Сортировка по времени создания запроса
        /// </summary>
        StartTime,

        [LocalizedDisplayName("RequestSortCriteria_Author", ResourceType = typeof(Resources))]
        /// <summary>
        /// Сортировка по автору запроса
        /// </summary>
        Author,

        [LocalizedDisplayName("RequestSortCriteria_Comment", ResourceType = typeof(Resources))]
        /// <summary>
        /// Сортировка по описанию запроса
        /// </summary>
        Comment,

        /// <summary>
        /// Default is an alias with the same value as StartTime, so parsing "Default" gives
        /// StartTime. It is hidden from browsable lists so the criterion does not appear twice.
        /// </summary>
        [Browsable(false)] 
        /// <summary>
        /// Умолчание
        /// </summary> 
        Default = StartTime
    }
}
