/*
 * Shows an immersion-mode marker as a billboard marker. The constructor creates the link entity
 * with a null argument, gives its billboard the default sprite location offset, and the override
 * keeps the delete button hidden.
 */
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.System.Map.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.Contracts.Entities;

using Billboard = DRAREREX.System.Map.AxiomRenderFramework.Entities.Billboard;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal sealed class ImmersionModeMarkerEntity : BillboardMarkerEntity
    {
        public ImmersionModeMarkerEntity(MapScene scene, ImmersionModeMarker marker, IImmersionModeMarkerStyle style)
            : base(scene, marker, style)
        {
            Link.CreateEntity(null);
            Link.Billboard.LocationOffset = SpriteBase.DEFAULT_LOCATION_OFFSET;
        }

        protected override void SetDeleteButtonVisibility()
        {
            // This override replaces the base visibility rule and sets no other state.
            DeleteButton.IsVisible = false;
        }
    }
}
