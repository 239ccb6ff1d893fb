namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Absence is 2, not 0, so default(Glasses) is the unnamed value 0. Check with Enum.IsDefined
    /// before trusting a cast integer.
    /// </summary>
    public enum Glasses
    {
        /// <summary>
        /// Солнечные очки.
        /// </summary>
        DarkGlasses = 1,
        /// <summary>
        /// Без очков.
        /// </summary>
        Absence = 2,
        /// <summary>
        /// Обычные очки.
        /// </summary>
        Ordinary = 3,
    }
}
