/*
 * Tile image that also holds a settable Axiom Media image.
 */
using Axiom.Media;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts
{
    public interface IAxiomTileImage: ITileImage
    {
        Image Image { get; set; }
    }
}
