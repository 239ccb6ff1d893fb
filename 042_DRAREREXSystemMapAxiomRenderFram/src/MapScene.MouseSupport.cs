using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using global::System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using UIMouseSupport = DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseSupport;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene in the UI's mouse routing: the map view offers it beside its own children, and the scene covers the
    /// view, so its points are the view's points.
    /// </summary>
    public partial class MapScene
    {
        public MouseEventArgs MouseEventArgs { get; set; }

        public bool IsUnderMouse { get; set; }

        public Cursor Cursor { get; set; } = Cursors.Default;

        public ToolTipInfo ToolTipInfo { get; } = new ToolTipInfo();

        /// <summary>
        /// The map view the scene is drawn in (the map view controller sets it).
        /// </summary>
        public UIMouseSupport ParentObject { get; set; }

        public UIMouseSupport CoordinateParent => ParentObject;

        public void ProcessMouseDoubleClick(ChainedMouseEventArgs e)
        {
        }

        public void ProcessMouseHorizontalWheel(ChainedMouseEventArgs e)
        {
        }

        public void ProcessLostCapture() => ProcessLostMouseCapture();

        /// <summary>
        /// The scene's entities take their mouse input from the scene itself, so it has no children in the UI's routing.
        /// </summary>
        public IEnumerable<UIMouseSupport> GetDirectChildren(Point point) => Enumerable.Empty<UIMouseSupport>();

        public IEnumerable<UIMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate) => Enumerable.Empty<UIMouseSupport>();

        #region The UI's mouse input, passed to the scene's entities

        private SceneEntityBase _hoveredEntity;

        // The UI (the map view offers the scene as its child) feeds its input here; the entity under the mouse (the one
        // holding the capture first) takes it, and passes on to the scene's own Process* methods what it does not keep,
        // as the map's image planes do.
        void UIMouseSupport.ProcessMouseDown(ChainedMouseEventArgs e) => passToEntity(e, entity => entity.ProcessMouseDown(e), ProcessMouseDown);

        void UIMouseSupport.ProcessMouseUp(ChainedMouseEventArgs e) => passToEntity(e, entity => entity.ProcessMouseUp(e), ProcessMouseUp);

        void UIMouseSupport.ProcessMouseClick(ChainedMouseEventArgs e) => passToEntity(e, entity => entity.ProcessMouseClick(e), ProcessMouseClick);

        void UIMouseSupport.ProcessMouseWheel(ChainedMouseEventArgs e) => passToEntity(e, entity => entity.ProcessMouseWheel(e), ProcessMouseWheel);

        void UIMouseSupport.ProcessMouseMove(ChainedMouseEventArgs e)
        {
            var entity = CapturedEntity ?? PickEntity(e.Location);
            if (entity != _hoveredEntity)
            {
                _hoveredEntity?.ProcessMouseLeave();
                _hoveredEntity = entity;
                entity?.ProcessMouseEnter();
            }
            passToEntity(e, target => target.ProcessMouseMove(e), ProcessMouseMove);
        }

        void UIMouseSupport.ProcessMouseLeave()
        {
            _hoveredEntity?.ProcessMouseLeave();
            _hoveredEntity = null;
            ProcessMouseLeave();
        }

        // The entities under the mouse are the event's chain (ChainedMouseEventArgs), the topmost first: each takes it
        // until one traps it (a marker's billboard passes it on to the marker, whose drag traps the press).
        private void passToEntity(ChainedMouseEventArgs e, Action<SceneEntityBase> toEntity, Action<ChainedMouseEventArgs> toScene)
        {
            var chain = CapturedEntity != null ? new[] { CapturedEntity } : PickEntities(e.Location).ToArray();
            if (chain.Length == 0)
                toScene(e);
            foreach (var entity in chain.TakeWhile(entity => !e.Trapped))
                toEntity(entity);
        }

        /// <summary>
        /// The entity the ray through the mouse point meets first, by the entities' priority and then the distance.
        /// </summary>
        internal SceneEntityBase PickEntity(Point location) => PickEntities(location).FirstOrDefault();

        /// <summary>
        /// The entities the ray through the mouse point meets, by priority and then distance; an entity shown by a
        /// billboard is met where its billboard is.
        /// </summary>
        internal IEnumerable<SceneEntityBase> PickEntities(Point location)
        {
            var ray = GetCameraToViewportRay(location);
            return GetEntities<SceneEntityBase>()
                .Where(entity => entity.IsMouseSupported && !entity.IsDisposed && entity.Node != null)
                .Select(entity => new KeyValuePair<SceneEntityBase, Axiom.Math.IntersectResult>(entity,
                    entity is Entities.IEntityWithBillboard { Link.Billboard: not null } withBillboard ? withBillboard.Link.IntersectsWith(ray) : entity.IntersectsWith(ray)))
                .Where(pair => pair.Value.Hit)
                .OrderBy(pair => pair, new EntityAndIntersectResultPairComparer())
                .Select(pair => pair.Key);
        }

        #endregion

        public Point ParentPointToClient(Point parentPoint) => parentPoint;

        public Point ClientPointToParent(Point clientPoint) => clientPoint;
    }
}
