namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Button that steps the incline of the map up or down.
    /// </summary>
    public interface IMapInclineChangeButton : IButton
    {
    }
}
