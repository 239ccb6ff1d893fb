// Stand-in for Axiom.Media.Image of the Axiom 3D engine: image data loaded for a texture. Plain: no rendering here.
namespace Axiom.Media
{
    public class Image
    {
    }
}
