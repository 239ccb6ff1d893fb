using System;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Стратегия обработки drag&drop для маркера устройства.
    /// </summary>
    internal class DeviceNodeRepositionDragDropStrategy : IpDeviceEquipmentMarkerRepositionDragDropStrategy<IDeviceNodeMarkerEntity>
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="DeviceNodeRepositionDragDropStrategy"/>.
        /// </summary>
        /// <param name="markerEntity">Репозиционируемый маркер.</param>
        /// <param name="videoMonitorView">Монитор просмотра видео.</param>
        /// <param name="mapScene">Сцена карты.</param>
        /// <param name="mapManager">Менеджер карты.</param>
        /// <param name="finishCallback">Функция обратного вызова, вызываемая после завершения
        /// перетаскивания.</param>
        public DeviceNodeRepositionDragDropStrategy(IDeviceNodeMarkerEntity markerEntity, IVideoMonitorView videoMonitorView,
            IMapScene mapScene, IMapManager mapManager, Action finishCallback)
            : base(markerEntity, videoMonitorView, mapScene, mapManager, finishCallback)
        {

        }

        /// <summary>
        /// Обработать привязку маркера устройства к видеокамере.
        /// </summary>
        /// <param name="videoCamera">Видеокамера, к которой необходимо привязать маркер устройства.</param>
        protected override void PinMarkerEntityTo(IVideoCamera videoCamera)
        {
            //empty
        }

        /// <summary>
        /// Обработать прекращение привязки маркера устройства к видеокамере.
        /// </summary>
        /// <param name="videoCamera">Видеокамера, к которой необходимо прекратить привязку
        /// маркера устройства.</param>
        protected override void UnpinMarkerEntityFrom(IVideoCamera videoCamera)
        {
            //empty
        }
    }
}
