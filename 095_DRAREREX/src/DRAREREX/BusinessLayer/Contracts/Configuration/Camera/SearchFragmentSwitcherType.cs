/*
 * Four values, numbered 0 to 3 in the order they are declared.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    public enum SearchFragmentSwitcherType
    {
        Alerts,
        MomentQuest,
        TimeSlice,
        Comments
    }
}
