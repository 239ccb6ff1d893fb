/*
 * Decides which drag-and-drop strategy listens to the video monitor view during a drop. Only one
 * strategy is active at a time: resetStrategy deactivates the previous one before activating the
 * next, and the manager's DragStopped deactivates and clears it. Drags raised through the
 * drag-drop manager pick an adding strategy by their source or by the type of their data. A marker
 * entity dragged in the scene gets a newly built reposition strategy, after which DoDragDrop on
 * the video monitor view carries the drop. When a reposition strategy reports that it has
 * finished, the camera-adding strategy becomes active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public class MarkerEntityDragDropManager : Axiom.Core.DisposableObject
	{
		#region Fields

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MarkerEntityDragDropManager>();

		private readonly IDragDropManager _dragDropManager;

		private readonly ControllableMapViewController _controller;
		/// <summary>
		/// Order matters: the first entry whose type is assignable from the entity's type wins, so
		/// the MarkerEntity catch-all has to stay last.
		/// </summary>
		private List<Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>> _repositionStrategyFactoryMethods;
		private IMarkerEntityDragDropStrategy _dragDropStrategy;
		private readonly Dictionary<Type, IAddMarkerEntityDragDropStrategy> _addingStrategies;

		#endregion

		#region Constructor

		public MarkerEntityDragDropManager(ControllableMapViewController controller)
		{
			_dragDropManager = DependencyInjector.ServiceLocator.GetInstance<IDragDropManager>();
			_controller = Guard.ArgumentNotNull(controller, "controller");

			initializeRepostionStrategies();

			_controller.Scene.MarkerEntityDragStarted += scene_MarkerEntityDragStarted;

			_dragDropManager.DragStarted += dragDropManager_DragStarted;
			_dragDropManager.DragStopped += dragDropManager_DragStopped;

			// Drag data is matched against these keys with IsInstanceOfType, in enumeration order;
			// data that matches none leaves the current strategy in place.
			_addingStrategies = new Dictionary<Type, IAddMarkerEntityDragDropStrategy>
			{
				{typeof (ICameraAdapter), new VideoCameraAddingDragDropStrategy(_controller)},
                { typeof(TransitionToLinkedMapMarkerEntity), new TransitionToLinkedMapAddingDragDropStrategy(_controller) },
				{ typeof(IAcfaComponentAdapter), new AcfaComponentDragDropStrategy(_controller) },
				{ typeof(IEquipmentComponent), new EquipmentAddingDragDropStrategy(_controller) },
                { typeof(IMacro), new MacroAddingDragDropStrategy(_controller) }

            };
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Subscriptions are removed whatever the value of disposeManagedResources.
		/// </summary>
		protected override void dispose(bool disposeManagedResources)
		{
			_controller.Scene.MarkerEntityDragStarted -= scene_MarkerEntityDragStarted;
			_dragDropManager.DragStarted -= dragDropManager_DragStarted;
			_dragDropManager.DragStopped -= dragDropManager_DragStopped;

			base.dispose(disposeManagedResources);
		}

		private void dragDropManager_DragStarted(object sender, EventArgs e)
		{
			// Drags that come from a video monitor view keep whatever strategy is already active.
			if (_dragDropManager.Source is IVideoMonitorView)
			{
				return;
			}

			if (_dragDropManager.Source is DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar.IMapTab)
			{
				// A map tab source always uses the linked-map strategy, whatever data it carries.
				resetStrategy(_addingStrategies[typeof(TransitionToLinkedMapMarkerEntity)]);
				return;
			}

			if (_dragDropManager.DragData != null)
			{
                var strategy = _addingStrategies.FirstOrDefault(p => p.Key.IsInstanceOfType(_dragDropManager.DragData)).Value;

				if (strategy != null) 
				{
					resetStrategy(strategy);
				}
			}
		}

		/// <summary>
		/// Clearing the field means the next resetStrategy does not deactivate this strategy a
		/// second time.
		/// </summary>
		private void dragDropManager_DragStopped(object sender, EventArgs e)
		{
			if (_dragDropStrategy != null)
			{
				_dragDropStrategy.Deactivate();
				_dragDropStrategy = null;
			}
		}

		private void initializeRepostionStrategies()
		{
			_repositionStrategyFactoryMethods = new List<Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>>
			{
				new Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>(typeof(VideoCameraMarkerEntity), createVideoCameraRepositionStrategy),
                new Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>(typeof(SensorMarkerEntity), createDeviceEquipmentRepositionStrategy),
                new Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>(typeof(RelayMarkerEntity), createDeviceEquipmentRepositionStrategy),
				new Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>(typeof(DeviceNodeMarkerEntity), createDeviceEquipmentRepositionStrategy),
                new Tuple<Type, Func<MarkerEntity, IMarkerEntityRepositionDragDropStrategy>>(typeof(MarkerEntity), createDefaultRepositionStrategy)
			};
		}

		private IMarkerEntityRepositionDragDropStrategy createVideoCameraRepositionStrategy(MarkerEntity markerEntity)
		{
			// Each scene drag builds a new strategy, which holds a callback to
			// repositionStrategyFinished.
			return new VideoCameraRepositionDragDropStrategy(markerEntity as VideoCameraMarkerEntity, _controller, repositionStrategyFinished);
		}

        private IMarkerEntityRepositionDragDropStrategy createDeviceEquipmentRepositionStrategy(MarkerEntity markerEntity)
		{
            return new IpDeviceEquipmentMarkerRepositionDragDropStrategy(markerEntity as IpDeviceEquipmentMarkerEntity, _controller, repositionStrategyFinished);
		}

		private IMarkerEntityRepositionDragDropStrategy createDefaultRepositionStrategy(MarkerEntity markerEntity)
		{
			return new MarkerEntityRepositionDragDropStrategy<MarkerEntity>(markerEntity, _controller, repositionStrategyFinished);
		}

		private void scene_MarkerEntityDragStarted(object sender, DataEventArgs<ISceneEntity> e)
		{
			// Entities that do not implement IDraggable are ignored, and entity types with no
			// matching entry are logged and ignored.
			var draggable = e.Data as IDraggable;

			if (draggable == null)
			{
				return;
			}

			var repositionFactoryMethod = _repositionStrategyFactoryMethods.FirstOrDefault(pair => pair.Item1.IsAssignableFrom(e.Data.GetType()))?.Item2;

			if (repositionFactoryMethod == null)
			{
				Log.Error($"A reposition strategy factory method for the entity type {e.Data.GetType()} is not implemented");
				return;
			}

			IMarkerEntityRepositionDragDropStrategy strategy = repositionFactoryMethod((MarkerEntity)e.Data);

			var dragDropObj = strategy.GetDragDropObject();

			// Without a drag object, the scene drag is cancelled, which ends the gesture and
			// releases capture.
			if (dragDropObj != null)
			{
				resetStrategy(strategy);

				// The strategy is activated before the mode switch. If the switch fails, no
				// DoDragDrop starts, and the strategy stays active until the next reset or
				// DragStopped.
				if (_controller.BusinessLayerProvider.LayoutManager.TrySwitchToEditingMode())
				{
					_controller.VideoMonitorView.DoDragDrop(dragDropObj);
				}
			}
			else
			{
				draggable.DragBehavior.Cancel();
			}
		}

		private void repositionStrategyFinished()
		{
			resetStrategy(_addingStrategies[typeof(ICameraAdapter)]);
		}

		/// <summary>
		/// The strategy passed in must not be null, since Activate is called on it.
		/// </summary>
		private void resetStrategy(IMarkerEntityDragDropStrategy strategy)
		{
			_dragDropStrategy?.Deactivate();

			_dragDropStrategy = strategy;
			_dragDropStrategy.Activate();
		}
        #endregion
    }
}
