namespace DRAREREX.DbUtility
{
  /// <summary>
  /// Serializable; stored values are positional from None = 0, so adding members anywhere but the
  /// end shifts existing numbers.
  /// </summary>
  [System.Serializable]
  public enum RepeatPeriod
  {
    /// <summary>
    /// Повтор не производится
    /// </summary>
    None,

    /// <summary>
    /// Не используется
    /// </summary>
    Time,

    /// <summary>
    /// Повтор ежедневный
    /// </summary>
    Day,

    /// <summary>
    /// Повтор еженедельный
    /// </summary>
    Week,

    /// <summary>
    /// Повтор ежемесячный
    /// </summary>
    Month,

    /// <summary>
    /// Повтор ежегодный
    /// </summary>
    Year
  }
}
