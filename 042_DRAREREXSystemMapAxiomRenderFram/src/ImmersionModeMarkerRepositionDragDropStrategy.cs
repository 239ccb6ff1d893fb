using System;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Стратегия репозиционирования маркера для сцены с "высокой" иммерсией.
    /// </summary>
    internal class ImmersionModeMarkerRepositionDragDropStrategy : MarkerEntityRepositionDragDropStrategy<IImmersionModeMarkerEntity>
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="ImmersionModeMarkerRepositionDragDropStrategy"/>.
        /// </summary>
        /// <param name="markerEntity">Репозиционируемый маркер.</param>
        /// <param name="videoMonitorView">Монитор просмотра видео.</param>
        /// <param name="mapScene">Сцена карты.</param>
        /// <param name="mapManager">Менеджер карты.</param>
        /// <param name="finishCallback">Функция обратного вызова, вызываемая после завершения
        /// перетаскивания.</param>
        public ImmersionModeMarkerRepositionDragDropStrategy(IImmersionModeMarkerEntity markerEntity, IVideoMonitorView videoMonitorView,
            IMapScene mapScene, IMapManager mapManager, Action finishCallback)
            : base(markerEntity, videoMonitorView, mapScene, mapManager, finishCallback)
        {
        }
    }
}
