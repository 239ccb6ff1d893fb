/*
 * Wall sprite whose shape is exposed as a BoxPlane.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using Axiom.Core;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IWall : ISprite
    {
        BoxPlane BoxPlane { get; }
    }
}
