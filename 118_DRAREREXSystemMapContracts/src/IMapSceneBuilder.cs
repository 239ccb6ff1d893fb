namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Builds a map's scene: its planes, markers and their controllers (042's MapSceneBuilder; nothing calls it
    /// through this interface).
    /// </summary>
    public interface IMapSceneBuilder
    {
    }
}
