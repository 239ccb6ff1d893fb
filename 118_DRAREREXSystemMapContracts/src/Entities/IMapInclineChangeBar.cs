namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Bar dragged to change the incline of the map.
    /// </summary>
    public interface IMapInclineChangeBar : ISprite
    {
    }
}
