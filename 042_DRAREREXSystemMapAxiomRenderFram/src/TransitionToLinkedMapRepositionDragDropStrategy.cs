/*
 * Drag-and-drop reposition strategy for markers that link to another map. It passes every argument
 * unchanged to the generic marker entity base class and adds no behavior, so it defines no pin or
 * unpin hooks of its own.
 */
using System;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class TransitionToLinkedMapRepositionDragDropStrategy 
        : MarkerEntityRepositionDragDropStrategy<ITransitionToLinkedMap>
    {
        public TransitionToLinkedMapRepositionDragDropStrategy(
            ITransitionToLinkedMap markerEntity,
            IVideoMonitorView videoMonitorView,
            IMapScene mapScene,
            IMapManager mapManager, Action finishCallback)
            : base(markerEntity, videoMonitorView, mapScene, mapManager, finishCallback)
        {
        }
    }
}
