namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Values 1 to 3 and no zero member, so default(HairType) is 0 and names no hair type.
    /// </summary>
    public enum HairType
    {
        /// <summary>
        /// Лысый.
        /// </summary>
        Bald = 1,
        /// <summary>
        /// С залысинами.
        /// </summary>
        WithRecedingHairline = 2,
        /// <summary>
        /// Без залысины.
        /// </summary>
        NoBaldSpot = 3
    }
}
