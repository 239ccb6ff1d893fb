namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// A searcher of the items of the recognizers' lists (faces, plates) that a people counter's groups link to (133
    /// CounterInfo shows the listed item of a group's link tag).
    /// </summary>
    public interface IOnlineSearcher
    {
    }
}
