namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Уровни качества видео.
    /// </summary>
    public enum VideoQuality
    {
        /// <summary>
        /// Самое низкое
        /// </summary>
        Lowest,
        /// <summary>
        /// Низкое
        /// </summary>
        Low,
        /// <summary>
        /// Среднее
        /// </summary>
        Medium,
        /// <summary>
        /// Высокое
        /// </summary>
        High,
        /// <summary>
        /// Самое высокое
        /// </summary>
        Highest
    }
}
