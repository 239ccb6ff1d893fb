namespace DRAREREX.Intellect.DataTypes
{
    public enum GroupTypes
    {
        /// <summary>
        /// Kinds of grouping a report can apply.
        /// </summary>
        OnGender = 1,
        OnAge = 2,
        // older contract's name, for its callers (161 Reports/GenderAnalyticsReport.cs: charts split by date)
        Day = 3,
    }
}
