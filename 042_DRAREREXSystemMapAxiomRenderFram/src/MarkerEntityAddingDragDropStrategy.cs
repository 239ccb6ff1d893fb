/*
 * Adds new markers to the map when an item is dragged onto the video monitor view. During drop
 * acceptance, the subclass turns the dragged data into (component name, parent name) pairs. If
 * every pair already has a marker, the drop is refused, SayHello(true) is called on those markers,
 * and their names are kept so that each overlay redraw draws an animated link line from the cursor
 * to them. On drag enter, a preview marker is added through the controller for each component
 * without a marker. Previews follow the cursor on drag over, are removed on leave, and are
 * committed to a map on drop. Two concrete strategies build transition-to-linked-map markers from
 * a dragged map Guid and device markers from a dragged Acfa component adapter.
 */
#region Using

using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.OpenGL;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain;

#endregion

namespace DRAREREX.System.Map.AxiomRenderFramework
{

    internal interface IAddMarkerEntityDragDropStrategy : IMarkerEntityDragDropStrategy
    {
    }

    /// <summary>
    /// Стратегия добавления маркеров.
    /// 
    /// Для перетаскивания существующих маркеров используется <see cref="MarkerEntityRepositionDragDropStrategy{T}"/>
    /// </summary>
    internal abstract class AddMarkerEntityDragDropStrategy<T> : MarkerEntityDragDropStrategy<T>, IAddMarkerEntityDragDropStrategy where T : MarkerEntity
    {
        private const bool ALLOW_MULTIPLE_OBJECTS = false;

        /// <summary>
        /// Names of already placed markers, set only when a query was refused because every
        /// requested component already has one. It is reset at the start of every query and on
        /// deactivate, and while it is non-null it drives the link-line drawing.
        /// </summary>
        private List<string> _existingNames;
        /// <summary>
        /// Cursor location of that refused query, used as the start point of every link line.
        /// </summary>
        private Point _lastMousePosition;

        /// <summary>
        /// Changes whenever the current drag ends by leave or drop, so preview markers added after
        /// that are not tracked.
        /// </summary>
        private int _dragSession;

        /// <summary>
        /// Вычисляет компонентные имена для добавляемых <see cref="MarkerEntity"/>,
        /// при необходимости, добавляет компоненты в модель.
        /// </summary>
        /// <param name="e">Параметры события начала перетаскивания</param>
        /// <returns>Пары, состоящие из имен компонентов и имен их родителя</returns>
        protected abstract IEnumerable<(string, string)> GetComponents(DragEventArgs e);

        protected AddMarkerEntityDragDropStrategy(ControllableMapViewController controller) : 
            base(controller)
        {
        }

        /// <summary>
        /// Subscriptions are paired with Deactivate; each handler added here must be removed there,
        /// or a deactivated strategy would keep reacting to drags.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            VideoMonitorView.DragOver += videoMonitorView_DragOver;
            VideoMonitorView.DragDrop += videoMonitorView_DragDrop;
            VideoMonitorView.MapOverlay.Drawn += videoMonitorView_DrawFinished;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            VideoMonitorView.DragOver -= videoMonitorView_DragOver;
            VideoMonitorView.DragDrop -= videoMonitorView_DragDrop;
            VideoMonitorView.MapOverlay.Drawn -= videoMonitorView_DrawFinished;

            // The null-conditional call skips names whose marker can no longer be found.
            _existingNames?.ForEach(name => getExistingEntity(name)?.SayHello(false));
            _existingNames = null;
        }

        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs e)
        {
            // Clearing first ensures that names from an earlier refused query never survive into
            // this one.
            _existingNames = null;
            e.IsDropAcceptable = false;
            if (Scene.MapViewMode != MapViewMode.None && MapManager.IsEditMode && Scene.IsEnabled && IsValidDropLocation(e.Location))
            {
                // The list is materialized so that the subclass's sequence is enumerated once,
                // although it is then counted and iterated several times.
                var requestComponents = GetComponents(e)?.ToList();

                if (requestComponents != null && requestComponents.Any())
                {
                    // OfType drops the nulls returned for components that have no marker yet.
                    var existingEntities = requestComponents.Select(x => x.Item1).Select(getExistingEntity).OfType<MarkerEntity>().ToList();

                    existingEntities.ForEach(entity =>
                    {
                        entity.SayHello(true);
                    });

                    // Example: two components where one already has a marker gives 1 < 2, so the
                    // drop is accepted. If both have markers, 2 < 2 is false, the drop is refused
                    // and both names are kept for link lines.
                    if (existingEntities.Count < requestComponents.Count())
                    {
                        e.IsDropAcceptable = true;
                    }
                    else
                    {
                        _existingNames = existingEntities.Select(entity => entity.Name).ToList();
                        _lastMousePosition = e.Location;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the scene entity only when the map manager also knows a marker with this
        /// component name; otherwise it returns null even if the scene holds an entity of that
        /// name.
        /// </summary>
        private MarkerEntity getExistingEntity(string componentName)
        {
            if (MapManager.FindMarker(componentName) == null)
            {
                return null;
            }
            return Scene.GetMarkerEntity(componentName);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // Previews left from an earlier drag are removed first; this also increments the
            // session, so their pending adds discard themselves.
            if (MarkerEntities.Any())
            {
                OnDragLeave(e);
            }

            int session = _dragSession;
            // A null plane means the offset cursor position lies over no map image plane, and then
            // no previews are created.
            MapImagePlane plane = Scene.TryGetMapRelativePositionForMouseLocation(OffsetToMarkerNode(e.Location), out var markerPosition);

            if (plane != null)
            {
                var requestComponents = GetComponents(e);
                // Components that already have a marker are filtered out, so only new ones get a
                // preview.
                requestComponents?.Where(component => getExistingEntity(component.Item1) == null).ForEach(async component =>
                {
                    Marker marker = CreateMarker(component.Item1, component.Item2, e);

                    // A subclass returns null when it cannot build a marker from the dragged data;
                    // that component is skipped.
                    if (marker == null)
                    {
                        return;
                    }

                    marker.RelativePosition = markerPosition;
                    
                    await Controller.AddMarkerAsync(plane, marker);
                    
                    // The preview entity is found by component name only after the controller has
                    // added it; if none is found, nothing is tracked.
                    T markerEntity = Scene.GetEntities<T>().FirstOrDefault(entity => entity.Name == marker.ComponentName);

                    if (markerEntity != null)
                    {
                        // A preview whose drag has already ended is removed instead of tracked.
                        if (session != _dragSession)
                        {
                            Controller.RemoveMarker(markerEntity.Name);
                        }
                        else
                        {
                            // Tracked entities are the ones moved on drag over, removed on leave
                            // and committed on drop.
                            MarkerEntities.Add(markerEntity);
                        }
                    }
                });
            }
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            // Every preview is removed from the map through the controller before the list is
            // cleared.
            MarkerEntities.ForEach(entity =>
            {
                Controller.RemoveMarker(entity.Name);
            });

            MarkerEntities.Clear();
            // Advancing the session makes adds still in flight from this drag remove their own
            // previews.
            _dragSession++;
        }

        private void videoMonitorView_DragOver(object sender, DragEventArgs e)
        {
            // When the cursor is over no plane, the previews keep their last position.
            if (MarkerEntities.Any())
            {
                MapImagePlane plane = Scene.TryGetMapRelativePositionForMouseLocation(OffsetToMarkerNode(e.Location), out var markerPosition);
                if (plane != null)
                {
                    MarkerEntities.ForEach(entity =>
                    {
                        entity.SetRelativePosition(plane, markerPosition);
                    });
                }
            }
        }

        private void videoMonitorView_DragDrop(object sender, DragEventArgs e)
        {
            foreach (T entity in MarkerEntities)
            {
                // With no current map, the controller creates a map that contains the marker.
                // Otherwise the marker goes to the map of the plane under the cursor, and nothing
                // is added if there is no plane.
                if (MapManager.CurrentMap == null)
                {
                    Controller.CreateMapWithMarker(entity.Marker);
                }
                else
                {
                    MapImagePlane plane = Scene.TryGetMapRelativePositionForMouseLocation(OffsetToMarkerNode(e.Location), out var markerPosition); 
                    plane?.Map.AddMarker(entity.Marker);

                }
            }

            // The list is cleared without calling RemoveMarker, so the dropped entities stay in
            // the scene as real markers.
            MarkerEntities.Clear();
            _dragSession++;
        }

        private void videoMonitorView_DrawFinished(object sender, EventArgs e)
        {
            // Runs on every overlay draw while a refused query's names are kept. Each line goes
            // from the drop point to the marker's link point, and both are converted to the
            // parent's coordinates.
            _existingNames?.ForEach(name => {
                Point pointInMapNodeCoords = Scene.GetLinkPointOfMarker(_lastMousePosition, name);
                Point globalPos = VideoMonitorView.ClientPointToParent(pointInMapNodeCoords);

                Point dropPos = VideoMonitorView.ClientPointToParent(_lastMousePosition);

                Scene.DrawAnimatedLinkLine(new[] { dropPos, globalPos }, name);
            });
        }

        protected abstract Marker CreateMarker(string componentName, string parentComponentName, DragEventArgs e);

        /// <summary>
        /// All adding strategies use the offset from the center of the transition-to-linked-map
        /// node.
        /// </summary>
        protected override Point MouseOffset => Scene.GetTransitionToLinkedMapNodeOffsetFromCenter();
    }

    /// <summary>
    /// Стратегия перетаскивания маркеров перехода к связанной схеме - добавляет маркеры этого типа из панели свойств.
    /// </summary>
    internal class TransitionToLinkedMapAddingDragDropStrategy : AddMarkerEntityDragDropStrategy<TransitionToLinkedMapMarkerEntity>
    {
        public TransitionToLinkedMapAddingDragDropStrategy(ControllableMapViewController controller) : 
            base(controller)
        {
        }

        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs eventArgs)
        {
            // The base decides first; the &= below can only withdraw acceptance.
            base.OnQueryDropAcceptance(eventArgs);
            // Data must be a boxed Guid, otherwise the unboxing cast throws.
            var mapId = (Guid)eventArgs.Data;
            // Refuses an empty Guid, a missing current map, or a link from the current map to
            // itself.
            eventArgs.IsDropAcceptable &= mapId != Guid.Empty && MapManager.CurrentMap != null && MapManager.CurrentMap.Id != mapId;
        }

        protected override IEnumerable<(string, string)> GetComponents(DragEventArgs e)
        {
            var mapId = (Guid)e.Data;
            // Returning null makes the base create no previews. Unlike the acceptance check, this
            // path does not require a current map.
            if (mapId == Guid.Empty || (MapManager.CurrentMap != null && MapManager.CurrentMap.Id == mapId))
            {
                return null;
            }

            // A single pair with a fresh Guid string as the component name and an empty parent
            // name.
            return new[] { (Guid.NewGuid().ToString(), "") };
        }

        protected override Marker CreateMarker(string componentName, string parentComponentName, DragEventArgs e)
        {
            // The zero position is replaced with the cursor position in OnDragEnter before the
            // marker is added.
            return new TransitionToLinkedMapMarker(componentName, (Guid)e.Data, Vector3.Zero);
        }
    }
    /// <summary>
    /// Менеджер перетаскивания компонент Acfa на карту и видео-сетку.
    /// </summary>
    internal class AcfaComponentDragDropStrategy : AddMarkerEntityDragDropStrategy<DeviceNodeMarkerEntity>
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public AcfaComponentDragDropStrategy(ControllableMapViewController controller) : base(controller)
        {
        }

        protected override IEnumerable<(string, string)> GetComponents(DragEventArgs e)
        {
            var acfaComponent = (IAcfaComponentAdapter)e.Data;
            // The component's name serves as both the component name and the parent name.
            return new[] { (acfaComponent.Name, acfaComponent.Name) };
        }

        protected override Marker CreateMarker(string componentName, string parentComponentName, DragEventArgs e)
        {
            // The as-cast yields null for any other data type, which makes OnDragEnter skip the
            // component.
            var component = e.Data as IAcfaComponentAdapter;
            if (component == null)
            {
                return null;
            }

            return new DeviceNodeMarker(componentName, component.Domain);
        }
    }
}
