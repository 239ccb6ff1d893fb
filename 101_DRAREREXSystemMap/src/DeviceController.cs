/*
 * Keeps one device node marker on the map in step with its device by rebuilding the marker entity
 * whenever the device's states, visualization, activation or component change. Each of these
 * events, and NotifyDataLoaded, pushes into one subject that is throttled and observed on the main
 * thread, so a burst of changes yields a single rebuild. A rebuild removes the node from the
 * scene, creates a fresh entity through the base class and restores any cluster pin. Dragging the
 * entity suspends rebuilds; a request that arrives during the drag is remembered and replayed when
 * the drag stops.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using IDeviceNodeMarkerEntity = DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment.IDeviceNodeMarkerEntity;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace DRAREREX.System.Map
{
    public class DeviceController : MarkerController<IDeviceNodeMarker, IDeviceNodeMarkerEntity, IDevice, IAcfaComponentAdapter>
    {
        #region Constants
        /// <summary>
        /// Quiet period for the rebuild throttle: requests at 0, 200 and 400 ms produce one rebuild
        /// at about 900 ms.
        /// </summary>
        private const int WAIT_MS = 500;
        #endregion

        public DeviceController(IDeviceNodeMarker marker, IAcfaComponentAdapter componentAdapter, IBusinessLayerProvider businessLayerProvider, IMapScene mapScene, IVideoMonitorView videoMonitorView, IMap map)
            : base(marker, componentAdapter, businessLayerProvider, videoMonitorView, mapScene, map)
        {
            // The base constructor already calls the overridden CreateAndSetupMarkerEntity, which
            // subscribes, so this call normally returns at once. Field initializers run before the
            // base constructor, so the subject already exists by then.
            subscribeIfNeeded();
        }

        #region Public and protected properties
        public bool IsControllerDisposed => IsDisposed;

        /// <summary>
        /// False when no component is attached, including after disposal, because base Dispose sets
        /// Component to null.
        /// </summary>
        public bool IsComponentEnabled => Component?.Enabled ?? false;

        public bool IsVisualizationLoaded => Component?.VisualizationLoaded ?? false;

        public bool IsStatesLoaded => Component?.StatesLoaded ?? false;

        public IAcfaComponentAdapter AcfaComponentAdapter => ComponentAdapter;

        #endregion Public and protected properties

        public void NotifyDataLoaded()
        {
            // Goes through the same throttle as the device events, so a load that also raises
            // StatesChanged still leads to only one rebuild.
            _onUpdateMarkerEntityRequested.OnNext(Unit.Default);
        }

        #region Private members

        private void subscribeIfNeeded()
        {
            // Both the constructor and every entity recreation call this method. Without the
            // guard, the device handlers would be attached again on each rebuild and fire several
            // times per event.
            if (_subscribed)
            {
                return;
            }

            Component.StatesChanged += component_StatesChanged;
            Component.VisualizationChanged += component_VisualizationChanged;
            Component.IsActivatedChanged += component_IsActivatedChanged;

            AddDisposable(_cancellationToken);

            // The base class owns this subscription, so base Dispose stops any pending rebuild.
            AddDisposable(
                _onUpdateMarkerEntityRequested
                    .Throttle(TimeSpan.FromMilliseconds(WAIT_MS))
                    .ObserveOnMain()
                    .Subscribe(_ => 
                    {
                        updateMarkerEntity();
                    }));

            _subscribed = true;
        }

        private void component_IsActivatedChanged(object sender, EventArgs e)
        {
            _onUpdateMarkerEntityRequested.OnNext(Unit.Default);
        }

        private void component_VisualizationChanged(object sender, EventArgs e)
        {
            _onUpdateMarkerEntityRequested.OnNext(Unit.Default);
        }

        private void component_StatesChanged(object sender, EventArgs e)
        {
            _onUpdateMarkerEntityRequested.OnNext(Unit.Default);
        }

        protected override void OnComponentChanged()
        {
            // Replaces the base behaviour (re-reading the component, then refreshing state and
            // title) with a throttled full rebuild; base is not called.
            _onUpdateMarkerEntityRequested.OnNext(Unit.Default);
        }

        protected override void CreateAndSetupMarkerEntity(IMap map, IDeviceNodeMarker marker)
        {
            subscribeIfNeeded();

            // Detaches the drag handlers from the outgoing entity, so that entity can no longer
            // change the suspend flags after it is replaced.
            if (MarkerEntity != null)
            {
                MarkerEntity.DragBehavior.DragStarted -= dragBehavior_DragStarted;
                MarkerEntity.DragBehavior.DragStopped -= dragBehavior_DragStopped;
            }

            // Passes the Map and Marker properties rather than the method's arguments.
            base.CreateAndSetupMarkerEntity(Map, Marker);

            // UpdateMarkerState is throttled, so the state refresh lands later on the main thread,
            // while the title is set immediately.
            UpdateMarkerState();
            UpdateMarkerTitleAndToolTip();

            MarkerEntity.DragBehavior.DragStarted += dragBehavior_DragStarted;
            MarkerEntity.DragBehavior.DragStopped += dragBehavior_DragStopped;
        }

        protected override IDevice GetComponent(string componentName)
        {
            // The name is ignored; the device always comes from the adapter.
            return ComponentAdapter.Device;
        }

        protected override IDeviceNodeMarkerEntity CreateMarkerEntity(IMap map, IDeviceNodeMarker marker)
        {
            return MapScene.CreateDeviceMarkerEntity(map, marker, Component);
        }

        public override void OnUpdateMarkerState()
        {
            if (!isMarkerOnScene())
                return;

            MarkerEntity.UpdateState();
        }

        public override void RemoveMarkerFromScene()
        {
            if (IsDisposed)
            {
                return;
            }

            // Removes the node by the device's identity name, the same key isMarkerOnScene looks
            // up.
            MapScene.RemoveDeviceNode(Component.Identity.Name);
        }

        public override void Dispose()
        {
            if (IsDisposed)
                return;

            // Must run before base.Dispose, which sets Component to null.
            Component.StatesChanged -= component_StatesChanged;
            Component.VisualizationChanged -= component_VisualizationChanged;
            Component.IsActivatedChanged -= component_IsActivatedChanged;

            base.Dispose();
        }

        private void updateMarkerEntity()
        {
            if (!isMarkerOnScene())
            {
                return;
            }

            // While a drag is in progress the rebuild is skipped and flagged, so DragStopped can
            // request it again.
            if (_updateSuspended)
            {
                _updatePending = true;
                return;
            }

            // The pin state is read before removal because the entity is replaced; the new entity
            // is then pinned to the same cluster.
            PinnedState pinState = MarkerEntity.PinnedToCluster;
            RemoveMarkerFromScene();
            CreateAndSetupMarkerEntity(Map, Marker);
            if(pinState.IsPinned)
            {
                MapScene.PinToCluster(pinState.PinnedTo, MarkerEntity);
            }
        }

        private bool isMarkerOnScene()
        {
            // Disposal, a missing marker, or the node being absent from the scene all cause
            // updates to be skipped.
            return !IsDisposed && Marker != null && MapScene.ContainsMarker(Component.Identity.Name);
        }
        #endregion Private members

        #region Event handlers
        private void dragBehavior_DragStopped(object sender, DataEventArgs<ISceneEntity> e)
        {
            // Suspension is cleared first, so the replayed request, handled after the throttle, is
            // not deferred again.
            _updateSuspended = false;
            if (!_updatePending)
            {
                return;
            }

            _updatePending = false;
            _onUpdateMarkerEntityRequested.OnNext(Unit.Default);
        }

        private void dragBehavior_DragStarted(object sender, DataEventArgs<ISceneEntity> e)
        {
            _updateSuspended = true;
        }
        #endregion Event handlers

        #region Private fields
        private bool _subscribed;
        private readonly Subject<Unit> _onUpdateMarkerEntityRequested = new Subject<Unit>();

        private bool _updateSuspended = false;
        private bool _updatePending = false;
        private readonly CancellationTokenSource _cancellationToken = new CancellationTokenSource();
        #endregion Private fields
    }
}
