/*
 * Three report sections; ALL is its own value 3 and is not a flag combination.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public enum SectionReport
    {
        AM = 1,
        WT = 2,
        ALL = 3
    }
}
