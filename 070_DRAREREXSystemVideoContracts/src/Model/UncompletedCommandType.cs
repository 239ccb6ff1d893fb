namespace DRAREREX.System.Video.Contracts.Model
{
    /// <summary>
    /// Тип незавершённой команды.
    /// </summary>
    public enum UncompletedCommandType
    {
        /// <summary>
        /// Нет команды
        /// </summary>
        None = 0,
        /// <summary>
        /// Переход к следующему фрагменту
        /// </summary>
        MoveToNextFragment,
        /// <summary>
        /// Переход к предыдущему фрагменту
        /// </summary>
        MoveToPreviousFragment
    }
}
