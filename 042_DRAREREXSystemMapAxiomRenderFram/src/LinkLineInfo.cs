/*
 * Shows a timed, animated line joining a selected video channel or tree item on the video monitor
 * to its marker on the map. SetSelectingArea stores the object and its name and starts the
 * animation timer. Each tick invalidates the top layer so that Draw, called while rendering,
 * computes the line's points and has the map scene draw it whenever canDraw allows. The animation
 * stops on SetSelectingAreaUndefined, called directly or by the timer once the scene's link line
 * animation time has elapsed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Axiom.Math;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controls.Monitor;
using System.Linq;
using Marker = DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntity;

namespace DRAREREX.System.Map.AxiomRenderFramework {
    internal class LinkLineInfo {
        private readonly MapScene _mapScene;
        private string _objectName;
        private object _obj;
        private readonly AnimationTimer _animationTimer = new AnimationTimer();

        public LinkLineInfo(MapScene mapScene) {
            _mapScene = Guard.ArgumentNotNull(mapScene, nameof(mapScene));
        }

        public LinkLineStartArea SelectingArea { get; private set; }

        public bool IsSelectingAreaUndefined() {
            return SelectingArea == LinkLineStartArea.Undefined;
        }

        private bool canDraw() {
            // Drawing needs a defined start area, a visible scene, a resolved name, no smooth zoom
            // in progress and the map-and-layout view mode.
            return !IsSelectingAreaUndefined() && _mapScene.IsVisible && !string.IsNullOrEmpty(_objectName) &&
                   !_mapScene.MapSurface.IsSmoothZoomInProgress && CorrectMode(_mapScene.MapViewMode);
        }

        public void SetSelectingArea(LinkLineStartArea selectingArea, object obj) {
            if (obj == null) return; // Иначе анимация остается и зависает - 0005398

            SelectingArea = selectingArea;
            _obj = obj;
            // The name is the key the map scene uses to find the marker; a null name blocks
            // drawing.
            _objectName = GetName(obj);

            _animationTimer.SetTimerMs(true, onTimer);
        }

        public void SetSelectingAreaUndefined() {
            SelectingArea = LinkLineStartArea.Undefined;
            _animationTimer.Stop();
            invalidate();
        }

        private static void invalidate() {
            var factory = (IGraphicControlsFactory)ServiceLocator.GetInstance<IUIControlsFactory>();
            // A missing factory or layer factory skips the repaint.
            factory?.LayerFactory?.GetTopLayer().Invalidate();
        }

        public void Draw(ControllableMapViewController controller) {
            if (controller.IsSceneReady() && canDraw()) {
                _mapScene.DrawAnimatedLinkLine(getPoints(controller), _objectName);
            }
        }

        /// <summary>
        /// Tree items resolve through their data recursively; null and unrecognised objects give
        /// null.
        /// </summary>
        public static string GetName(object obj) {
            switch (obj) {
                case IVideoChannel channel: return channel.Camera?.Name;
                case INamedComponent component: return component.Name;
                case IProgrammingObject programmingObject: return programmingObject.Guid;
                case TreeItem treeItem: return GetName(treeItem.Data);
                default: return null;
            }
        }

        public static bool CorrectMode(MapViewMode mode) {
            return mode == MapViewMode.MapAndLayout;
        }

        private void onTimer(TimeSpan span) {
            // Stops the animation once the elapsed time reaches the configured animation time; the
            // final invalidate clears the line.
            if (IsSelectingAreaUndefined() || span.TotalMilliseconds >= _mapScene.AnimationSettings.LinkLineAnimationTime) {
                SetSelectingAreaUndefined();
            }

            invalidate();
        }

        /// <summary>
        /// A channel gives one start point, and a tree item gives its panel's bottom-left and
        /// bottom-right corners in monitor coordinates. The marker point, found from the last of
        /// these, is appended. The points are reversed when the selection started on the map. Any
        /// empty point yields an empty array; otherwise the points are converted to the monitor's
        /// parent coordinates.
        /// </summary>
        private Point[] getPoints(ControllableMapViewController controller) {
            var videoMonitorView = controller.VideoMonitorView;
            bool result;
            var points = new List<Point>();

            switch (_obj) {
                case IVideoChannel channel:
                    points.Add(videoMonitorView.GetLinkPointOfChannel(channel));
                    break;
                case TreeItem treeItem: {
                    var panel = treeItem.Panel;
                    points.Add(panel.ClientPointToClient(videoMonitorView, new Point(0, panel.Height)));
                    points.Add(panel.ClientPointToClient(videoMonitorView, (Point)panel.Size));
                    break;
                }
            }

            points.Add(_mapScene.GetLinkPointOfMarker(points.Last(), _objectName));

            if (SelectingArea == LinkLineStartArea.Map) points.Reverse();
            result = points.All(point => !point.IsEmpty);

            return (!result)
                ? new Point[0]
                : points.Select(p => videoMonitorView.ClientPointToParent(p)).ToArray();
        }
    }
}
