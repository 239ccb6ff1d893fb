/*
 * Shows a relay on the map and lets the user flip it from a context menu. Relay state changes
 * refresh the marker. Before the optional context-menu processor opens, it is given the relay's
 * current switch. Its switch requests carry a relay name, and they start an asynchronous state
 * switch only when that name matches this relay. Dispose runs once, removes both handlers and
 * drops the processor.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map
{
    public class RelayController : MarkerController<
        IIpDeviceEquipmentMarker, 
        IRelayMarkerEntity,
        BusinessLayer.Contracts.Domain.Component.IRelay,
        IComponentAdapter>
    {
        /// <summary>
        /// May be null. Each use of it checks for that, and Dispose sets it to null so that later
        /// menu requests do nothing.
        /// </summary>
        IRelayContextMenuProcessor _contextMenuProcessor;


        public RelayController(
            IIpDeviceEquipmentMarker marker,
            IComponentAdapter componentAdapter,
            IBusinessLayerProvider businessLayerProvider,
            IMapScene mapScene,
            IRelayContextMenuProcessor contextMenuProcessor,
            IVideoMonitorView videoMonitorView,
            IMap map)
            :
            base(
                marker,
                componentAdapter,
                businessLayerProvider,
                videoMonitorView,
                mapScene, 
                map)
        {
            _contextMenuProcessor = contextMenuProcessor;
            if (_contextMenuProcessor != null)
                _contextMenuProcessor.RequestToSwitchRelayState += contextMenuProcessor_RequestToSwitchRelayState;
            Component.StateChanged += component_EquipmentEvent;
        }

        protected override BusinessLayer.Contracts.Domain.Component.IRelay GetComponent(string componentName)
        {
            // Single throws unless exactly one relay carries this name.
            return ComponentAdapter.Equipment.Relays.Single(relay => relay.Identity.Name == componentName);
        }

        protected override IRelayMarkerEntity CreateMarkerEntity(IMap map, IIpDeviceEquipmentMarker marker)
        {
            var mapScene = MapScene.CreateEquipmentMarkerEntity(map, marker).As<IRelayMarkerEntity>();
            mapScene.UpdateState(Component.GetRelayState());
            return mapScene;
        }

        public override void OnUpdateMarkerState()
        {
            MarkerEntity.UpdateState(Component.GetRelayState());
        }

        public override void RemoveMarkerFromScene()
        {
            if (IsDisposed)
                return;
            
            MapScene.RemoveRelay(Component.Identity.Name);
        }

        public override void ShowContextMenu(Point mouseLocation)
        {
            if (IsDisposed)
                return;

            if (_contextMenuProcessor == null)
                return;
            
            // The current switch is passed to the processor before Show is called.
            _contextMenuProcessor.SetCurrentRelayState(Component.GetCurrentSwitch());
            _contextMenuProcessor.Show(Component.Identity.Name, mouseLocation);
        }

        public override void Dispose()
        {
            // Returns early on a second call, so handlers are removed and the base is disposed
            // only once.
            if (IsDisposed)
                return;

            Component.StateChanged -= component_EquipmentEvent;
            if (_contextMenuProcessor != null)
            {
                _contextMenuProcessor.RequestToSwitchRelayState -= contextMenuProcessor_RequestToSwitchRelayState;
                _contextMenuProcessor = null;
            }

            base.Dispose();
        }

        void component_EquipmentEvent(object sender, EventArgs e)
        {
            UpdateMarkerState();
        }

        /// <summary>
        /// Requests that name a different relay are ignored.
        /// </summary>
        async void contextMenuProcessor_RequestToSwitchRelayState(object sender, DataEventArgs<string> e)
        {
            if (e.Data != Component.Identity.Name)
                return;

            // The handler is async void, so a failure from the switch is caught and logged here
            // instead of escaping. ConfigureAwait(false) lets the continuation, including the
            // logging, run off the original context.
            try
            {
                await Component.SwitchStateAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
