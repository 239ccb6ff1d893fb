namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Members start at 1 and there is no zero member, so default(ActionType) is 0 and matches
    /// neither direction.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Зашел.
        /// </summary>
        IN = 1,
        /// <summary>
        /// Вышел.
        /// </summary>
        OUT = 2,
    }
}
