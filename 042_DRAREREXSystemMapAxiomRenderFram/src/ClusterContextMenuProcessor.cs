/*
 * Shows a right-click menu listing the components grouped under a map cluster marker, and raises
 * RequestToShowMarker for the one the user clicks. Show stores the cluster, map, location and
 * label flag in fields, then subscribes to three streams. The data source's busy flag swaps in a
 * disabled loading item. Its sorted component changes rebuild the items on the main thread. The
 * menu's VisibleChanged event disposes all three subscriptions once the menu is hidden. Every
 * rebuild clears the menu, fills it and shows it again at the stored mouse location on the
 * monitor's root pane.
 */
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.System.Map.Contracts.Entities;
using DynamicData.Kernel;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class ClusterContextMenuProcessor : BaseContextMenuProcessor, IClusterContextMenuProcessor
    {
        private CompositeDisposable _cleanup;
        private IClusterMarkerEntity _clusterEntity;
        private Point _mouseLocation;
        private bool _showComponentId;
        private IMap _map;

        public ClusterContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory)
            : base(contextMenu, videoMonitorView, controlsFactory)
        {
        }

        public event EventHandler<RequestToShowCollapsedMarkerEventArgs> RequestToShowMarker;

        public void Show(
            Point location, 
            IClusterMarkerEntity clusterEntity, 
            IClusterMarkerComponentDataSource dataSource, 
            IMap map,
            bool showComponentId)
        {
            // Drops the subscriptions of any earlier Show, so a previous data source stops
            // rewriting the menu before the fields below are overwritten.
            _cleanup?.Dispose();

            _clusterEntity = clusterEntity;
            _mouseLocation = location;
            _map = map;
            _showComponentId = showComponentId;

            // Only true values of InProgress act; a false value restores nothing, and the loading
            // item stays until the next change set clears the menu.
            var cleanupPendingRequests = dataSource
                .InProgress
                .Where(p => p)
                .Subscribe(_ => showProgress());

            var pager = Observable
                .Return(string.Empty);

            // Changes are sorted by ComponentIdentityComparer and delivered through ObserveOnMain
            // before doUpdates touches the menu.
            var cleanupUpdates = dataSource
                .Connect(pager)
                .Sort(new ComponentIdentityComparer(), SortOptimisations.IgnoreEvaluates)
                .ObserveOnMain()
                .Subscribe(doUpdates);

            // Hiding the menu ends all three subscriptions, including this one; the stored
            // cluster, map and location stay as they were until the next Show.
            var cleanupCollapsedMarker = Observable
                .FromEventPattern(
                    ev => Menu.VisibleChanged += ev,
                    ev => Menu.VisibleChanged -= ev)
                .Where(_ => !Menu.IsVisible)
                .Subscribe(_ => _cleanup?.Dispose());


            _cleanup = new CompositeDisposable { cleanupPendingRequests, cleanupUpdates, cleanupCollapsedMarker };
        }

        private void doUpdates(
            ISortedChangeSet<IComponentIdentity, string> changes)
        {
            // Each sorted item's value supplies the label and its key is handed to CreateMenuItem
            // as the last argument; marker_Click reads the clicked item's Tag back as a string.
            updateContextMenu(changes.SortedItems
                .Select(item => createMenuItem(
                    _showComponentId ? item.Value.DisplayIdWithName : item.Value.DisplayName, item.Key)).ToList());
        }

        private void updateContextMenu(IEnumerable<IMenuItem> items)
        {
            Menu.Clear();
            base.FillContextMenu(items);
            var rootPane = VideoMonitorView.GetRootPane();
            ShowContextMenu(_mouseLocation, rootPane);
        }

        private IMenuItem createMenuItem(string name, string componentName)
        {
            return CreateMenuItem(name, marker_Click, null, componentName);
        }

        private void marker_Click(IMenuItem item)
        {
            // If Tag is not a string the args carry null; the cluster and map are those of the
            // most recent Show.
            CallHelper.Call(this, RequestToShowMarker, new RequestToShowCollapsedMarkerEventArgs(_clusterEntity, item.Tag as string, _map));
        }

        private void showProgress()
        {
            updateContextMenu(createLoadingMenuItem().Yield());
        }

        private IMenuItem createLoadingMenuItem()
        {
            var loadingMenuItem = CreateMenuItem(StringResources.Global_Loading, null);
            loadingMenuItem.IsEnabled = false;

            return loadingMenuItem;
        }

        /// <summary>
        /// The base refill path is unsupported here; the menu contents come only from change sets
        /// and the loading item.
        /// </summary>
        protected override void RefillContextMenuIfVisible()
        {
            throw new NotSupportedException();
        }

        public override void CreateMenuItems(IList<IMenuItem> menuItems) => throw new NotSupportedException();
    }
}
