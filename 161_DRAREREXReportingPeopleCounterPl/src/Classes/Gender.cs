namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    /// <summary>
    /// Пол
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Male
        /// </summary>
        Male = 1,
        /// <summary>
        /// Female
        /// </summary>
        Female = 2,
    }
}
