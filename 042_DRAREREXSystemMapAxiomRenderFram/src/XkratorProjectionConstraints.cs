/*
 * Keeps the scene's XkratorProjection rectangle in step with the map. When the constraints are
 * dirty, validation first recomputes the rectangle, spanning 0 to 1 horizontally and 0 to the
 * bottom viewport position vertically, and then runs the base validation.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using static Guard;

    internal class XkratorProjectionConstraints : RelationConstraints
    {
        private readonly MapScene _scene;

        public XkratorProjectionConstraints(MapScene scene)
        {
            _scene = Guard.ArgumentNotNull(scene, nameof(scene));
        }

        public override void Validate()
        {
            if (IsDirty)
            {
                updateXkratorProjection();
                base.Validate();
            }
        }

        private void updateXkratorProjection()
        {
            // Without a map plane, the previous projection is left unchanged.
            if (_scene.MapPlane != null)
            {
                _scene.XkratorProjection = new RectangleF(0, 0, 1, (float)_scene.GetXkratorBottomViewportPosition());
            }
        }
    }
}
