/*
 * Shows a cluster of map markers as a billboard that draws a ClusterMarkerWidget, tracks an alert
 * flag, and can hold one other billboard marker pinned beside it. The alert flag comes from a
 * stream of zone change sets, filtered to zones the cluster contains. Each distinct flag value is
 * applied on the main thread and triggers Update, which refreshes the widget before the base
 * entity. Pin stores the marker, sets its pinned state and positions it. The position is
 * recomputed whenever the base lays out child components, and render queue group changes are
 * copied to the pinned marker.
 */
using Axiom.Math;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Drawing;
using System.Reactive.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal sealed class ClusterMarkerEntity : BillboardMarkerEntity, IClusterMarkerEntity
    {
        private readonly ClusterMarkerWidget _widget;
        private readonly IClusterMarker _marker;

        /// <summary>
        /// The one marker currently pinned beside the cluster, or null; Pin replaces it and Unpin
        /// clears it.
        /// </summary>
        private BillboardMarkerEntity _pinnedMarker;

        public ClusterMarkerEntity(MapScene scene, IClusterMarker marker)
            : base(scene, marker)
        {
            _marker = marker;
            _widget = new ClusterMarkerWidget(this);
            // The billboard displays the widget, so the widget has to exist before SetBillboard is
            // called.
            Link.SetBillboard(new ControlBillboard(Scene, _widget));
        }

        public bool IsAlert { get; private set; }

        public void BindAlertZonesChanged(IObservable<IChangeSet<ISecuredZoneProxy, string>> alertZonesChanged)
        {
            // The query yields true while at least one contained zone is present, and
            // DistinctUntilChanged passes on only flips, so a second alert zone arriving while one
            // already exists causes no Update. The subscription is added to Cleanup.
            Cleanup.Add(
                alertZonesChanged
                    .Filter(zone => _marker.ContainsMarker(zone.Name))
#pragma warning disable CS0618 // Type or member is obsolete
                    .QueryWhenChanged(zones => zones.Count > 0)
#pragma warning restore CS0618 // Type or member is obsolete
                    .DistinctUntilChanged()
                    .ObserveOnMain()
                    .Subscribe(hasAlertZones =>
                    {
                        IsAlert = hasAlertZones;
                        Update();
                    })
            );
        }

        protected override void SetDeleteButtonVisibility()
        {
            // Clusters never show the delete button, whatever the base logic would decide.
            DeleteButton.IsVisible = false;
        }

        public override void Update()
        {
            // Returns early once disposed, so a late alert notification does not touch the widget
            // or the base.
            if (IsDisposed)
                return;

            _widget.Update();
            base.Update();
        }

        /// <summary>
        /// Left empty, so no context menu opens for a cluster.
        /// </summary>
        protected override void OnRequestToShowContextMenu(Point location)
        {
        }

        protected override void UpdateChildComponents()
        {
            // The pinned offset depends on both entities' sizes, so it is recomputed before the
            // base updates its children.
            arrangePinnedMarker();
            base.UpdateChildComponents();
        }

        private void arrangePinnedMarker()
        {
            if (_pinnedMarker == null)
                return;

            _pinnedMarker.LocalOffset = getPinnedMarkerOffset();
        }

        protected override void OnRenderQueueGroupChanged()
        {
            if (_pinnedMarker != null)
                _pinnedMarker.RenderQueueGroup = RenderQueueGroup;

            base.OnRenderQueueGroupChanged();
        }

        public void Pin(IMarkerEntity markerEntity)
        {
            // Pinning the already pinned marker, or an entity that is not a billboard marker, does
            // nothing.
            if (_pinnedMarker == markerEntity || !(markerEntity is BillboardMarkerEntity newPinnedMarker))
                return;

            if (_pinnedMarker != null)
            {
                // The replaced marker is marked as inside the cluster, then Unpin resets its
                // offset and sets it unpinned.
                _pinnedMarker.InsideCluster = true;
                Unpin(_pinnedMarker);
            }

            _pinnedMarker = newPinnedMarker;
            _pinnedMarker.PinnedToCluster = new PinnedState(Name, PinEdge.Right);
            arrangePinnedMarker();
        }

        public void Unpin(IMarkerEntity markerEntity, bool disposing = false)
        {
            // Only the currently pinned marker can be unpinned; any other entity is ignored.
            if (_pinnedMarker != markerEntity || !(markerEntity is BillboardMarkerEntity unpinnedMarker))
                return;

            unpinnedMarker.LocalOffset = Vector3.Zero;
            _pinnedMarker = null;

            // When the caller is disposing, the marker's pinned state is left unchanged.
            if (!disposing)
                unpinnedMarker.PinnedToCluster = PinnedState.Unpinned;
        }

        private Vector3 getPinnedMarkerOffset()
        {
            var clusteringDistance = Scene.MapSurface.MapProvider.GetMarkersClusteringDistance();

            // Example: a cluster 40×40, a pinned marker 30×20 and a clustering distance of 10 give
            // x = 35 + 10 = 45 and y = 10, which are then multiplied by the ground resolution.
            var xOffset = (Width + _pinnedMarker.Width) / 2 + clusteringDistance;
            var yOffset = (Height - _pinnedMarker.Height) / 2;

            return new Vector3(xOffset, yOffset, 0) * Scene.MapSurface.MapProvider.GetGroundResolution();
        }

        protected override void dispose(bool disposeManagedResources)
        {
            // Only managed disposal releases the pinned marker, and _pinnedMarker and its offset
            // are not reset here.
            if (disposeManagedResources && _pinnedMarker != null)
            {
                _pinnedMarker.PinnedToCluster = PinnedState.Unpinned;
            }

            base.dispose(disposeManagedResources);
        }
    }
}
