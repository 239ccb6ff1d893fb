/*
 * A video frame change button that slides along the local X axis; for example, SetPosition(2) puts
 * it at local (2, 0, 0).
 */
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class CameraVideoFrameChangeButton : BaseCameraVideoFrameChangeButton
    {
        public CameraVideoFrameChangeButton(MapScene scene) : base(scene)
        {
        }

        public override void SetPosition(float offset)
        {
            LocalPosition = Axiom.Math.Vector3.UnitX * offset;
        }
    }
}
