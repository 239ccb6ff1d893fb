namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// A text event read from the event history.
    /// </summary>
    public interface ITextEvent
    {
    }
}
