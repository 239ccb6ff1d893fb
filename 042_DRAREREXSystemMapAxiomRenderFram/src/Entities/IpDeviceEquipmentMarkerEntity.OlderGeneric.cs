/*
 * Gives IP device equipment markers a pinned mode. While the marker reports IsPinned, the
 * inherited position and visibility updates are skipped. Any pinned-state change triggers a
 * refresh of visibility, the entity itself and its title label. The entity's size comes from its
 * material's texture image.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    #region Using

    using global::System.Drawing;

    using Axiom.Core;

    using Framework.Utility;

    using BusinessLayer.Contracts.Map;

    using DRAREREX.System.Map.Contracts;

    using Extensions;

    using Axiom.Graphics;

    #endregion

    internal abstract class IpDeviceEquipmentMarkerEntity<T> : MarkerEntity<T> where T : class, IIpDeviceEquipmentMarker
    {
        #region Constructors

        protected IpDeviceEquipmentMarkerEntity(IMapScene scene, T marker, IEntityFactory entityFactory)
            : base(scene, marker, entityFactory)
        {
            // The subscription lives as long as the entity and is removed in dispose.
            marker.PinnedStateChanged += marker_PinnedStateChanged;
        }

        #endregion Constructors


        #region Overrided class methods

        protected override void UpdatePosition()
        {
            // A pinned marker keeps whatever position it had when it became pinned.
            if (Marker.PinnedState.IsPinned)
            {
                return;
            }

            base.UpdatePosition();
        }

        protected override void UpdateEntityVisibility()
        {
            if (Marker.PinnedState.IsPinned)
            {
                return;
            }

            base.UpdateEntityVisibility();
        }

        protected override SizeF GetPreferredSize(SizeF proposedSize)
        {
            Material material = GetMaterial();
            // The proposed size is ignored. Without a material the size constraints are applied to
            // SizeF.Empty.
            var imageSize = material != null ? GetTextureImageSize(material) : SizeF.Empty;
            return ApplySizeConstraints(imageSize);
        }

        #endregion Overrided class methods


        #region Event Handlers

        private void marker_PinnedStateChanged(object sender, global::System.EventArgs e)
        {
            // Visibility is recomputed before Update, so the redraw uses the new state. It returns
            // early while pinned, so unpinning is what restores the normal visibility.
            UpdateEntityVisibility();
            Update();
            SetTitleLabelVisibility();
        }

        #endregion Event Handlers

        protected override void dispose(bool disposeManagedResources)
        {
            // Unsubscribes only on the first managed dispose, so the marker no longer holds a
            // reference to this entity.
            if (!(IsDisposed || !disposeManagedResources))
            {
                Marker.PinnedStateChanged -= marker_PinnedStateChanged;
            }
            base.dispose(disposeManagedResources);
        }
    }
}
