/*
 * Connects one device node to the map scene. It pushes the node's state and its removal to the
 * scene, and refreshes that state whenever the node reports a state change, marshalling that
 * refresh to the UI thread. It also drives a context menu, and the operation chosen there is
 * executed on the node. The base controller gets no camera, so the inherited camera checks never
 * match this node.
 */
namespace DRAREREX.System.Map
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using global::System.Linq;
	using BusinessLayer.Contracts;
	using Contracts;
	using Framework.Utility;
	using Framework.UI.Utility;
	using garvito.ngp.BusinessLayer;
	using AxiomRenderFramework;
	using Video.Contracts.Controls.Monitor;
	
	public class DeviceNodeController : MarkerController<IDeviceNode>
	{
		#region Private members

		/// <summary>
		/// Optional; when null, no context menu is shown and no operation requests arrive.
		/// </summary>
		private IDeviceNodeContextMenuProcessor _contextMenuProcessor;

		#endregion

		#region Constructors

		public DeviceNodeController(
			IDeviceNode deviceNode, IBusinessLayerProvider businessLayerProvider, IMapScene mapScene,
			IDeviceNodeContextMenuProcessor contextMenuProcessor, IVideoMonitorView videoMonitorView):
			base(deviceNode, null, businessLayerProvider, videoMonitorView, mapScene)
		{
			_contextMenuProcessor = contextMenuProcessor;
			if (_contextMenuProcessor != null)
				_contextMenuProcessor.RequestToProcessOperation += contextMenuProcessor_RequestToProcessOperation;

			Component.StatesChanged += component_EquipmentEvent;
		}

		#endregion

		#region Public methods

		public override void UpdateMarkerState()
		{
			// State refreshes are marshalled asynchronously, so this can run after Dispose has
			// cleared the scene; the guard turns such late calls into no-ops.
			if (IsDisposed) return;
			MapScene.UpdateDeviceNodeState(Component.Name, Component.GetDeviceNodeState());
		}

		public override void RemoveMarkerFromScene()
		{
			if (IsDisposed) return;
			MapScene.RemoveDeviceNode(Component.Name);
		}

		public override void ShowContextMenu(Point mouseLocation)
		{
			if (IsDisposed || _contextMenuProcessor == null) return;
			// Rebuilt on every show from the node's current operations, mapping operation name to
			// display name; ToDictionary throws if two operations share a name.
			_contextMenuProcessor.Operations = Component.Operations.ToDictionary(k => k.Name, v => v.DisplayName);
			_contextMenuProcessor.Show(Component.Name, mouseLocation);
		}

		public override void Dispose()
		{
			if (IsDisposed) return;

			// Must happen before base.Dispose, which sets Component to null.
			Component.StatesChanged -= component_EquipmentEvent;

			if (_contextMenuProcessor != null)
			{
				_contextMenuProcessor.RequestToProcessOperation -= contextMenuProcessor_RequestToProcessOperation;
				_contextMenuProcessor = null;
			}

			base.Dispose();
		}

		#endregion

		#region Private methods

		private void component_EquipmentEvent(object sender, EventArgs e)
		{
			SyncInvoke.AsyncMarshalToUIThreadIfRequired(UpdateMarkerState);
		}

		private void contextMenuProcessor_RequestToProcessOperation(object sender, KeyValueDataEventArgs<string, string> e)
		{
			// The key carries the node name and the value the operation name; requests for any
			// other node are ignored.
			if (e.Key == Component.Name)
				Component.ExecuteOperation(e.Value);
		}

		#endregion
	}
}
