/*
 * Places a button on a circle around its parent by turning a point on the +Y axis about Z.
 */
using Axiom.Math;

using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class CameraSectorChangeButton : BaseChangeButton, ICameraSectorChangeButton
    {
        public CameraSectorChangeButton(MapScene scene): base(scene)
        {
        }

        public void SetPosition(float radius, float angle)
        {
            Vector3 position = Vector3.UnitY * radius;
            // The angle is applied as radians about +Z. A radius of 2 at angle π/2 turns (0, 2, 0)
            // to about (-2, 0, 0).
            Quaternion orientation = Quaternion.FromAngleAxis((Real) angle, Vector3.UnitZ);
            LocalPosition = orientation * position;
        }
    }
}
