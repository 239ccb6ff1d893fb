namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Kind of a day in the rows of procedure wt2_get_late_person (the late report's third column): a day with a late
    /// arrival and/or early leaving period, a day with an entry but no exit, a day with nothing to show.
    /// </summary>
    public enum DataTypeWithMetaInfo
    {
        None = 0,
        Period = 1,
        NoExit = 2
    }
}
