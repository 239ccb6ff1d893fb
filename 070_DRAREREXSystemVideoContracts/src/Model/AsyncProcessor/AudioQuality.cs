namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Уровни качества аудио.
    /// </summary>
    public enum AudioQuality 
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
