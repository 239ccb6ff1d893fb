using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Класс определяет поведение репозиционирования маркера оборудования.
    /// </summary>
    internal abstract class IpDeviceEquipmentMarkerReposition<T> : MarkerEntityReposition<T>
        where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
    {
        protected IpDeviceEquipmentMarkerReposition(T markerEntity) 
            : base(markerEntity)
        {
            
        }

        /// <summary>
        /// Перетащить маркер.
        /// </summary>
        public override void Drag(Point mouseLocation)
        {
            // The camera is matched by marker ComponentName. GetVideoCamera in the drag-drop
            // strategy matches by entity Name instead.
            var videoCamera = MarkerEntity.Scene
                .GetEntities<IVideoCamera>()
                .FirstOrDefault(entity => entity.Marker.ComponentName == MarkerEntity.Marker.CameraName);

            if(videoCamera != null)
            {
                // Only the projected width and height are used. The position comes from the mouse
                // and is divided by the scene size, so it is a fraction of the viewport.
                var markerRect = MarkerEntity.Scene.ProjectRectangleToViewport(0f, 0f, 0f, MarkerEntity.Width, MarkerEntity.Height);
                var pinnedState = CanBeMarkerEntityPinned(
                    videoCamera,
                    new RectangleF(mouseLocation.X / MarkerEntity.Scene.Width, mouseLocation.Y / MarkerEntity.Scene.Height,
                        markerRect.Width, markerRect.Height));

                // A drag that can pin sets the pinned state and returns without calling base.Drag,
                // so the marker does not move freely while it is pinned.
                if(pinnedState.IsPinned)
                {
                    MarkerEntity.Marker.PinnedState = pinnedState;
                    PinMarkerEntityTo(videoCamera);
                    return;
                }

                // The marker was pinned but no longer fits the camera, so it is unpinned first and
                // then moved by base.Drag.
                if(MarkerEntity.Marker.PinnedState.IsPinned)
                {
                    UnpinMarkerEntityFrom(videoCamera);
                }
            }

            base.Drag(mouseLocation);
        }

        /// <summary>
        /// Определить возможность привязки маркера к видеокамере.
        /// </summary>
        /// <param name="videoCamera">Видеокамера, к которой необходимо привязать маркер устройства.</param>
        /// <param name="entityRect">Прямоугольник, описывающий координаты маркера устройства.</param>
        /// <returns>Состояние возможности привязки маркера к видеокамере.</returns>
        protected abstract PinnedState CanBeMarkerEntityPinned(IVideoCamera videoCamera, RectangleF entityRect);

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
