/*
 * Lists search strategies; Alert is 0, MomentQuest 1 and Slice 2.
 */
namespace DRAREREX.System.Video.Contracts.Model
{

    public enum SearchStrategyTypes
    {
        Alert = 0,
        MomentQuest,
        Slice
    }

}
