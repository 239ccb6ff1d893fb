namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Slider on the map incline slide bar.
    /// </summary>
    public interface IMapInclineSlider : IButton
    {
    }
}
