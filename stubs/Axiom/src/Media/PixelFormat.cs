// Stand-in for Axiom.Media.PixelFormat of the Axiom 3D engine: the formats the project names (the engine's values).
namespace Axiom.Media
{
    public enum PixelFormat
    {
        Unknown = 0,
        A8R8G8B8 = 12,
        A8B8G8R8 = 13
    }
}
