/*
 * Draws a camera's field of view on the map as a fan-shaped mesh, with three drag handles (both
 * arc ends and the arc middle) for editing its angle and direction. The mesh normally uses a flat
 * color material named from the base material plus the background color. When video data is set
 * and the angle is almost a full circle, a PanomorphSectorState is created, and once it reports
 * panomorph support its material replaces the color one. With the immersive view on, vertices and
 * a triangle strip come from that state instead of the fan. Changes to FieldOfView, VideoData or
 * the immersive flag go through updateMaterial, recreateSectorMesh and setLocalTransform, and the
 * last also moves the handles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using Utility = Axiom.Math.Utility;
    internal class CameraSector : SpriteBase, ICameraSector, IUIAHelpTextSupport
    {
        private const string BASE_MATERIAL_NAME = "FieldOfView";
        /// <summary>
        /// Tolerance in radians around 2π: any angle from about 6.08 to 6.48 counts as almost a
        /// full circle.
        /// </summary>
        private const float FULL_CIRCLE_ACCURACY = 0.2f;
        /// <summary>
        /// Number of fan triangles: GenerateVertices emits 51 arc points plus the origin, and
        /// CreateIndexBuffer emits 50 triangles over them.
        /// </summary>
        private const int SECTOR_ACCURACY = 50;

        public const string CAMERA_SECTOR_CHANGE_BUTTON_SKIN_ID = "{A1A5A7AB-9C4D-4237-BDD9-0C3C523D0877}";
        public const string CAMERA_SECTOR_CHANGE_DIRECTION_BUTTON_SKIN_ID = "{19DF8248-158D-4436-BC78-49F1680CC7C8}";

        /// <summary>
        /// Compared against the squared direction length in IsFovRadiusCorrect; since 1 squared is
        /// 1, this is the same as requiring a radius of at least 1.
        /// </summary>
        private const int MINIMAL_SECTOR_RADIUS = 1;
        private const int SQUARED_MINIMAL_SECTOR_RADIUS = 1;

        /// <summary>
        /// All three groups are RenderQueueGroupID.One, so the assignments that switch between them
        /// keep the sector in the same queue.
        /// </summary>
        private const RenderQueueGroupID VIDEO_MATERIAL_RENDER_QUEUE_GROUP = RenderQueueGroupID.One;
        private const RenderQueueGroupID COLOR_MATERIAL_RENDER_QUEUE_GROUP = RenderQueueGroupID.One;
        private const RenderQueueGroupID PANOMORPH_IMMERSIVE_VIEW_RENDER_QUEUE_GROUP = RenderQueueGroupID.One;

        private ColorEx _backgroundColor;

        private FieldOfView _fieldOfView;
        private bool _isEditable;

        private CameraSectorChangeButton _leftCameraSectorChangeButton;
        private CameraSectorChangeButton _rightCameraSectorChangeButton;
        private CameraSectorDirectionChangeButton _cameraSectorDirectionChangeButton;

        private IVideoData _videoData;
        private bool _isPanomorphViewEnabled;
        private SizeF _panomorphImmersiveViewportSize;
        /// <summary>
        /// Set once the handles have been given skins, tooltips and drag behaviours;
        /// removeSectorChangeButtons unsubscribes from DragStopped only when this is true, because
        /// before that this class has assigned no DragBehavior.
        /// </summary>
        private bool _changeButtonsInitilized;

        public VideoCameraMarkerEntity Camera { get; }

        /// <summary>
        /// Handles are created first so that setLocalTransform can position them; the entity always
        /// starts with the color material, and video material comes only later through VideoData.
        /// </summary>
        public CameraSector(MapScene scene, VideoCameraMarkerEntity camera, FieldOfView fieldOfView,
            ColorEx backgroundColor)
            : base(scene)
        {
            Camera = camera;
            _backgroundColor = backgroundColor;
            _fieldOfView = fieldOfView;

            createCameraSectorChangeButtons();
            CreateEntity(selectColorMaterial(), COLOR_MATERIAL_RENDER_QUEUE_GROUP);
            setLocalTransform();
            Scene.VideoTransparencyChanged += scene_VideoTransparencyChanged;
        }

        public FieldOfView FieldOfView
        {
            get { return _fieldOfView; }
            set
            {
                // An equal value returns early, so no material rebuild and no FieldOfViewChanged
                // event.
                if (_fieldOfView.Equals(value))
                    return;

                _fieldOfView = value;
                updateMaterial();
                this.Call(FieldOfViewChanged);
            }
        }

        public bool IsFieldOfViewAlmostFullCircle
        {
            // Example: an angle of 6.2 gives |6.2 − 6.283| ≈ 0.083, which is within 0.2, so the
            // result is true.
            get { return Math.Abs(FieldOfView.Angle - 2 * Math.PI) <= FULL_CIRCLE_ACCURACY; }
        }

        public event EventHandler FieldOfViewChanged;
        public event EventHandler EditableChanged;
        public event EventHandler PanomorphActivated;
        public event EventHandler PanomorphDeactivated;
        public event EventHandler PanomorphInitialized;

        /// <summary>
        /// Applies fov only when its radius passes the check, otherwise returns false and leaves
        /// the current field of view untouched. With swapButtons the left and right handle objects
        /// trade places, so the one that was at −half angle now sits at +half angle.
        /// </summary>
        public bool SetFieldOfView(FieldOfView fov, bool swapButtons)
        {
            // Only the direction length is checked; the new angle is passed in but not tested.
            if (isNewFovCorrect(fov.Angle, fov.Direction))
            {
                FieldOfView = fov;
                if (swapButtons)
                {
                    swapSectorChangeButtons();
                }
                return true;
            }

            return false;
        }

        public IDewarpController DewarpController
        {
            get { return PanomorphSectorState?.DewarpController; }
        }

        public IPanomorphSectorState PanomorphSectorState { get; private set; }

        public ColorEx BackgroundColor
        {
            get { return _backgroundColor; }
            // Without panomorph state the new color's material is applied at once; with state
            // present the color takes effect only when fallbackToColorMaterial runs later.
            set
            {
                _backgroundColor = value;

                if (PanomorphSectorState == null)
                {
                    setColorMaterial();
                }
            }
        }

        public event EventHandler SectorChangeButtonDragStopped;

        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                if (_isEditable == value)
                    return;
                _isEditable = value;
                setChangeButtonsVisibility();
                this.Call(EditableChanged);
            }
        }

        public bool IsPanomorphSupported
        {
            get
            {
                var state = PanomorphSectorState;
                return state != null && state.IsPanomorphSupported;
            }
        }

        public bool IsPanomorphImmersiveViewEnabled
        {
            get { return _isPanomorphViewEnabled; }
            // With no panomorph state, or with one that lacks support, the flag is forced to false
            // whatever value was asked for, and PanomorphImmersiveViewEnablementChanged is still
            // raised. Otherwise a real change rebuilds the mesh from the state's vertices and
            // moves the sector out along local z by the radius.
            set
            {
                if (PanomorphSectorState == null)
                {
                    setPanomorphImmersiveViewEnabled(false);
                    return;
                }
                if (!PanomorphSectorState.IsPanomorphSupported)
                {
                    Log.Error("Try to set panomorph view for camera without support of panomorph.");
                    setPanomorphImmersiveViewEnabled(false);
                    return;
                }
                if (_isPanomorphViewEnabled == value)
                {
                    return;
                }

                setPanomorphImmersiveViewEnabled(value);

                RenderQueueGroup = _isPanomorphViewEnabled ? PANOMORPH_IMMERSIVE_VIEW_RENDER_QUEUE_GROUP : COLOR_MATERIAL_RENDER_QUEUE_GROUP;

                recreateSectorMesh();
                setLocalTransform();
            }
        }

        public SizeF PanomorphImmersiveViewportSize
        {
            get { return _panomorphImmersiveViewportSize; }
            set
            {
                if (_panomorphImmersiveViewportSize.Equals(value))
                {
                    return;
                }

                _panomorphImmersiveViewportSize = value;

                this.Call(PanomorphImmersiveViewportSizeChanged);
            }
        }

        public bool IsSelected
        {
            get { return Camera.IsSelected; }
        }

        private int VertexCount
        {
            // The + binds tighter than ??, so the fallback is 52: one origin plus 51 arc vertices.
            // It only sizes the vertex list's initial capacity.
            get { return PanomorphSectorState?.Vertexes?.Count ?? 2 + 50; }
        }

        public IVideoData VideoData
        {
            get { return _videoData; }
            set
            {
                _videoData = value;
                if (!IsDisposed)
                {
                    updateMaterial();
                }
            }
        }

        public event EventHandler PanomorphImmersiveViewEnablementChanged;
        public event EventHandler PanomorphImmersiveViewportSizeChanged;

        private void swapSectorChangeButtons()
        {
            // Swaps the references, not the positions, then repositions so each object moves to
            // the side its field now stands for.
            MathHelper.Swap(ref _leftCameraSectorChangeButton, ref _rightCameraSectorChangeButton);
            updatePositionOfChangeButtons();
        }

        /// <summary>
        /// Three points in order: the left arc end, the arc middle and the right arc end.
        /// </summary>
        public IEnumerable<Vector3> GetArcVertices()
        {
            return new[]
            {
                _leftCameraSectorChangeButton.GetCorrectedPosition(),
                _cameraSectorDirectionChangeButton.GetCorrectedPosition(),
                _rightCameraSectorChangeButton.GetCorrectedPosition()
            };
        }

        private bool isNewFovCorrect(float newAngle, Vector3 newDirection)
        {
            return IsFovRadiusCorrect(newDirection);
        }

        public bool IsFovRadiusCorrect(Vector3 radius)
        {
            // Example: a direction of length 0.5 has squared length 0.25, which is below 1, so it
            // is rejected.
            return radius.LengthSquared >= MINIMAL_SECTOR_RADIUS;
        }

        /// <summary>
        /// Flat mode builds a triangle list fanning around vertex 0: (0,1,2), (0,2,3) … (0,50,51),
        /// 150 indices in all. Immersive mode takes the state's indices as a triangle strip. The
        /// same indices are copied into BoundingArea.
        /// </summary>
        protected override void CreateIndexBuffer(Mesh mesh)
        {
            var indexes = IsPanomorphImmersiveViewEnabled
                ? PanomorphSectorState.Indexes
                : Enumerable
                    .Range(0, SECTOR_ACCURACY)
                    .SelectMany(index => new[] { 0, index + 1, index + 2 });


            BoundingArea.Indices = indexes.ToArray();

            mesh.SetSubmesh(
                index: 0, 
                indices: indexes,
                primitiveType: IsPanomorphImmersiveViewEnabled ? OperationType.TriangleStrip : OperationType.TriangleList
            );
        }

        protected override SceneEntityNameGenerator CreateNameGenerator()
        {
            return new SceneEntityNameGenerator(GetType().Name, Camera.Name, Camera.Name);
        }

        /// <summary>
        /// Managed teardown detaches from the scene event, disposes the panomorph state (raising
        /// PanomorphDeactivated if one existed) and disposes the handles. The base dispose runs in
        /// every case.
        /// </summary>
        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed)
            {
                if (disposeManagedResources)
                {
                    Scene.VideoTransparencyChanged -= scene_VideoTransparencyChanged;

                    destroyVideoMaterial();
                    removeSectorChangeButtons();
                    _videoData = null;
                }
            }

            base.dispose(disposeManagedResources);
        }

        public override void Resize(SizeF newSize, bool force)
        {
            base.Resize(newSize, force);

            setLocalTransform();
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Handles become children of this sector's node, so they follow its transform; they
            // are positioned after attaching.
            _leftCameraSectorChangeButton.AttachTo(this);
            _rightCameraSectorChangeButton.AttachTo(this);
            _cameraSectorDirectionChangeButton.AttachTo(this);
            updatePositionOfChangeButtons();
        }

        protected override void OnVisibleChanged()
        {
            // The panomorph state is enabled only while the sector is visible.
            if (PanomorphSectorState != null)
            {
                PanomorphSectorState.IsEnabled = IsVisible;
            }

            setChangeButtonsVisibility();
            base.OnVisibleChanged();
        }

        protected override void OnEnabledChanged()
        {
            setChangeButtonsEnablement();
            base.OnEnabledChanged();
        }

        /// <summary>
        /// In immersive view the hit shape is a sphere centred on the node with the sector radius.
        /// Otherwise the ray must hit the plane and then fall inside the sector wedge.
        /// </summary>
        public override IntersectResult IntersectsWith(Ray ray)
        {
            if (IsPanomorphImmersiveViewEnabled && Entity != null && Node != null)
            {
                var sphere = new Sphere(Node.DerivedPosition, FieldOfView.Direction.Length);
                return Utility.Intersects(ray, sphere);
            }

            var result = Utility.Intersects(ray, Plane);
            result.Hit = intersectsWithSector(result, ray);
            return result;
        }

        /// <summary>
        /// The hit point is taken into sector-local space, where the sector axis is +Y. It counts
        /// when it lies within the radius and its angle from +Y is at most half the field angle,
        /// tested as a dot product against cos(angle/2). Example: angle π/2 gives cos(π/4) ≈ 0.707,
        /// so a point at (1,1) lies exactly on the edge. For an angle of 2π the cosine is −1, so
        /// every point within the radius hits.
        /// </summary>
        private bool intersectsWithSector(IntersectResult result, Ray ray)
        {
            if (!result.Hit || Node == null)
                return false;
            var localRelativePosition = ToRelativePosition(ray.GetPoint(result.Distance));
            if (localRelativePosition.LengthSquared <= FieldOfView.Direction.LengthSquared)
                return localRelativePosition.ToNormalized().Dot(Vector3.UnitY) >= Math.Cos(FieldOfView.Angle / 2);
            return false;
        }

        private void recreateSectorMesh()
        {
            // The current material name is kept and set again after the mesh swap, so the new mesh
            // keeps the material in use.
            var materialName = Material;
            Entity.Mesh = CreateMesh();
            Entity.MaterialName = materialName;
            UpdateGeometry();
        }

        private void setColorMaterial()
        {
            SetMaterial(selectColorMaterial());
            RenderQueueGroup = COLOR_MATERIAL_RENDER_QUEUE_GROUP;
        }

        private string selectColorMaterial()
        {
            // One material exists per distinct background color: the name is the base name plus
            // the color's string form, created on first use and then found in MaterialManager.
            var currMaterialName = BASE_MATERIAL_NAME + BackgroundColor;
            if (!MaterialManager.Instance.ResourceExists(currMaterialName))
            {
                createColorMaterial(currMaterialName);
            }
            return currMaterialName;
        }

        private void createColorMaterial(string materialName)
        {
            // Clones the base material under the new name and edits texture unit 0 of its pass.
            // Color blends between the manual background color and the texture by the texture's
            // alpha. Alpha blends the same way, between the background alpha and 1.0.
            var fovMaterial = ((Material)MaterialManager.Instance[BASE_MATERIAL_NAME]).Clone(materialName).GetPass();
            var textureUnitState = fovMaterial.GetTextureUnitState(index: 0);
            textureUnitState.SetColorOperationEx(LayerBlendOperationEx.BlendTextureAlpha, LayerBlendSource.Manual, LayerBlendSource.Texture,
                BackgroundColor);
            textureUnitState.SetAlphaOperation(
                op: LayerBlendOperationEx.BlendTextureAlpha,
                source1: LayerBlendSource.Manual,
                source2: LayerBlendSource.Texture,
                arg1: BackgroundColor.a,
                arg2: 1.0f
            );
        }

        protected override SizeF GetPreferredSize(SizeF proposedSize)
        {
            // The size is derived only from the field of view; the proposed size is ignored.
            return getSizeFromFieldOfView();
        }

        private void updateMaterial()
        {
            // Video data plus an almost-full angle selects the video path, which creates or
            // updates the panomorph state. Otherwise an existing state is torn down and the color
            // material comes back. With neither, the current color material stays, and the size is
            // refreshed in every case.
            if (_videoData != null && IsFieldOfViewAlmostFullCircle)
            {
                setVideoMaterial();
            }
            else if (PanomorphSectorState != null)
            {
                fallbackToColorMaterial();
            }

            UpdateSize(true);
        }

        /// <summary>
        /// Order matters: destroying the state first clears the immersive flag, so
        /// recreateSectorMesh builds the flat fan and setLocalTransform puts z back to 0 before the
        /// color material is set.
        /// </summary>
        private void fallbackToColorMaterial()
        {
            destroyVideoMaterial();

            recreateSectorMesh();
            setLocalTransform();
            setColorMaterial();
        }

        private void destroyVideoMaterial()
        {
            // With no state there is nothing to tear down and PanomorphDeactivated is not raised.
            if (PanomorphSectorState == null)
                return;
            
            // Handlers are detached before Dispose, so no callbacks arrive for a disposed state.
            PanomorphSectorState.PanomorphSupportUpdated -= panomorphSectorState_PanomorphSupportUpdated;
            PanomorphSectorState.DewarpController.InitializationCompleted -= dewarpController_InitializationCompleted;
            PanomorphSectorState.Dispose();
            PanomorphSectorState = null;
            if (_isPanomorphViewEnabled)
                setPanomorphImmersiveViewEnabled(false);
            this.Call(PanomorphDeactivated);
        }

        /// <summary>
        /// The first call creates the state and subscribes to it; later calls only pass on new
        /// video data. The panomorph material itself is applied only when PanomorphSupportUpdated
        /// reports support. Scene transparency is copied on every call.
        /// </summary>
        private void setVideoMaterial()
        {
            if (PanomorphSectorState == null)
            {
                PanomorphSectorState = new PanomorphSectorState(Scene, _videoData, this);
                PanomorphSectorState.PanomorphSupportUpdated += panomorphSectorState_PanomorphSupportUpdated;
                PanomorphSectorState.DewarpController.InitializationCompleted += dewarpController_InitializationCompleted;
                PanomorphSectorState.IsEnabled = IsVisible;
                RenderQueueGroup = VIDEO_MATERIAL_RENDER_QUEUE_GROUP;
            }
            else
            {
                PanomorphSectorState.VideoData = _videoData;
            }

            PanomorphSectorState.Transparency = (float)Scene.VideoTransparency;
        }

        private void panomorphSectorState_PanomorphSupportUpdated(object sender, EventArgs e)
        {
            // A state that turns out unsupported is dropped and the color fan comes back.
            if (!PanomorphSectorState.IsPanomorphSupported)
            {
                fallbackToColorMaterial();
                return;
            }

            SetMaterial(PanomorphSectorState.MaterialName);
            this.Call(PanomorphActivated);
        }

        private void dewarpController_InitializationCompleted(object sender, EventArgs e)
        {
            this.Call(PanomorphInitialized);
        }

        /// <summary>
        /// The viewport size is reset to empty only on a real change, and through the field, so
        /// PanomorphImmersiveViewportSizeChanged is not raised. The enablement event fires on every
        /// call, even with no change.
        /// </summary>
        private void setPanomorphImmersiveViewEnabled(bool isEnabled)
        {
            if (_isPanomorphViewEnabled != isEnabled)
            {
                _panomorphImmersiveViewportSize = SizeF.Empty;
            }

            _isPanomorphViewEnabled = isEnabled;
            this.Call(PanomorphImmersiveViewEnablementChanged);
        }

        private void setLocalTransform()
        {
            // Rotates the sector's up vector onto the field direction. In immersive view the
            // sector is also shifted along local z by the radius.
            var rotationTo = UpVector.GetRotationTo(FieldOfView.Direction);
            var localPosition = new Vector3(0, 0, !IsPanomorphImmersiveViewEnabled ? 0 : FieldOfView.Direction.Length);
            SetLocalTransform(localPosition, Vector3.UnitScale, rotationTo);
            updatePositionOfChangeButtons();
        }

        private void updatePositionOfChangeButtons()
        {
            // Handles sit on the arc at −half angle, +half angle and 0. Example: angle π/2 and
            // radius 10 put them at −π/4, π/4 and 0, all at distance 10.
            var radius = (float)FieldOfView.Direction.Length;
            var halfAngle = FieldOfView.Angle / 2;
            _leftCameraSectorChangeButton?.SetPosition(radius, -halfAngle);
            _rightCameraSectorChangeButton?.SetPosition(radius, halfAngle);
            _cameraSectorDirectionChangeButton?.SetPosition(radius, 0);
        }

        /// <summary>
        /// Below π the width is the chord 2r·sin(angle/2) and the depth is r. Example: π/3 and r =
        /// 10 give 10 by 10. From π up, the width is 2r and the depth grows past r. Example: 3π/2
        /// gives 20 by about 17.07, and 2π gives 20 by 20.
        /// </summary>
        private SizeF getSizeFromFieldOfView()
        {
            var radius = (float)FieldOfView.Direction.Length;
            float width, depth;
            if (FieldOfView.Angle < Math.PI)
            {
                width = radius * (float)Math.Sin(FieldOfView.Angle / 2) * 2;
                depth = radius;
            }
            else
            {
                width = radius * 2;
                depth = radius * (float)Math.Sin((FieldOfView.Angle - Math.PI) / 2) + radius;
            }
            return new SizeF(width, depth);
        }

        protected override IEnumerable<Vertex3> GenerateVertices()
        {
            // The immersive view uses the state's position and texture-coordinate pairs as they
            // are.
            if (IsPanomorphImmersiveViewEnabled)
                return PanomorphSectorState.Vertexes
                    .Select(pair => new Vertex3(pair.First, pair.Second, DEFAULT_COLOR));

            // Flat mode: the origin sits at texture centre (0.5, 0.5), and 51 arc points run from
            // −arcAngle to +arcAngle. Angle 0 lies on +Y because x uses sine and y uses cosine.
            // Texture coordinates map the unit circle into [0,1], and FlipTextureY chooses the v
            // direction.
            var radius = (float)_fieldOfView.Direction.Length;
            var vertices = new List<Vertex3>(VertexCount)
            {
                // Origin
                new Vertex3(Vector3.Zero, new Vector2(0.5f, 0.5f), DEFAULT_COLOR)
            };
            // An almost-full angle snaps to exactly ±π, so the first and last arc points meet and
            // the fan closes with no gap. Example: 6.2 radians would otherwise leave about 0.083
            // uncovered.
            var arcAngle = IsFieldOfViewAlmostFullCircle
                ? Math.PI
                : FieldOfView.Angle / 2;
            var rotationStep = 2 * arcAngle / SECTOR_ACCURACY;
            for (var i = 0; i <= SECTOR_ACCURACY; i++)
            {
                var angle = -arcAngle + i * rotationStep;
                var c = Math.Cos(angle);
                var s = Math.Sin(angle);
                var s2 = 0.5 + s * 0.5;
                var c2 = 0.5 + c * 0.5;
                c2 = FlipTextureY ? c2 : 1 - c2;
                var x = s * radius;
                var y = c * radius;
                vertices.Add(new Vertex3(new Vector3(x, y, 0), new Vector2(s2, c2), DEFAULT_COLOR));
            }
            return vertices;
        }

        private void createCameraSectorChangeButtons()
        {
            _leftCameraSectorChangeButton = new CameraSectorChangeButton(Scene);
            _rightCameraSectorChangeButton = new CameraSectorChangeButton(Scene);
            _cameraSectorDirectionChangeButton = new CameraSectorDirectionChangeButton(Scene);

            // Handles stay hidden until the sector is both editable and visible.
            _leftCameraSectorChangeButton.IsVisible = false;
            _rightCameraSectorChangeButton.IsVisible = false;
            _cameraSectorDirectionChangeButton.IsVisible = false;
        }

        private void removeSectorChangeButtons()
        {
            // Unsubscribing only after setup avoids touching a DragBehavior this class never set;
            // the handles are disposed either way.
            if (_changeButtonsInitilized)
            {
                unsubscribeButton(_leftCameraSectorChangeButton);
                unsubscribeButton(_rightCameraSectorChangeButton);
                unsubscribeButton(_cameraSectorDirectionChangeButton);
            }

            _leftCameraSectorChangeButton.Dispose();
            _rightCameraSectorChangeButton.Dispose();
            _cameraSectorDirectionChangeButton.Dispose();
        }

        private void setupButton(BaseChangeButton button, string skinId, string tooltip, IDragBehavior drag)
        {
            // Every handle's behaviour reports to the same DragStopped handler.
            button.DragBehavior = drag;
            button.DragBehavior.DragStopped += sectorChangeButtonDragBehavior_DragStopped;
            button.SetSkin(skinId);
            button.ToolTipInfo.Title = tooltip;
        }

        private void sectorChangeButtonDragBehavior_DragStopped(object sender, DataEventArgs<ISceneEntity> e)
        {
            // Once a drag ends, an almost-full angle snaps to exactly 2π with the same direction.
            // The setter then picks the material before SectorChangeButtonDragStopped is raised.
            if (IsFieldOfViewAlmostFullCircle)
            {
                FieldOfView = new FieldOfView
                {
                    Angle = (float)(2 * Math.PI),
                    Direction = FieldOfView.Direction
                };
            }

            this.Call(SectorChangeButtonDragStopped);
        }

        private void setChangeButtonsVisibility()
        {
            // Skins, tooltips and drag behaviours are set only the first time the sector is both
            // editable and visible, and just once; later calls only toggle visibility.
            var isVisible = IsEditable && IsVisible;
            if (isVisible && !_changeButtonsInitilized)
            {
                setupButton(_leftCameraSectorChangeButton, CAMERA_SECTOR_CHANGE_BUTTON_SKIN_ID,
                    StringResources.CameraSectorChangeButton_ToolTipTitle,
                    new CameraSectorChangeByDragging(_leftCameraSectorChangeButton, this));
                setupButton(_rightCameraSectorChangeButton, CAMERA_SECTOR_CHANGE_BUTTON_SKIN_ID,
                    StringResources.CameraSectorChangeButton_ToolTipTitle,
                    new CameraSectorChangeByDragging(_rightCameraSectorChangeButton, this));
                setupButton(_cameraSectorDirectionChangeButton, CAMERA_SECTOR_CHANGE_DIRECTION_BUTTON_SKIN_ID,
                    StringResources.CameraSectorChangeButton_DirectionChange_ToolTipTitle,
                    new CameraSectorDirectionChangeByDragging(_cameraSectorDirectionChangeButton, this));
                _changeButtonsInitilized = true;
            }

            _leftCameraSectorChangeButton.IsVisible = isVisible;
            _rightCameraSectorChangeButton.IsVisible = isVisible;
            _cameraSectorDirectionChangeButton.IsVisible = isVisible;
        }

        private void setChangeButtonsEnablement()
        {
            // Handle enablement mirrors the sector's own.
            _leftCameraSectorChangeButton.IsEnabled = IsEnabled;
            _rightCameraSectorChangeButton.IsEnabled = IsEnabled;
            _cameraSectorDirectionChangeButton.IsEnabled = IsEnabled;
        }

        private void scene_VideoTransparencyChanged(object sender, EventArgs eventArgs)
        {
            // Scene transparency goes to the video material only while a panomorph state exists.
            if (PanomorphSectorState != null)
            {
                PanomorphSectorState.Transparency = (float)Scene.VideoTransparency;
            }
        }

        private void unsubscribeButton(ICameraSectorChangeButton button)
        {
            button.DragBehavior.DragStopped -= sectorChangeButtonDragBehavior_DragStopped;
        }
    }
}
