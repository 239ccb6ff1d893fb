namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Указывает - что возвращать
    /// </summary>
    public enum HowReturnDataEnum
    {
        /// <summary>
        /// All is 3, the numeric union of the other two values.
        /// </summary>
        OnlyChildren = 1,
        OnlyParent = 2,
        All = 3,
        /// <summary>
        /// The ids of the chosen nodes, of whatever kind (a tree of departments and persons gives "DEP:n" and person ids).
        /// </summary>
        OnlyId = 4,
    }
}
