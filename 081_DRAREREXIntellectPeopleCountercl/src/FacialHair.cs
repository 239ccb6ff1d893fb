namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Absent is the last value, 6, rather than zero, so default(FacialHair) is 0. That is an
    /// unnamed value and is not read as a clean shave.
    /// </summary>
    public enum FacialHair
    {
        /// <summary>
        /// Борода.
        /// </summary>
        Beard = 1,
        /// <summary>
        /// Легкая щетина.
        /// </summary>
        Bristles = 2,
        /// <summary>
        /// Бородка и усы.
        /// </summary>
        GoateeAndMustache = 3,
        /// <summary>
        /// Бородка.
        /// </summary>
        Goatee = 4,
        /// <summary>
        /// Усы.
        /// </summary>
        Mustache = 5,
        /// <summary>
        /// Не брился.
        /// </summary>
        Absent = 6
    }
}
