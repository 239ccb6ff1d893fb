namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Style of an immersion-mode marker.
    /// </summary>
    public interface IImmersionModeMarkerStyle : IMarkerEntityStyle
    {
    }
}
