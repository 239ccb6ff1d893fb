// Stand-in for Axiom.Core.ColorEx of the Axiom 3D engine: a colour of a rendered object. Plain: no rendering here.
namespace Axiom.Core
{
    public struct ColorEx
    {
    }
}
