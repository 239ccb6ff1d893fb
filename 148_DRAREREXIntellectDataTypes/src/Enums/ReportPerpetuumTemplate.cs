/*
 * Two report template choices, with Full as 1 and Compact as 2.
 */
namespace DRAREREX.Intellect.DataTypes.Enums
{
    public enum ReportPerpetuumTemplate
    {
        Full = 1,
        Compact = 2,
    }
}
