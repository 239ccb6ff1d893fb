namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Button dragged to change an edge of a camera sector.
    /// </summary>
    public interface ICameraSectorChangeButton : IButton, IDraggable
    {
    }
}
