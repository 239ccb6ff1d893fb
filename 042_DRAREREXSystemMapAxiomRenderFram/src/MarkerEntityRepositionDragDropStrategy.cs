/*
 * Moves an existing marker by dragging it. The constructor records the marker's starting relative
 * position. Drag enter and leave toggle its visibility, and that visibility later decides the
 * outcome. A cancel restores a hidden marker to its start. A completed drop onto a video channel
 * restores the start, a drop while the marker is hidden removes it, and any other drop copies the
 * scene position to the map's marker. Both cancel and completion end by invoking the finish
 * callback.
 */
#region Using

using System;
using System.Drawing;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;

#endregion

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Стратегия перетаскивания маркеров - изменяет позицию существующих.
    /// Для добавления маркеров использовать <see cref="AddMarkerEntityDragDropStrategy{T}"/>.
    /// </summary>
    internal class MarkerEntityRepositionDragDropStrategy<T> : MarkerEntityDragDropStrategy<T>, IMarkerEntityRepositionDragDropStrategy
		where T : MarkerEntity
    {
        /// <summary>
        /// May be null; OnFinish then does nothing.
        /// </summary>
        private readonly Action _finishCallback;

        /// <summary>
        /// Позиция маркера в начале перетаскивания
        /// </summary>
        protected Vector3 InitialMarkerPosition;

        protected override Point MouseOffset
        {
            get
            {
                // The drag behavior's own offset is used when it implements IMarkerEntityDragging;
                // otherwise the base offset applies.
                if (MarkerEntity.DragBehavior is IMarkerEntityDragging markerEntityDragging)
                {
                    return markerEntityDragging.MouseOffset;
                }

                return base.MouseOffset;
            }
        }

        /// <param name="markerEntity">Перетаскиваемый маркер</param>
        /// <param name="controller">Контроллер перетаскивания</param>
        /// <param name="finishCallback">Закрытие стратегии по окончанию драг-дроп действия</param>
        public MarkerEntityRepositionDragDropStrategy(T markerEntity, ControllableMapViewController controller, Action finishCallback) : 
            base(controller)
        {
            MarkerEntity = Guard.ArgumentNotNull(markerEntity, "markerEntity");
            // Captured once, so every restore returns the marker to where it was when this
            // strategy was created.
            InitialMarkerPosition = MarkerEntity.Marker.RelativePosition;
            _finishCallback = finishCallback;
        }

        public override void Activate()
        {
            base.Activate();

            VideoMonitorView.ChannelCollection.QueryDropAcceptance += channelCollection_QueryDropAcceptance;

            VideoMonitorView.DragDropCompleted += videoMonitorView_DragDropCompleted;
            VideoMonitorView.DragDropCanceled += videoMonitorView_DragDropCanceled;
        }

        /// <summary>
        /// Removes exactly the three handlers that Activate added.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();

            VideoMonitorView.ChannelCollection.QueryDropAcceptance -= channelCollection_QueryDropAcceptance;
            VideoMonitorView.DragDropCompleted -= videoMonitorView_DragDropCompleted;
            VideoMonitorView.DragDropCanceled -= videoMonitorView_DragDropCanceled;
        }

        public virtual object GetDragDropObject()
        {
            return MarkerEntity;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // Visibility records whether the cursor is over the view; completion and cancel read
            // it later.
            MarkerEntity.IsVisible = true;
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            MarkerEntity.IsVisible = false;
        }

        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs eventArgs)
        {
            eventArgs.IsDropAcceptable = Scene.MapViewMode != MapViewMode.None && Scene.IsEnabled &&
                                         MapManager.IsEditMode && MapManager.CurrentMap != null &&
                                         IsValidDropLocation(eventArgs.Location);
        }

        /// <summary>
        /// Restores only a hidden marker, that is, one whose cursor left the view.
        /// </summary>
        protected virtual void RestoreMarker()
        {
            if (!MarkerEntity.IsVisible)
            {
                //Если мы сделали невидимым и не воспользовались, то возвратим старую позицию
                RestoreMarkerPosition();
            }
        }

        private void RestoreMarkerPosition()
        {
            //Вернуть маркер в его исходное положение
            MarkerEntity.Marker.RelativePosition = InitialMarkerPosition;
            // A restored marker is made visible again because leaving the view had hidden it.
            MarkerEntity.IsVisible = true;
        }

        /// <summary>
        /// Copies the scene marker's Position onto the map model's marker.
        /// </summary>
        protected virtual void DropMarker(IMarker marker)
        {
            //Обновление положения маркера на карте
            marker.Position = MarkerEntity.Marker.Position;
           
        }

        private void videoMonitorView_DragDropCanceled(object sender, EventArgs e)
        {
            RestoreMarker();
            OnFinish();
        }

        private void videoMonitorView_DragDropCompleted(object sender, DataEventArgs<IGraphicControl> e)
        {
            // If the map manager no longer knows this component, nothing is changed, but the
            // finish callback still runs.
            IMarker marker = MapManager.FindMarker(MarkerEntity.Marker.ComponentName);
            if (marker != null)
            {
                // Whether a channel accepts the drop at all is decided by CanAddToLayout in the
                // channel-collection handler.
                if (e.Data is IVideoChannelView)
                {
                    RestoreMarkerPosition();
                }
                else if (MarkerEntity.IsVisible == false)
                {
                    //Временный(существующий) маркер был перемещен за пределы графической области и
                    //на месте отпускания курсора мыши отсутствует управляемое графическое компонет.
                    Controller.RemoveMarker(MarkerEntity.Name);
                }
                else
                {
                    DropMarker(marker);
                }
            }
            
            // Runs on every completion path so that the owner can close this strategy.
            OnFinish();
        }

        private void channelCollection_QueryDropAcceptance(object sender, QueryDropAcceptanceEventArgs e)
        {
            e.IsDropAcceptable = MarkerEntity.CanAddToLayout;
        }

        private void OnFinish()
        {
            _finishCallback?.Invoke();
        }
    }
}
