/*
 * Drives the immersive view of a camera sector whose video is dewarped by a dewarp controller. The
 * constructor stores a target point, and enablePanomorph turns it into digital zoom parameters
 * once the controller is initialized, either at construction or on the PanomorphInitialized event.
 * That method then enables the immersive view, creates the drag behaviour and subscribes to scene
 * and mouse events. Wheel steps, clicks and drags all change _zoomParameters, and its change
 * callback pushes the same parameters to the scene camera (heading, pitch, field of view) and to
 * the controller. AdjustCamera, SetPreliminaryView, InactivateImmersionMode and Dispose
 * unsubscribe the handlers before handing over to the base class.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;

#endregion

namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    internal sealed class PanomorphImmersionState : AbstractImmersionState
    {
        /// <summary>
        /// Pixel tolerance per axis: a wheel step within 10 px of the previous wheel location
        /// reuses the stored zoom point instead of recomputing it.
        /// </summary>
        private const int MOUSE_ZOOM_JITTER = 10;

        #region Fields

        /// <summary>
        /// Given as a relative point; enablePanomorph overwrites it with the matching output-pixel
        /// point with Y flipped.
        /// </summary>
        private PointF _targetMovePoint;
        private Point _lastMouseLocation;

        private readonly IResourceManager _resourceManager;

        /// <summary>
        /// moveTo sets TargetValue while a drag writes Value directly; zoomParametersChanged is the
        /// callback handed in at construction.
        /// </summary>
        private AnimatedProperty<DigitalZoomParameters> _zoomParameters;
        /// <summary>
        /// Input-relative point computed at the last wheel step that landed at a new location.
        /// </summary>
        private PointF _zoomedPoint;
        /// <summary>
        /// Stays null until enablePanomorph runs, so it doubles as the enabled flag checked by
        /// enablePanomorph, scene_DimensionsChanged and updateCursorState.
        /// </summary>
        private PanomorphSectorDragBehavior _sectorDrag;

        #endregion

        #region Constructors

        public PanomorphImmersionState(IImmersionModeContext context, PointF targetMovePoint,
            IImmersionState prevState)
            : base(context, prevState)
        {
            _targetMovePoint = targetMovePoint;

            _resourceManager = ServiceLocator.GetInstance<IResourceManager>();

            XkratorProjection = new RectangleF(0, -1, 1, 1);
            CanShowImmesionModeExitButton = true;
            CanShowResetAdjustButton = false;
            CanShowApplyButton = false;
            CanEditImmersionLinkPoints = false;

            _zoomParameters = new AnimatedProperty<DigitalZoomParameters>(zoomParametersChanged);

            // If the controller is not ready yet, enabling waits for PanomorphInitialized. The
            // handler is still subscribed below, and the _sectorDrag guard stops a second run.
            if (panomorphWrapper.IsInitialized)
            {
                enablePanomorph();
            }

            SelectedCamera.CameraSector.PanomorphInitialized += cameraSector_PanomorphInitialized;
        }

        private void cameraSector_PanomorphInitialized(object sender, EventArgs e)
        {
            enablePanomorph();
        }

        private void enablePanomorph()
        {
            // Ensures the setup runs once even if both the constructor and the event reach it.
            if (_sectorDrag != null)
            {
                return;
            }

            // Flips Y and scales by the output video size, so (0.25, 0.8) on a 1920x1080 output
            // becomes (480, 216).
            _targetMovePoint = (PointF)Vertex.MultiplyCoords((Vertex)new PointF(_targetMovePoint.X, 1 - _targetMovePoint.Y),
                (Vertex)panomorphWrapper.Dewarp.OutputVideoSize);
            var p = panomorphWrapper.GetRelativeInputPointByOutput(_targetMovePoint);
            // Uses the controller's click zoom value, then passes the result through the same move
            // call a drag uses, with a zero offset.
            var dzp = correct(new DigitalZoomParameters(p, panomorphWrapper.GetZoomValueForPointToClick()));
            panomorphWrapper.ExecuteZoomParameters(dzp);

            SelectedCamera.CameraSector.IsPanomorphImmersiveViewEnabled = true;
            _sectorDrag = new PanomorphSectorDragBehavior(SelectedCamera.CameraSector2);
            // Must follow creation of _sectorDrag, because subscribeToEvents attaches to its
            // DragOver without a null check.
            subscribeToEvents();

            // Seeds the property so later moves start from these parameters rather than from a
            // default value.
            _zoomParameters.SetInitialValue(dzp);

            SetTargetSceneCameraParameters(getState(dzp));
            Update();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Handlers are removed and the dewarp view is reset before the base class moves the
        /// camera, so no mouse event can zoom during the handover.
        /// </summary>
        public override void AdjustCamera(bool withAnimation, CameraState state)
        {
            unsubscribeFromEvents();
            resetImmersiveView();
            base.AdjustCamera(withAnimation, state);
        }

        public override void SetPreliminaryView(bool withAnimation)
        {
            unsubscribeFromEvents();
            resetImmersiveView();
            base.SetPreliminaryView(withAnimation);
        }

        /// <summary>
        /// Unlike the two methods above, this one does not reset the immersive view here.
        /// </summary>
        public override void InactivateImmersionMode(bool withAnimation)
        {
            unsubscribeFromEvents();
            base.InactivateImmersionMode(withAnimation);
        }

        protected override void OnTransitionCompleted()
        {
            base.OnTransitionCompleted();
            updateCursorState();
        }

        #endregion

        #region Protected methods

        protected override void UpdateState()
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A zoom value of exactly π maps to the scene's default field of view; any other zoom
        /// value is used as the field of view itself.
        /// </summary>
        private CameraState getState(DigitalZoomParameters p)
        {
            var fov = p.ZoomValue == (float)Math.PI ? Scene.DefaultSceneCameraFieldOfView : p.ZoomValue;
            return Scene.GetCameraState(getOrientation(p), getPosition(), fov, Context.MapImagePlane);
        }

        private IDewarpController panomorphWrapper
        {
            get { return SelectedCamera.CameraSector.DewarpController; }
        }

        private DigitalZoomParameters correct(DigitalZoomParameters p)
        {
            return panomorphWrapper.GetDigitalZoomParametersForMove(p, Point.Empty);
        }

        /// <summary>
        /// The zoom point's X is a horizontal angle added to the camera's heading in the XY plane,
        /// and its Y is used as the pitch, with no roll.
        /// </summary>
        private Quaternion getOrientation(DigitalZoomParameters p)
        {
            var v = new Vector3(SelectedCamera.FieldOfView.Direction.AngleXY() + p.ZoomPoint.X, p.ZoomPoint.Y, 0);
            return v.ToOrientation();
        }

        protected override void UpdateByTransition()
        {
            // Animates only when the scene camera's parent node is not already at the sector
            // position.
            bool withAnimation = Scene.Camera.ParentNode.Position != getPosition();
            Transit(withAnimation);
        }

        public override void Dispose()
        {
            // The view is reset and handlers are removed before the drag behaviour is disposed.
            resetImmersiveView();
            unsubscribeFromEvents();

            if (_sectorDrag != null)
            {
                _sectorDrag.Dispose();
            }

            base.Dispose();
        }

        private Vector3 getPosition()
        {
            // The immersive camera sits at the camera sector's world position, so only its
            // orientation and field of view vary.
            return SelectedCamera.SectorEntity.ParentNode.DerivedPosition;
        }

        private void subscribeToEvents()
        {
            _sectorDrag.DragOver += sectorDrag_DragOver;
            Scene.DimensionsChanged += scene_DimensionsChanged;

            if (SelectedCamera != null)
            {
                SelectedCamera.CameraSector.Entity.ParentSceneNode.UpdatedFromParent += sectorNode_UpdatedFromParent;
                SelectedCamera.CameraSector.MouseWheel += cameraSector_MouseWheel;
                SelectedCamera.CameraSector.MouseUp += cameraSector_MouseUp;
                SelectedCamera.CameraSector.MouseMove += cameraSector_MouseMove;
                SelectedCamera.CameraSector.MouseClick += cameraSector_MouseClick;
            }
        }

        /// <summary>
        /// Also drops the PanomorphInitialized handler added by the constructor, but only while
        /// SelectedCamera is not null.
        /// </summary>
        private void unsubscribeFromEvents()
        {
            Scene.DimensionsChanged -= scene_DimensionsChanged;

            if (_sectorDrag != null)
            {
                _sectorDrag.DragOver -= sectorDrag_DragOver;
            }

            if (SelectedCamera != null)
            {
                SelectedCamera.CameraSector.Entity.ParentSceneNode.UpdatedFromParent -= sectorNode_UpdatedFromParent;
                SelectedCamera.CameraSector.MouseWheel -= cameraSector_MouseWheel;
                SelectedCamera.CameraSector.MouseUp -= cameraSector_MouseUp;
                SelectedCamera.CameraSector.MouseMove -= cameraSector_MouseMove;
                SelectedCamera.CameraSector.MouseClick -= cameraSector_MouseClick;
                SelectedCamera.CameraSector.PanomorphInitialized -= cameraSector_PanomorphInitialized;
            }
        }

        private void scene_DimensionsChanged(object sender, EventArgs e)
        {
            // Ignores resizes until the view is enabled and the controller is ready.
            if (_sectorDrag == null || !panomorphWrapper.IsInitialized)
            {
                return;
            }

            var size = Scene.SizeInPixels;
            // The output buffer is resized only for a non-empty size that differs from the current
            // output. The zoom is then re-applied, and the camera is set immediately rather than
            // animated.
            if (!size.IsEmpty && panomorphWrapper.Dewarp.OutputVideoSize != size)
            {
                SelectedCamera.CameraSector.PanomorphImmersiveViewportSize = size;
                panomorphWrapper.SetOutputBuffer(size);
            }

            var dzp = _zoomParameters.Value;
            panomorphWrapper.ExecuteZoomParameters(dzp);

            SetTargetSceneCameraParameters(getState(dzp));
            SetSceneCameraState();
        }

        private void resetImmersiveView()
        {
            Context.VideoMonitorView.SetCursor(Cursors.Default);
            if (SelectedCamera.CameraSector.PanomorphSectorState != null)
            {
                SelectedCamera.CameraSector.PanomorphSectorState.DewarpController.ResetView();
            }

            SelectedCamera.CameraSector.IsPanomorphImmersiveViewEnabled = false;
        }

        private void executeZoom(float zoomValue, Point zoomPoint)
        {
            // A wheel step at (108, 95) after one at (100, 100) is within 10 px on both axes and
            // keeps the old zoom point. A step at (112, 100) recomputes it.
            PointF? lastZoomedPoint = null;

            if (Math.Abs(zoomPoint.X - _lastMouseLocation.X) <= MOUSE_ZOOM_JITTER
                && Math.Abs(zoomPoint.Y - _lastMouseLocation.Y) <= MOUSE_ZOOM_JITTER)
            {
                lastZoomedPoint = _zoomedPoint;
            }

            // Updated on every step, so a pointer drifting up to 10 px per step keeps zooming on
            // the same point.
            _lastMouseLocation = zoomPoint;

            if (!lastZoomedPoint.HasValue)
            {
                // At a new location the point is stored and used for this and later wheel steps.
                _zoomedPoint = panomorphWrapper.GetRelativeInputPointByOutput(zoomPoint);
            }

            var p = lastZoomedPoint.HasValue ? lastZoomedPoint.Value : _zoomedPoint;
            moveTo(new DigitalZoomParameters(p, zoomValue));
        }

        /// <summary>
        /// Candidates are the steps below MaxRealFov with the first one dropped. With steps 0.5, 1,
        /// 1.5, 2, 3 and MaxRealFov 2.5, the list is 1, 1.5, 2, so a current value of 1.5 gives 1
        /// and a value of 0.5 gives 1.
        /// </summary>
        private float getPrevZoomStep(float currentZoomValue)
        {
            var zoomSteps =
                panomorphWrapper.ZoomSteps.Where(step => step < panomorphWrapper.Dewarp.MaxRealFov).Skip(1).ToList();

            int nearestZoomStep = getNearestZoomStep(currentZoomValue, zoomSteps);
            return nearestZoomStep != 0 ? zoomSteps[nearestZoomStep - 1] : zoomSteps[0];
        }

        /// <summary>
        /// Uses all steps and returns the one after the nearest, staying on the last. With the
        /// steps above, 2 gives 3 and 3 stays 3.
        /// </summary>
        private float getNextZoomStep(float currentZoomValue)
        {
            var zoomSteps = panomorphWrapper.ZoomSteps.ToList();

            int nearestZoomStep = getNearestZoomStep(currentZoomValue, zoomSteps);
            return nearestZoomStep != zoomSteps.Count - 1
                ? zoomSteps[nearestZoomStep + 1]
                : zoomSteps[zoomSteps.Count - 1];
        }

        /// <summary>
        /// Linear scan in which the strict comparison makes the earliest step win a tie; an empty
        /// list yields index 0.
        /// </summary>
        private int getNearestZoomStep(float zoomValue, List<float> zoomSteps)
        {
            int res = 0;
            float min = int.MaxValue;

            for (int i = 0; i < zoomSteps.Count; i++)
            {
                float d = Math.Abs(zoomSteps[i] - zoomValue);
                if (d < min)
                {
                    min = d;
                    res = i;
                }
            }

            return res;
        }

        /// <summary>
        /// Recomputes the state only when the sector node's new derived position differs from the
        /// current one.
        /// </summary>
        private void sectorNode_UpdatedFromParent(Vector3 derivedPosition, Quaternion derivedOrientation, Vector3 derivedScale)
        {
            if (getPosition() != derivedPosition)
            {
                Update();
            }
        }

        private void cameraSector_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            updateCursorState();
        }

        private void cameraSector_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            updateCursorState();
        }

        private void cameraSector_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            // Steps from the pending target rather than the current value, so fast wheel steps
            // keep advancing even while a move is still under way.
            float currentZoomValue = _zoomParameters.TargetValue.ZoomValue;
            float zoomValue = e.Delta > 0
                ? getNextZoomStep(currentZoomValue)
                : getPrevZoomStep(currentZoomValue);

            executeZoom(zoomValue, e.Location);

            e.Trapped = true;
        }

        /// <summary>
        /// Shows the default cursor during a scene transition or when the mouse is outside the
        /// view. Before the drag behaviour exists, the cursor is left unchanged; after that it
        /// shows the drag hand while dragging and the hand otherwise.
        /// </summary>
        private void updateCursorState()
        {
            Cursor cursor;

            if (Scene.IsStateTransitionInProgress ||
                !Context.VideoMonitorView.GetRootPane().ContainsMouse(Context.VideoMonitorView))
            {
                cursor = Cursors.Default;
            }
            else
            {
                if (_sectorDrag == null)
                {
                    return;
                }

                cursor = _sectorDrag.IsDragStarted ? _resourceManager.Cursors.DragHand : _resourceManager.Cursors.Hand;
            }

            Context.VideoMonitorView.SetCursor(cursor);
        }

        private void sectorDrag_DragOver(object sender, DataEventArgs<Point> e)
        {
            // Writes Value, not TargetValue, so the view follows the drag offset directly.
            _zoomParameters.Value = panomorphWrapper.GetDigitalZoomParametersForMove(_zoomParameters.Value, e.Data);
        }

        private void cameraSector_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            var p = panomorphWrapper.GetRelativeInputPointByOutput(e.Location);
            // A click recentres on the clicked point at the controller's real field of view.
            moveTo(new DigitalZoomParameters(p, panomorphWrapper.Dewarp.RealFov));
        }

        private void moveTo(DigitalZoomParameters p)
        {
            p = correct(p);
            // Wraps the heading so it moves the short way: going from X = 3.0 to -3.0 gives a =
            // -6.0, and since |a| > π, X becomes -3.0 + 2π ≈ 3.28.
            var a = p.ZoomPoint.X - _zoomParameters.Value.ZoomPoint.X;
            if (Math.Abs(a) > Math.PI)
            {
                var point = p.ZoomPoint;
                point.X -= (float)(Math.PI * 2 * Math.Sign(a));
                p = new DigitalZoomParameters(point, p.ZoomValue);
            }

            _zoomParameters.TargetValue = p;
        }

        private void zoomParametersChanged()
        {
            // Changes before initialization are ignored. After it, the camera and the controller
            // always receive the same Value.
            if (panomorphWrapper.IsInitialized)
            {
                SetTargetSceneCameraParameters(getState(_zoomParameters.Value));
                SetSceneCameraState();
                panomorphWrapper.ExecuteZoomParameters(_zoomParameters.Value);
            }
        }

        #endregion
    }
}
