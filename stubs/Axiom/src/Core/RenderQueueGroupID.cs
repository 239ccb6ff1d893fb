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
        // The map's head-up group (042's incline change bar), drawn after the scene's groups and before the overlays.
        Hud1 = 90,
        Overlay = 100
    }
}
