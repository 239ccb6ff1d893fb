using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Класс определяет поведение стратегии репозиционирования маркера оборудования.
    /// </summary>
    internal abstract class IpDeviceEquipmentMarkerRepositionDragDropStrategy<T> : MarkerEntityRepositionDragDropStrategy<T>
        where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
    {
        private readonly PinnedState _initialMarkerPinnedState;

        protected IpDeviceEquipmentMarkerRepositionDragDropStrategy(
            T markerEntity,
            IVideoMonitorView videoMonitorView,
            IMapScene mapScene,
            IMapManager mapManager,
            Action finishCallback) 
            : base(markerEntity, videoMonitorView, mapScene, mapManager, finishCallback)
        {
            // The pinned state is captured at the start of the drag so that RestoreMarker can
            // bring it back if the drag is cancelled.
            _initialMarkerPinnedState = MarkerEntity.Marker.PinnedState;
        }

        /// <summary>
        /// Восстановить маркер.
        /// </summary>
        protected override void RestoreMarker()
        {
            base.RestoreMarker();
            
            // A state that was pinned at the start is re-applied. A marker that started
            // unpinned and got pinned during the drag is unpinned again.
            if (_initialMarkerPinnedState.IsPinned)
            {
                MarkerEntity.Marker.PinnedState = _initialMarkerPinnedState;
                pinMarkerEntity();
            }
            else if (MarkerEntity.Marker.PinnedState.IsPinned)
            {
                unpinMarkerEntity();
                MarkerEntity.Marker.PinnedState = _initialMarkerPinnedState;
            }
        }

        /// <summary>
        /// Завершить перетаскивание.
        /// </summary>
        /// <param name="marker">Перетаскиваемый маркер.</param>
        protected override void DropMarker(IMarker marker)
        {
            base.DropMarker(marker);

            var ipDeviceEquipmentMarker = marker as IIpDeviceEquipmentMarker;
            // The assert logs an unexpected marker type, and the null check below still guards the
            // copy in that case.
            Guard.LogAndAssert(ipDeviceEquipmentMarker != null, "[IpDeviceEquipmentMarkerRepositionDragDropStrategy] Dropped marker is of unexpected type.");

            if (ipDeviceEquipmentMarker != null)
            {
                ipDeviceEquipmentMarker.PinnedState = MarkerEntity.Marker.PinnedState;
            }
        }

        /// <summary>
        /// Обработать событие проверки возможности перетаскивания маркера.
        /// </summary>
        /// <param name="eventArgs">Параметры события перетаскивания маркера в виде аргументов события.</param>
        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs eventArgs)
        {
            // A pinned marker is accepted even at a location that is otherwise not a valid drop
            // location.
            eventArgs.IsDropAcceptable = MapScene.MapViewMode != MapViewMode.None &&
                                         MapScene.IsEnabled &&
                                         MapManager.IsEditMode &&
                                         MapManager.CurrentMap != null &&
                                         (IsValidDropLocation(new Point(eventArgs.X, eventArgs.Y)) ||
                                          MarkerEntity.Marker.PinnedState.IsPinned);
        }

        /// <summary>
        /// Получить видеокамеру.
        /// </summary>
        /// <returns>Возвращает найденную видеокамеру или null, если видеокамера не найдена.</returns>
        protected IVideoCamera GetVideoCamera()
        {
            return MapScene.GetEntities<IVideoCamera>()
                .FirstOrDefault(camera => camera.Name == MarkerEntity.Marker.CameraName);
        }

        private void pinMarkerEntity()
        {
            pinOrUnpinMarkerEntity(PinMarkerEntityTo);
        }

        private void unpinMarkerEntity()
        {
            pinOrUnpinMarkerEntity(UnpinMarkerEntityFrom);
        }

        private void pinOrUnpinMarkerEntity(Action<IVideoCamera> pinOrUnpinAction)
        {
            var camera = GetVideoCamera();
            // If no camera matches CameraName, the pin or unpin action is skipped without any
            // message.
            if (camera != null)
            {
                pinOrUnpinAction(camera);
            }
        }

        /// <summary>
        /// Обработать привязку маркера устройства к видеокамере.
        /// </summary>
        /// <param name="videoCamera">Видеокамера, к которой необходимо привязать маркер устройства.</param>
        protected abstract void PinMarkerEntityTo(IVideoCamera videoCamera);

        /// <summary>
        /// Обработать прекращение привязки маркера устройства к видеокамере.
        /// </summary>
        /// <param name="videoCamera">Видеокамера, к которой необходимо прекратить привязку маркера устройства.</param>
        protected abstract void UnpinMarkerEntityFrom(IVideoCamera videoCamera);
    }
}
