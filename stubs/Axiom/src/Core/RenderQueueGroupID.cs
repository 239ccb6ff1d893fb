// Stand-in for Axiom.Core.RenderQueueGroupID of the Axiom 3D engine: the render queue group of an object (groups draw in
// the order of their values, as the engine's). Plain: no rendering here.
namespace Axiom.Core
{
    public enum RenderQueueGroupID
    {
        SkiesEarly = 5,
        One = 10,
        Main = 50,
        Eight = 80,
        Overlay = 100
    }
}
