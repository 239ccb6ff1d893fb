/*
 * A video frame incline button that slides along the local Y axis; for example, SetPosition(3)
 * puts it at local (0, 3, 0).
 */
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class CameraVideoFrameInclineChangeButton : BaseCameraVideoFrameChangeButton
    {
        public CameraVideoFrameInclineChangeButton(MapScene scene) : base(scene)
        {
        }

        public override void SetPosition(float offset)
        {
            LocalPosition = Axiom.Math.Vector3.UnitY * offset;
        }
    }
}
