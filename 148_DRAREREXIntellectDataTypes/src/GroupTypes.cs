namespace DRAREREX.Intellect.DataTypes
{
    public enum GroupTypes
    {
        /// <summary>
        /// Kinds of grouping a report can apply.
        /// </summary>
        OnGender = 1,
        OnAge = 2,
    }
}
