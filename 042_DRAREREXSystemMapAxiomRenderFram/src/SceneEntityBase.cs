using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Reactive.Disposables;
using global::System.Windows.Forms;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The base of every object of the map scene: a scene node (created on attaching) under its parent's node, an Axiom
    /// entity in a render queue group, its draw priority (the parent's plus ParentPriorityOffset), visibility,
    /// enabled and hover states, a skin, and the mouse events the scene passes to it.
    /// </summary>
    internal abstract class SceneEntityBase : DisposableObject, ISceneEntity, IDraggable
    {
        private readonly List<SceneEntityBase> _children = new List<SceneEntityBase>();
        private bool _isVisible = true;
        private bool _isEnabled = true;
        private bool _isHovered;
        private int _priority;

        protected SceneEntityBase(MapScene scene)
        {
            Scene = Guard.ArgumentNotNull(scene, nameof(scene));
        }

        public MapScene Scene { get; }

        public string Name { get; set; }

        public Entity Entity { get; private set; }

        public SceneNode Node { get; private set; }

        public SceneEntityBase Parent { get; private set; }

        public IEnumerable<SceneEntityBase> Children => _children;

        public bool IsAttached => Node?.Parent != null;

        public Cursor Cursor { get; set; } = Cursors.Default;

        public string Skin { get; private set; }

        public bool CombineHoverWithParent { protected get; set; }

        /// <summary>
        /// Set on entities that take the mouse capture (hover and clicks reach them).
        /// </summary>
        public bool CanCaptureMouse { get; set; }

        public bool IsClickEventAllowedAfterDragging { get; protected set; }

        /// <summary>
        /// Whether the entity's transform follows the scene camera (it is recomputed when its size changes).
        /// </summary>
        public bool DependsOnCamera { get; set; }

        public virtual HelpText HelpText => new HelpText();

        /// <summary>
        /// How the entity is dragged with the mouse, where it can be.
        /// </summary>
        public IDragBehavior DragBehavior { get; set; }

        /// <summary>
        /// Names the entity's mesh and Axiom entity uniquely; by default after the entity's class.
        /// </summary>
        protected virtual SceneEntityNameGenerator CreateNameGenerator() => new SceneEntityNameGenerator(GetType().Name);

        #region Entity and render queue group

        /// <summary>
        /// Creates the entity with a mesh of its own, whose buffers the entity's class sets up.
        /// </summary>
        protected internal void CreateEntity(RenderQueueGroupID renderGroup)
        {
            Entity = new Entity { Name = CreateNameGenerator().GenerateEntityName(), Mesh = CreateMesh(), RenderQueueGroup = renderGroup };
            Node?.AttachObject(Entity);
        }

        /// <summary>
        /// A mesh of the entity's own, whose buffers the entity's class sets up.
        /// </summary>
        protected Mesh CreateMesh()
        {
            var mesh = new Mesh { Name = CreateNameGenerator().GenerateMeshName() };
            CreateBuffers(mesh);
            return mesh;
        }

        protected virtual void CreateBuffers(Mesh mesh)
        {
        }

        /// <summary>
        /// The name of the material the entity's mesh is drawn with.
        /// </summary>
        public string Material { get; private set; }

        public void SetMaterial(string materialName)
        {
            Material = materialName;
            var mesh = Entity?.Mesh;
            for (int i = 0; mesh != null && i < mesh.SubMeshCount; i++)
                mesh.GetSubMesh(i).MaterialName = materialName;
        }

        protected static TextureManager AxiomTextureManager => Axiom.Core.TextureManager.Instance;

        /// <summary>
        /// The client's texture manager (text measuring and text images), beside the engine's AxiomTextureManager.
        /// </summary>
        protected static ITextureManager TextureManager => ServiceLocator.GetInstance<ITextureManager>();

        /// <summary>
        /// Destroys the entity's material, when it is the entity's own.
        /// </summary>
        protected void DestroyMaterial() => MaterialExtensions.DestroyMaterial(Material);

        public RenderQueueGroupID RenderQueueGroup
        {
            get => Entity?.RenderQueueGroup ?? RenderQueueGroupID.Main;
            set
            {
                if (Entity == null || Entity.RenderQueueGroup == value)
                    return;
                Entity.RenderQueueGroup = value;
                OnRenderQueueGroupChanged();
            }
        }

        protected virtual void OnRenderQueueGroupChanged()
        {
        }

        #endregion

        #region Priority

        public int Priority => _priority;

        /// <summary>
        /// Added to the parent's priority when the entity is attached to it.
        /// </summary>
        public int ParentPriorityOffset { get; set; }

        /// <summary>
        /// Sets the entity's priority (and its children's after it) and returns it.
        /// </summary>
        public int SetPriority(int priority)
        {
            if (_priority == priority)
                return _priority;
            _priority = priority;
            OnPriorityChanged();
            _children.ForEach(child => child.SetPriority(SetChildPriority(child)));
            return _priority;
        }

        protected virtual int SetChildPriority(SceneEntityBase child) => Priority + child.ParentPriorityOffset;

        protected virtual void OnPriorityChanged()
        {
        }

        #endregion

        #region Attaching and transform

        public void AttachTo(SceneEntityBase parent)
        {
            AttachTo(parent.Node);
            Parent = parent;
            parent._children.Add(this);
            SetPriority(parent.SetChildPriority(this));
        }

        public virtual void AttachTo(SceneNode node)
        {
            Detach();
            if (Node == null)
                Node = new SceneNode();
            if (Entity != null)
                Node.AttachObject(Entity);
            node.AddChild(Node);
            // An entity shown by a billboard takes it along: what the entity attaches stands on the billboard.
            if (this is Entities.IEntityWithBillboard { Link.Billboard: not null } withBillboard)
                withBillboard.Link.OnAttached();
            OnAttached();
        }

        public void Detach()
        {
            Parent?._children.Remove(this);
            Parent = null;
            Node?.Parent?.RemoveChild(Node);
        }

        protected virtual void OnAttached()
        {
        }

        public Vector3 LocalPosition
        {
            get => Node?.Position ?? Vector3.Zero;
            set => SetLocalTransform(value, LocalScale, LocalOrientation);
        }

        public Vector3 LocalScale => Node?.Scale ?? Vector3.UnitScale;

        public Quaternion LocalOrientation => Node?.Orientation ?? Quaternion.Identity;

        public void SetLocalTransform(Vector3 position, Vector3 scale, Quaternion rotation)
        {
            if (Node == null)
                Node = new SceneNode();
            Node.Position = position;
            Node.Scale = scale;
            Node.Orientation = rotation;
            OnLocalTransformChanged();
        }

        /// <summary>
        /// Places the entity at the given scene (derived) transform whatever its parent's.
        /// </summary>
        public void SetIndependentTransform(Vector3 position, Vector3 scale, Quaternion rotation)
        {
            var parent = Node?.Parent;
            if (parent == null)
            {
                SetLocalTransform(position, scale, rotation);
                return;
            }
            var parentScale = parent.DerivedScale;
            var inverse = parent.DerivedOrientation.Inverse();
            var local = inverse * (position - parent.DerivedPosition);
            SetLocalTransform(
                new Vector3(local.x / parentScale.x, local.y / parentScale.y, local.z / parentScale.z),
                new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z),
                inverse * rotation);
        }

        protected virtual void OnLocalTransformChanged()
        {
            Node?.Update(true, true);
            OnNodeUpdatedFromParent();
        }

        /// <summary>
        /// Called when the node's derived transform changed with its own or a parent's.
        /// </summary>
        protected virtual void OnNodeUpdatedFromParent()
        {
            _children.ForEach(child => child.OnNodeUpdatedFromParent());
        }

        public Vector3 ToAbsolutePosition(Vector3 relativePosition)
        {
            return Node == null
                ? relativePosition
                : Node.DerivedOrientation * (Node.DerivedScale * relativePosition) + Node.DerivedPosition;
        }

        public Vector3 ToRelativePosition(Vector3 absolutePosition)
        {
            if (Node == null)
                return absolutePosition;
            var scale = Node.DerivedScale;
            var local = Node.DerivedOrientation.Inverse() * (absolutePosition - Node.DerivedPosition);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public virtual void CorrectNodePosition()
        {
        }

        /// <summary>
        /// Where the entity's node falls on the scene camera's viewport.
        /// </summary>
        protected Entities.CameraProjection GetCameraProjection() => new Entities.CameraProjection(Scene, Node?.DerivedPosition ?? Vector3.Zero);

        /// <summary>
        /// The node's distance from the view point along the view direction; NaN while there is no node.
        /// </summary>
        public Real GetViewDepth(Vector3 viewPoint, Vector3 viewDirection)
        {
            return Node == null ? double.NaN : (Node.DerivedPosition - viewPoint).Dot(viewDirection);
        }

        public virtual IntersectResult IntersectsWith(Ray ray) => new IntersectResult();

        /// <summary>
        /// The viewport Y (0 at the top, 1 at the bottom) of the entity's top edge; here its node's.
        /// </summary>
        public virtual double GetTopEdgeViewportPosition(Frustum camera)
        {
            return Node == null ? double.NaN : camera.ProjectPointToViewport(Node.DerivedPosition).Y;
        }

        public virtual void Update()
        {
        }

        #endregion

        #region States

        public event EventHandler VisibleChanged;

        public event EventHandler HoveredChanged;

        public virtual bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                    return;
                _isVisible = value;
                OnVisibleChanged();
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnVisibleChanged()
        {
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled == value)
                    return;
                _isEnabled = value;
                OnEnabledChanged();
            }
        }

        protected virtual void OnEnabledChanged()
        {
        }

        public bool IsHovered
        {
            get => _isHovered;
            set
            {
                if (_isHovered == value)
                    return;
                _isHovered = value;
                OnHoveredChanged();
                HoveredChanged?.Invoke(this, EventArgs.Empty);
                if (CombineHoverWithParent && Parent != null)
                    Parent.IsHovered = value;
            }
        }

        protected virtual void OnHoveredChanged()
        {
        }

        public void SetSkin(string skinId)
        {
            Skin = skinId;
            OnSkinApplied();
        }

        protected virtual void OnSkinApplied()
        {
        }

        #endregion

        #region Mouse

        public virtual bool IsMouseSupported => IsVisible && IsEnabled;

        public event EventHandler MouseLeave;
        public event EventHandler MouseEnter;
        public event EventHandler<ChainedMouseEventArgs> MouseDown;
        public event EventHandler<ChainedMouseEventArgs> MouseUp;
        public event EventHandler<ChainedMouseEventArgs> MouseClick;
        public event EventHandler<ChainedMouseEventArgs> MouseMove;
        public event EventHandler<ChainedMouseEventArgs> MouseWheel;

        public virtual void ProcessMouseDown(ChainedMouseEventArgs e) => OnMouseDown(e);

        public virtual void ProcessMouseUp(ChainedMouseEventArgs e) => OnMouseUp(e);

        public virtual void ProcessMouseMove(ChainedMouseEventArgs e) => OnMouseMove(e);

        protected virtual void OnMouseDown(ChainedMouseEventArgs e) => MouseDown?.Invoke(this, e);

        protected virtual void OnMouseUp(ChainedMouseEventArgs e) => MouseUp?.Invoke(this, e);

        protected virtual void OnMouseMove(ChainedMouseEventArgs e) => MouseMove?.Invoke(this, e);

        public virtual void ProcessMouseClick(ChainedMouseEventArgs e) => MouseClick?.Invoke(this, e);

        public virtual void ProcessMouseWheel(ChainedMouseEventArgs e) => MouseWheel?.Invoke(this, e);

        /// <summary>
        /// A double click on the entity; the base does nothing with it (a line's change button removes its point).
        /// </summary>
        public virtual void ProcessMouseDoubleClick(ChainedMouseEventArgs e)
        {
        }

        public void ProcessLostMouseCapture() => ProcessLostCapture();

        public virtual void ProcessLostCapture()
        {
        }

        public virtual void ProcessMouseEnter()
        {
            IsHovered = true;
            MouseEnter?.Invoke(this, EventArgs.Empty);
        }

        public virtual void ProcessMouseLeave()
        {
            IsHovered = false;
            MouseLeave?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A press and release count as a click while the mouse moved less than the system's drag size.
        /// </summary>
        public virtual bool MouseClickDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
        {
            var dragSize = SystemInformation.DragSize;
            return global::System.Math.Abs(currentMouseLocation.X - mouseDownLocation.X) < dragSize.Width
                   && global::System.Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) < dragSize.Height;
        }

        public void SetCapture(bool capture) => Scene.SetCapturedEntity(this, capture);

        public void CaptureMouse() => SetCapture(true);

        public void ReleaseMouse() => SetCapture(false);

        #endregion

        #region Children, offsets, tooltip and owned resources

        private Vector3 _absoluteOffset = Vector3.Zero;

        /// <summary>
        /// Whether the entity is shown only while its parent is; an image plane of a level keeps its own visibility.
        /// </summary>
        public bool InheritParentVisibility { get; set; } = true;

        /// <summary>
        /// The tooltip shown while the mouse is over the entity.
        /// </summary>
        public ToolTipInfo ToolTipInfo { get; } = new ToolTipInfo();

        /// <summary>
        /// Updates the entity and then each of its children, down the tree.
        /// </summary>
        public void UpdateWithChildren()
        {
            Update();
            foreach (var child in _children.ToArray())
                child.UpdateWithChildren();
        }

        /// <summary>
        /// A shift of the entity in scene coordinates on top of its local position (the change is applied to its node
        /// through the parent's transform).
        /// </summary>
        public Vector3 AbsoluteOffset
        {
            get => _absoluteOffset;
            set
            {
                var delta = value - _absoluteOffset;
                _absoluteOffset = value;
                var parent = Node?.Parent;
                if (Node == null)
                    return;
                if (parent != null)
                {
                    var scale = parent.DerivedScale;
                    delta = parent.DerivedOrientation.Inverse() * delta;
                    delta = new Vector3(delta.x / scale.x, delta.y / scale.y, delta.z / scale.z);
                }
                LocalPosition = LocalPosition + delta;
            }
        }

        /// <summary>
        /// Turns an offset in the entity's local coordinates into scene coordinates (its node's rotation and scale,
        /// without its position).
        /// </summary>
        public Vector3 ToAbsoluteOffset(Vector3 relativeOffset)
        {
            return Node == null ? relativeOffset : Node.DerivedOrientation * (Node.DerivedScale * relativeOffset);
        }

        /// <summary>
        /// Resources (subscriptions, textures) disposed with the entity.
        /// </summary>
        protected CompositeDisposable Cleanup { get; } = new CompositeDisposable();

        protected void AddDisposable(IDisposable disposable) => Cleanup.Add(disposable);

        #endregion

        protected override void dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources)
            {
                Cleanup.Dispose();
                SetCapture(false);
                Detach();
                Entity = null;
            }
            base.dispose(disposeManagedResources);
        }
    }
}
