namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Yes is 2 and No is 1, declared in reverse order. Do not treat the value as a bool or 0/1
    /// flag. default(Liveness) is 0, which is neither.
    /// </summary>
    public enum Liveness
    {
        /// <summary>
        /// Настоящий.
        /// </summary>
        Yes = 2,
        /// <summary>
        /// Поддельный.
        /// </summary>
        No = 1,
    }
}
