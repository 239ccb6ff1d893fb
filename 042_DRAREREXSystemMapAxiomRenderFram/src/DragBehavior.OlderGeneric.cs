/*
 * Turns mouse input on a scene entity into a drag. A left-button press subscribes to the entity's
 * move and up events and may capture the mouse. Movement past half the system drag size starts the
 * drag and passes each later location to the subclass's Drag. Release or a scene resize stops it.
 * MouseDown and MouseClick stay subscribed from construction until disposal, while MouseMove and
 * MouseUp are attached only between a press and its release. IsDragStarted is the shared state
 * that tells every handler which phase it is in.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework
{
    #region Using

    using global::System;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Windows.Forms;

    using Framework.BaseUtils;
    using Framework.Utility;

    using Axiom.Core;

    using Framework.Utility.Extensions;

    using Contracts;
    using Contracts.Entities;

    #endregion


    /// <summary>
    /// T is the concrete entity type, so subclasses reach its members through Draggable without
    /// casting.
    /// </summary>
    internal abstract class DragBehavior<T> : DisposableObject, IDragBehavior where T : class, ISceneEntity
    {
        #region Properties

        /// <summary>
        /// The press that began the current gesture. Later moves measure their distance from its
        /// location, and Cancel replays it as a mouse-up.
        /// </summary>
        public MouseEventArgs MouseDownEvent { get; set; }

        protected T Draggable { get; private set; }

        protected IMapPlane MapPlane { get; private set; }

        /// <summary>
        /// Set at the end of a drag when the entity forbids clicks after dragging. It is consumed
        /// by the next MouseClick and cleared on every accepted press.
        /// </summary>
        protected bool PreventClickEvent { get; set; }

        protected IMapScene Scene { get { return Draggable.Scene; } }

        public Size DragSize { get; set; }

        /// <summary>
        /// Subclasses may leave this false inside an overridden Start to refuse a drag.
        /// OnSceneEntityMouseMove then ends the gesture.
        /// </summary>
        public bool IsDragStarted { get; protected set; }

        public Point MouseOffset { get; set; }

        #endregion


        #region Events

        public event DataEventHandler<ISceneEntity> DragStarted;
        public event DataEventHandler<ISceneEntity> DragStopped;

        #endregion


        #region Constructors

        protected DragBehavior(T sceneEntity)
        {
            // Draggable must be assigned before subscribing and before Scene is read, because
            // Scene is taken from Draggable.
            Draggable = sceneEntity.ArgumentNotNull("sceneEntity");
            DragSize = SystemInformation.DragSize;
            subscribeToEntity();
            
            // The map plane is looked up once here, so a plane added to the scene later is never
            // picked up.
            MapPlane = Scene.GetEntities<IMapPlane>().FirstOrDefault();
            MapPlane.ArgumentNotNull("MapPlane");
        }

        #endregion


        #region IDragBehavior implementation

        public abstract void Drag(Point mouseLocation);

        public virtual void Start(MouseEventArgs eventData)
        {
            // A drag only listens for scene resizes while it runs. scene_DimensionsChanged ends
            // the drag, and Stop removes the handler again.
            Scene.DimensionsChanged += scene_DimensionsChanged;
            IsDragStarted = true;
            OnDragStarted();
        }

        public virtual void Stop()
        {
            Scene.DimensionsChanged -= scene_DimensionsChanged;
            IsDragStarted = false;
            OnDragStopped();
        }

        public virtual void Cancel()
        {
            // Cancel ends the gesture as if the button were released. It replays the original
            // press, so the left button's mouse capture is released as well.
            OnSceneEntityMouseUp(new ChainedMouseEventArgs(MouseDownEvent));
        }

        protected virtual bool MouseDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
        {
            // Each axis offset is doubled, so the drag starts once the pointer leaves a DragSize
            // rectangle centred on the press point. With a 4x4 drag size, a 2-pixel move in X
            // gives 2*2=4>=4, which is enough.
            return Math.Abs(currentMouseLocation.X - mouseDownLocation.X) * 2 >= DragSize.Width ||
                Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) * 2 >= DragSize.Height;
        }

        public virtual bool CanBeDragged(ChainedMouseEventArgs mouseDownEvent)
        {
            return mouseDownEvent.Button == MouseButtons.Left;
        }

        #endregion IDragBehavior implementation


        #region Overrided class methods

        #region Mouse handlers

        protected virtual void OnSceneEntityMouseDown(ChainedMouseEventArgs e)
        {
            if (!CanBeDragged(e))
            {
                return;
            }

            // The move and up handlers are attached only after a press is accepted.
            // OnSceneEntityMouseUp detaches them again.
            Draggable.MouseMove += sceneEntity_MouseMove;
            Draggable.MouseUp += sceneEntity_MouseUp;
            MouseDownEvent = e;

            if (Draggable is IMouseCapture)
            {
                (Draggable as IMouseCapture).CaptureMouse();
            }

            if (IsDragStarted)
            {
                OnSceneEntityMouseUp(e);
            }

            if (MouseDistanceMet(e.Location, MouseDownEvent.Location))
            {
                Start(e);
            }

            // A new press clears any click suppression left over from an earlier drag. Trapping
            // the event marks it as handled by this behavior.
            PreventClickEvent = false;
            e.Trapped = true;
        }

        protected virtual void OnSceneEntityMouseMove(ChainedMouseEventArgs e)
        {
            // A drag starts lazily on the first left-button move far enough from the stored press.
            // The stored press, not the current move, is passed to Start.
            if (!IsDragStarted && MouseDownEvent != null &&
                e.Button == MouseButtons.Left && MouseDistanceMet(e.Location, MouseDownEvent.Location))
            {
                Start(MouseDownEvent);
                // An overridden Start may decline. The gesture is then torn down at once, so later
                // moves do not retry on every event.
                if (!IsDragStarted)
                {
                    OnSceneEntityMouseUp(e);
                }
            }

            if (IsDragStarted)
            {
                Drag(e.Location);
            }
        }

        protected virtual void OnSceneEntityMouseUp(ChainedMouseEventArgs e)
        {
            // Unsubscribing comes first, so no further moves reach Drag after release, whichever
            // button is reported.
            Draggable.MouseMove -= sceneEntity_MouseMove;
            Draggable.MouseUp -= sceneEntity_MouseUp;

            if (IsDragStarted)
            {
                // The click suppression flag is decided before Stop raises DragStopped.
                PreventClickEventIfProhibited();
                Stop();
            }

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Only a left-button release frees the capture, matching CanBeDragged, which only
            // accepts left-button presses.
            if (Draggable is IMouseCapture)
            {
                (Draggable as IMouseCapture).ReleaseMouse();
            }
        }

        #endregion


        protected void OnDragStarted()
        {
            var handler = DragStarted;
            if (handler != null)
            {
                handler(this, new DataEventArgs<ISceneEntity>(Draggable));
            }
        }

        protected void OnDragStopped()
        {
            var handler = DragStopped;
            if (handler != null)
            {
                handler(this, new DataEventArgs<ISceneEntity>(Draggable));
            }
        }

        protected virtual void PreventClickEventIfProhibited()
        {
            if (!Draggable.IsClickEventAllowedAfterDragging)
            {
                PreventClickEvent = true;
            }
        }

        protected override void dispose(bool disposeManagedResources)
        {
            // The entity handlers are removed only on the first managed dispose. A finalizer-style
            // call with disposeManagedResources false skips them.
            if (!(IsDisposed || !disposeManagedResources))
            {
                unsubscriberFromEntity();
            }
            base.dispose(disposeManagedResources);
        }

        #endregion Overrided class methods


        #region Utils

        private void subscribeToEntity()
        {
            Draggable.MouseDown += sceneEntity_MouseDown;
            Draggable.MouseClick += sceneEntity_MouseClick;
        }

        private void unsubscriberFromEntity()
        {
            Draggable.MouseDown -= sceneEntity_MouseDown;
            Draggable.MouseClick -= sceneEntity_MouseClick;
        }

        #endregion Utils


        #region Event Handlers

        private void sceneEntity_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            OnSceneEntityMouseDown(e);
        }

        private void sceneEntity_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            OnSceneEntityMouseMove(e);
        }

        private void sceneEntity_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            OnSceneEntityMouseUp(e);
        }

        private void sceneEntity_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            // Swallows exactly one click after a drag that the entity does not allow to end in a
            // click.
            if (PreventClickEvent)
            {
                PreventClickEvent = false;
                e.Trapped = true;
            }
        }

        private void scene_DimensionsChanged(object sender, EventArgs e)
        {
            Stop();
        }

        #endregion Event Handlers
    }
}
