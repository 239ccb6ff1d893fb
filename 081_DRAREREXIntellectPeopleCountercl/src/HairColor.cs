namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Values 1 to 5 with no zero member. A cast from an unexpected integer yields an unnamed
    /// HairColor rather than failing.
    /// </summary>
    public enum HairColor
    {
        /// <summary>
        /// Брюнет.
        /// </summary>
        Brunette = 1,
        /// <summary>
        /// Блондин.
        /// </summary>
        Blond = 2,
        /// <summary>
        /// Шатен.
        /// </summary>
        Brown = 3,
        /// <summary>
        /// Рыжий.
        /// </summary>
        Red = 4,
        /// <summary>
        /// Седые.
        /// </summary>
        Gray_haired = 5
    }
}
