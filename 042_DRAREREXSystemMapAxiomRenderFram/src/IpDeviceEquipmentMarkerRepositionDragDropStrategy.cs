/*
 * Drag-and-drop strategy for IP device equipment markers that tracks their pinning to a parent
 * video camera. The pinned state is taken when the strategy is built, before the drag changes it.
 * A cancelled drag uses that snapshot to re-pin or unpin the marker. A completed drop copies the
 * entity's current pinned state onto the dropped marker. Drop acceptance also admits pinned
 * markers at locations that are otherwise invalid.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class IpDeviceEquipmentMarkerRepositionDragDropStrategy : MarkerEntityRepositionDragDropStrategy<IpDeviceEquipmentMarkerEntity>
	{
		/// <summary>
		/// Pinned state as it was before the drag began; RestoreMarker compares against it.
		/// </summary>
		private readonly PinnedState _initialMarkerPinnedState;

		public IpDeviceEquipmentMarkerRepositionDragDropStrategy(IpDeviceEquipmentMarkerEntity markerEntity, ControllableMapViewController controller, Action finishCallback)
			: base(markerEntity, controller, finishCallback)
		{
			_initialMarkerPinnedState = MarkerEntity.TypedMarker.PinnedState;
		}

		/// <summary>
		/// Runs the base restore first, then puts the pinning back: a marker pinned at the start
		/// gets its old state and is pinned to the camera again.
		/// </summary>
		protected override void RestoreMarker()
		{
			base.RestoreMarker();
			if (_initialMarkerPinnedState.IsPinned)
			{
				MarkerEntity.TypedMarker.PinnedState = _initialMarkerPinnedState;
				pinMarkerEntity();
			}
			else if (MarkerEntity.TypedMarker.PinnedState.IsPinned)
			{
				// A marker pinned only during the drag goes back, unpinned, to where it was.
				GetVideoCamera()?.UnpinEquipment(MarkerEntity);
				MarkerEntity.SetRelativePosition(InitialMarkerPosition);
			}
		}

		/// <summary>
		/// After the base drop, the pinned state reached during the drag goes onto the dropped
		/// marker. A marker of another type is logged and asserted, and its pinned state is left
		/// unchanged.
		/// </summary>
		protected override void DropMarker(IMarker marker)
		{
			base.DropMarker(marker);
			var typedMarker = marker as IIpDeviceEquipmentMarker;
			Guard.LogAndAssert(typedMarker != null, "[IpDeviceEquipmentMarkerRepositionDragDropStrategy] Dropped marker is of unexpected type.");
			if (typedMarker != null)
			{
				typedMarker.PinnedState = MarkerEntity.TypedMarker.PinnedState;
			}
		}

		/// <summary>
		/// The scene must be active and the map in edit mode. Beyond that, either the location is
		/// valid or the marker is pinned, so a marker snapped onto its camera can be dropped there.
		/// </summary>
		protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs eventArgs)
		{
			eventArgs.IsDropAcceptable = Scene.MapViewMode != MapViewMode.None
			                             && Scene.IsEnabled
			                             && MapManager.IsEditMode
			                             && MapManager.CurrentMap != null
			                             && (IsValidDropLocation(eventArgs.Location)
			                                 || MarkerEntity.TypedMarker.PinnedState.IsPinned);
		}

		/// <summary>
		/// Finds the camera by matching the entity name to the marker's parent component name;
		/// returns null when no camera matches, which the callers handle with ?.
		/// </summary>
		protected VideoCameraMarkerEntity GetVideoCamera()
		{
			return Scene.GetEntities<VideoCameraMarkerEntity>()
			            .FirstOrDefault(camera => camera.Name == MarkerEntity.TypedMarker.ParentComponentName);
		}

		private void pinMarkerEntity()
		{
			GetVideoCamera()?.PinEquipment(MarkerEntity);
		}
	}
}
