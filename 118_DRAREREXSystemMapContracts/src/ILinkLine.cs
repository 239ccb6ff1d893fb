/*
 * Contract for a line tied to a camera name, holding a start point, a moving light position and a
 * target point as settable 2D points.
 */
using System.Drawing;

namespace DRAREREX.System.Map.Contracts
{
    public interface ILinkLine
    {
        string CameraName { get; set; }
        Point StartPoint { get; set; }
        Point MovingLightPosition { get; set; }
        Point TargetPoint { get; set; }
    }
}
