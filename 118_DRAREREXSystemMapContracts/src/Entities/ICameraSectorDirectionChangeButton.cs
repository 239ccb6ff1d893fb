namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Button dragged to turn a camera sector.
    /// </summary>
    public interface ICameraSectorDirectionChangeButton : ICameraSectorChangeButton
    {
    }
}
