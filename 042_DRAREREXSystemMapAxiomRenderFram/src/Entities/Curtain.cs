/*
 * Draws a transparent overlay sprite above the map plane. Its width follows the map bounds, and
 * its height follows how far the bounds extend to negative Y. Map-plane size changes and
 * map-surface bounds, transform, position and map events all refresh its size and Z offset while
 * it is attached and visible. Its orientation is matched to the map plane whenever it is attached
 * or resized. dispose removes those subscriptions.
 */
using System;
using System.Drawing;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class Curtain : SpriteBase
    {
        private MapPlane _mapPlane;

        public Curtain(MapScene scene) : base(scene)
        {
            _mapPlane = Scene.MapPlane;
            _mapPlane.SizeChanged += positionAndSizeDependenceChanged;

            CreateEntity("TransparentBackground", RenderQueueGroupID.Overlay);
            Scene.MapSurface.MapDisplayBoundsChanged += positionAndSizeDependenceChanged;
            Scene.MapSurface.RenderTransformChanged += positionAndSizeDependenceChanged;
            Scene.MapSurface.PositionChanged += positionAndSizeDependenceChanged;
            Scene.MapSurface.MapSet += positionAndSizeDependenceChanged;
        }

        protected override SizeF GetPreferredSize(SizeF proposedSize)
        {
            var mapBounds = Scene.MapSurface.GetMapBounds();

            // Width is the map bounds width. Height comes from getHeight.
            return new SizeF(mapBounds.Width, getHeight(mapBounds, Scene.MapSurface.MapDisplayBounds));
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            setLocalTransform();
        }

        protected override void OnVisibleChanged()
        {
            // Resizes before the base handles visibility, so a newly shown curtain appears at its
            // current size.
            updatePositionAndSize();
            base.OnVisibleChanged();
        }

        protected override void OnSizeChanged()
        {
            setLocalTransform();
            base.OnSizeChanged();
        }

        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed && disposeManagedResources)
            {
                Scene.MapSurface.MapDisplayBoundsChanged -= positionAndSizeDependenceChanged;
                Scene.MapSurface.RenderTransformChanged -= positionAndSizeDependenceChanged;
                Scene.MapSurface.PositionChanged -= positionAndSizeDependenceChanged;
                Scene.MapSurface.MapSet -= positionAndSizeDependenceChanged;
                _mapPlane.SizeChanged -= positionAndSizeDependenceChanged;
                _mapPlane = null;
            }
            base.dispose(disposeManagedResources);
        }

        private void setLocalTransform()
        {
            Quaternion rotation = Quaternion.Identity;
            // Offsetting along UpVector by half the plane height plus half its own height makes
            // the curtain's edge meet the plane's.
            Vector3 position = UpVector * (Real)(_mapPlane.Height / 2 + Height / 2);

            if (Node != null)
            {
                Quaternion derrivedMapPlaneOrientation = _mapPlane.Node.DerivedOrientation;
                // Cancels the node's own derived orientation and applies the map plane's, so the
                // curtain matches the plane whatever its parent is.
                rotation = Node.DerivedOrientation.Inverse() * derrivedMapPlaneOrientation;
                rotation.Normalize();
            }

            SetLocalTransform(position, Vector3.UnitScale, rotation);
        }

        private void positionAndSizeDependenceChanged(object sender, EventArgs e)
        {
            updatePositionAndSize();
        }

        private void updatePositionAndSize()
        {
            // Skipped when unattached or hidden. OnVisibleChanged reruns this when the curtain is
            // shown.
            if (Node == null || !IsVisible) return;

            UpdateSize(false);

            Vector3 position = Vector3.Zero;


            Node.Position = position + Vector3.NegativeUnitZ * getZOffset(Scene.MapSurface.GetMapBounds());
            Node.Update(false, false);
        }

        private float getZOffset(Rectangle mapBounds)
        {
            int absY = Math.Abs(mapBounds.Y);
            // An offset only applies when the bounds start above zero by more than their height. Y
            // = -500 with height 300 gives 200, and Y = -100 gives 0.
            return mapBounds.Y < 0 && absY > mapBounds.Height ? absY - mapBounds.Height : 0;
        }

        private float getHeight(Rectangle mapBounds, Rectangle mapDisplayBounds)
        {
            // Bounds at or below zero leave no space, so the curtain has zero height.
            if (mapBounds.Y >= 0)
            {
                return 0;
            }

            int absY = Math.Abs(mapBounds.Y);
            int absDisplayY = Math.Abs(mapDisplayBounds.Y);

            // The curtain covers the smaller of the two overhangs. Map Y = -500 with display Y =
            // -300 gives 300.
            return Math.Min(absY, absDisplayY);
        }
    }
}
