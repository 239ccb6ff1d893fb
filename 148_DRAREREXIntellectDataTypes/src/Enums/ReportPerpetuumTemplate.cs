namespace DRAREREX.Intellect.DataTypes.Enums
{
    public enum ReportPerpetuumTemplate
    {
        /// <summary>
        /// Choice between two report layouts.
        /// </summary>
        View1 = 1,
        View2 = 2,
    }
}
