/*
 * Page orientation choice, with portrait as 1 and landscape as 2.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public enum Orientation
    {
        Portrait = 1,
        LandScape = 2,
    }
}
