/*
 * Sprite for one map tile, named by a read-only TileName.
 */
namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IMapTile : ISprite
    {
        string TileName { get; }
    }
}
