/*
 * Places a hand-cursor marker that stands for a linked map and keeps its tooltip and title set to
 * that map's name. The constructor looks up the map manager, subscribes to map renames and fills
 * in the text if the linked map exists. Each later rename goes through the same update, and
 * dispose removes the subscription.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.BusinessLayer.Model;
    using DRAREREX.BusinessLayer.Model.Map;
    using DRAREREX.Framework.UI.GraphicControls;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Map.AxiomRenderFramework;
    using DRAREREX.System.Map.AxiomRenderFramework.Utility;
    using DRAREREX.System.Map.Contracts;
    using Axiom.Core;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls;


    internal sealed class TransitionToLinkedMap : BillboardMarkerEntity
    {
        /// <summary>
        /// Kept so that dispose can unsubscribe from the same map collection, and set to null
        /// afterwards.
        /// </summary>
        private DRAREREX.BusinessLayer.Contracts.Map.IMapManager _mapManager;

        public TransitionToLinkedMap(MapScene scene, TransitionToLinkedMapMarker marker, ITransitionToLinkedMapStyle style)
            : base(scene, marker, style)
        {
            this.Cursor = Cursors.Hand;
            this.Link.CreateEntity(null);

            _mapManager = DependencyInjector.ServiceLocator.GetInstance<IMapManager>();
            _mapManager.MapCollection.MapRenamed += this.mapCollection_MapRenamed;
            // If no map has that id, the tooltip and title are left as the base class set them
            // until a matching rename arrives.
            IMap dependedMap = this.getMap(this.TypedMarker.LinkedMap);
            if (dependedMap != null)
            {
                this.updateToolTipInfoAndTitleText(dependedMap);
            }
        }

        public ITransitionToLinkedMapMarker TypedMarker
        {
            // Returns null when the marker does not implement ITransitionToLinkedMapMarker.
            get { return this.Marker as ITransitionToLinkedMapMarker; }
        }

        protected override void dispose(bool disposeManagedResources)
        {
            // Unsubscribes only on a managed dispose of an entity not yet disposed.
            if (!base.IsDisposed & disposeManagedResources)
            {
                _mapManager.MapCollection.MapRenamed -= this.mapCollection_MapRenamed;
                _mapManager = null;
            }

            base.dispose(disposeManagedResources);
        }

        private IMap getMap(Guid mapId)
        {
            return _mapManager.GetMapById(mapId);
        }

        private void updateToolTipInfoAndTitleText(IMap map)
        {
            // Renames of other maps and null maps leave the text unchanged.
            if (map != null && map.Id == this.TypedMarker.LinkedMap)
            {
                this.ToolTipInfo.Title = StringResources.TransitionToOtherMap_ToolTip_Title;
                this.ToolTipInfo.Text = map.Name;

                this.Title = map.Name;

            }
        }

        private void mapCollection_MapRenamed(object sender, DataEventArgs<IMap> e)
        {
            this.updateToolTipInfoAndTitleText(e.Data);
        }
    }
}
