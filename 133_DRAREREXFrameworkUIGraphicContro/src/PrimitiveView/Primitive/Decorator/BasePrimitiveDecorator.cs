/*
 * Wraps an existing graphic primitive and forwards nearly every member to it, so subclasses can
 * override single members to add behaviour. Six primitive events are caught in the constructor and
 * re-raised through virtual hooks, with the decorator as sender; three others pass their handlers
 * straight to the wrapped primitive. Dispose detaches those six handlers and then disposes the
 * wrapped primitive, so the decorator owns it. When the primitive is read-only, its hotspots are
 * hidden by returning empty lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator
{
    /// <summary>
    /// An implementation of decorator pattern.
    /// Allows to add additional implementation to any IGraphicPrimitive.
    /// </summary>
    public class BasePrimitiveDecorator : UIAProviderSupport, IGraphicPrimitive
    {
        #region Construction and Disposal

        /// <summary>
        /// The wrapped primitive; every forwarded member reads or writes it, and Dispose disposes
        /// it.
        /// </summary>
        public readonly IGraphicPrimitive Primitive;
        /// <summary>
        /// Kept for subclasses that build extra controls, such as hotspots.
        /// </summary>
        protected readonly IGraphicControlsFactory ControlsFactory;

        /// <summary>
        /// The main constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public BasePrimitiveDecorator(IGraphicPrimitive primitive, IGraphicControlsFactory controlsFactory)
        {
            // The factory is checked first, so a null factory throws before the primitive is
            // looked at.
            ControlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            Primitive = Guard.ArgumentNotNull(primitive, "primitive");

            //Subscribing to the primitive events
            primitive.HotspotAdded += primitive_HotspotAdded;
            // Each handler starts the chain primitive_X, then the virtual XProcess, then onX,
            // which re-raises the event from this decorator.
            primitive.HotspotsRemoved += primitive_HotspotsRemoved;
            primitive.PrimitiveChanged += primitive_PrimitiveChanged;
            primitive.PrimitiveCompleted += primitive_PrimitiveCompleted;
            primitive.LocationAndVisibilityOfHotspotsRecalculated += primitive_LocationAndVisibilityOfHotspotsRecalculated;
            primitive.RemoveRequested += primitive_RemoveRequested;
        }

        /// <summary>
        /// Unsubscribes from primitive's events and disposes it.
        /// </summary>
        public virtual void Dispose()
        {
            //Unsubscribing from the primitive events
            Primitive.HotspotAdded -= primitive_HotspotAdded;
            // Handlers are detached before Primitive.Dispose, so events the primitive raises while
            // disposing are not passed on to this decorator's subscribers.
            Primitive.HotspotsRemoved -= primitive_HotspotsRemoved;
            Primitive.PrimitiveChanged -= primitive_PrimitiveChanged;
            Primitive.PrimitiveCompleted -= primitive_PrimitiveCompleted;
            Primitive.LocationAndVisibilityOfHotspotsRecalculated -= primitive_LocationAndVisibilityOfHotspotsRecalculated;
            Primitive.RemoveRequested -= primitive_RemoveRequested;
            Primitive.Dispose();
        }

        #endregion

        #region Event listeners

        /// <summary>
        /// Raises PrimitiveChanged event by default.
        /// Virtual in order to override default behaviour.
        /// </summary>
        protected virtual void PrimitiveChangedProcess()
        {
            // Overrides that skip the base call stop PrimitiveChanged from reaching the
            // decorator's subscribers.
            onPrimitiveChanged();
        }

        /// <summary>
        /// Raises PrimitiveCompleted event.
        /// Virtual in order to override default behaviour.
        /// </summary>
        protected virtual void PrimitiveCompletedProcess()
        {
            onPrimitiveCompleted();
        }

        /// <summary>
        /// Private and non-virtual, so subclasses cannot intercept this event.
        /// </summary>
        private void locationAndVisibilityOfHotspotsRecalculatedProcess()
        {
            onLocationAndVisibilityOfHotspotsRecalculated();
        }

        /// <summary>
        /// Protected but not virtual, so subclasses can raise RemoveRequested themselves, for
        /// example from their own controls.
        /// </summary>
        protected void RemoveRequestedProcess()
        {
            onRemoveRequested();
        }

        /// <summary>
        /// Raises HotspotAdded event by default.
        /// Virtual in order to override default behaviour.
        /// </summary>
        protected virtual void HotspotAddedProcess(IGraphicControl control)
        {
            onHotspotAdded(control);
        }

        /// <summary>
        /// Raises HotspotsRemoved event by default.
        /// Virtual in order to override default behaviour.
        /// </summary>
        protected virtual void HotspotsRemovedProcess(IEnumerable<IGraphicControl> e)
        {
            onHotspotsRemoved(e);
        }

        private void primitive_RemoveRequested(object sender, EventArgs e)
        {
            RemoveRequestedProcess();
        }

        private void primitive_PrimitiveCompleted(object sender, EventArgs e)
        {
            PrimitiveCompletedProcess();
        }

        private void primitive_LocationAndVisibilityOfHotspotsRecalculated(object sender, EventArgs e)
        {
            locationAndVisibilityOfHotspotsRecalculatedProcess();
        }

        private void primitive_PrimitiveChanged(object sender, EventArgs e)
        {
            PrimitiveChangedProcess();
        }

        private void primitive_HotspotsRemoved(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
        {
            // Unwraps the event data so the hook receives the removed controls directly.
            HotspotsRemovedProcess(e.Data);
        }

        private void primitive_HotspotAdded(object sender, DataEventArgs<IGraphicControl> e)
        {
            // Unwraps the added control for the hook.
            HotspotAddedProcess(e.Data);
        }

        #endregion

        #region Event callers

        private void onPrimitiveChanged()
        {
            // Passes this, not the wrapped primitive, as sender, so subscribers see the decorator.
            CallHelper.Call(PrimitiveChanged, this);
        }

        private void onPrimitiveCompleted()
        {
            CallHelper.Call(PrimitiveCompleted, this);
        }

        private void onLocationAndVisibilityOfHotspotsRecalculated()
        {
            CallHelper.Call(LocationAndVisibilityOfHotspotsRecalculated, this);
        }

        private void onRemoveRequested()
        {
            CallHelper.Call(RemoveRequested, this);
        }

        private void onHotspotAdded(IGraphicControl control)
        {
            CallHelper.Call(HotspotAdded, this, control);
        }

        private void onHotspotsRemoved(IEnumerable<IGraphicControl> e)
        {
            CallHelper.Call(HotspotsRemoved, this, e);
        }
        #endregion

        #region IGraphicPrimitive Members

        /// <summary>
        /// These six events are raised by the decorator itself, fed from the matching events of the
        /// wrapped primitive.
        /// </summary>
        public event EventHandler PrimitiveChanged;

        public event EventHandler PrimitiveCompleted;

        public event EventHandler LocationAndVisibilityOfHotspotsRecalculated;

        public event EventHandler RemoveRequested;

        public event DataEventHandler<IGraphicControl> HotspotAdded;

        public event DataEventHandler<IEnumerable<IGraphicControl>> HotspotsRemoved;

        public event DataEventHandler<bool> MouseCapture
        {
            // Handlers are stored on the wrapped primitive, so the decorator never raises this
            // event itself.
            add { Primitive.MouseCapture += value; }
            remove { Primitive.MouseCapture -= value; }
        }

        /// <summary>
        /// Most state members are virtual and plain pass-throughs, so subclasses can react when
        /// they are read or set.
        /// </summary>
        public virtual bool IsPrimary
        {
            get { return Primitive.IsPrimary;}
        }

        public virtual bool IsSelected
        {
            get
            {
                return Primitive.IsSelected;
            }
            set
            {
                Primitive.IsSelected = value;
            }
        }
        
        public virtual bool IsReadOnly
        {
            get
            {
                return Primitive.IsReadOnly;
            }
            set
            {
                Primitive.IsReadOnly = value;
            }
        }
        
        /// <summary>
        /// Raised only by the setter below, not forwarded from the wrapped primitive's own event.
        /// </summary>
        public event EventHandler IsDeletableChanged;
        
        public virtual bool IsDeletable
        {
            get
            {
                return Primitive.IsDeletable;
            }
            set
            {
                Primitive.IsDeletable = value;
                // Raised after the primitive is updated, even when the value did not change.
                CallHelper.Call(IsDeletableChanged, this);
            }
        }

        public virtual bool HasMenu
        {
            get
            {
                return Primitive.HasMenu;
            }
            set
            {
                Primitive.HasMenu = value;
            }
        }

        public virtual string MenuData
        {
            get
            {
                return Primitive.MenuData;
            }
            set
            {
                Primitive.MenuData = value;
            }
        }

        public string DisplayName
        {
            get { return Primitive.DisplayName; }
        }

        public Color PrimaryColor
        {
            get { return Primitive.PrimaryColor; }
        }

        public event DataEventHandler<Point> MenuCalled
        {
            // Subscribing here subscribes on the primitive, so OnMenuCalled below reaches these
            // handlers through the primitive.
            add { Primitive.MenuCalled += value; }
            remove { Primitive.MenuCalled -= value; }
        }

        public event DataEventHandler<Point> MenuLocationChanged
        {
            add { Primitive.MenuLocationChanged += value; }
            remove { Primitive.MenuLocationChanged -= value; }
        }

        public virtual void OnMenuCalled(Point p)
        {
            // Delegates to the primitive, which owns the MenuCalled handlers.
            Primitive.OnMenuCalled(p);
        }

        public virtual void OnMenuLocationChanged(Point p)
        {
            Primitive.OnMenuLocationChanged(p);
        }

        public virtual bool IsCompleted
        {
            get { return Primitive.IsCompleted; }
        }

        public virtual bool IsVisible
        {
            get
            {
                return Primitive.IsVisible;
            }
            set
            {
                Primitive.IsVisible = value;
            }
        }
        
        public int MinVertexCount
        {
            get { return Primitive.MinVertexCount; }
        }

        public virtual PointF[] VertexArray
        {
            get { return Primitive.VertexArray; }
            // The array is handed to the primitive as given.
            set { Primitive.VertexArray = value; }
        }

        public virtual IVideoFrameDrawingArea DrawingArea
        {
            get
            {
                return Primitive.DrawingArea;
            }
            set
            {
                Primitive.DrawingArea = value;
            }
        }

        public string ParentTypeName
        {
            get { return Primitive.ParentTypeName; }
        }

        public RectangleF GetPrimitiveBounds()
        {
            return Primitive.GetPrimitiveBounds();
        }

        public virtual void RecalculateLocationOfHotspots()
        {
            Primitive.RecalculateLocationOfHotspots();
        }

        public virtual IEnumerable<IGraphicControl> GetHotspots()
        {
            // Checks the wrapped primitive's IsReadOnly rather than the overridable property, and
            // returns a new empty list each time it is read-only.
            if (!Primitive.IsReadOnly) return Primitive.GetHotspots();
            return new List<IGraphicControl>();
        }

        public virtual IEnumerable<IMovableHotspot> GetMovableHotspots()
        {
            // Same read-only rule for movable hotspots; subclasses that iterate this get nothing
            // for a read-only primitive.
            if (!Primitive.IsReadOnly) return Primitive.GetMovableHotspots();
            return new List<IMovableHotspot>();
        }

        public virtual IGraphicPrimitive GetAtomicPrimitiveFor(PointF point, float precision)
        {
            return Primitive.GetAtomicPrimitiveFor(point, precision);
        }

        public virtual void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            Primitive.ProcessMouseDown(e);
        }

        public virtual void ProcessMouseMove(Point cursorLocation)
        {
            Primitive.ProcessMouseMove(cursorLocation);
        }

        public virtual void ProcessMouseUp(Point cursorLocation)
        {
            Primitive.ProcessMouseUp(cursorLocation);
        }

        public virtual void Draw()
        {
            Primitive.Draw();
        }

        public virtual bool PointBelongsToPrimitive(PointF point, float precision)
        {
            return Primitive.PointBelongsToPrimitive(point, precision);
        }

        public virtual void Move(int dX, int dY, bool raiseChanged = true)
        {
            // If the primitive raises PrimitiveChanged for the move, it comes back through
            // PrimitiveChangedProcess.
            Primitive.Move(dX, dY, raiseChanged);
        }

        #endregion

        #region IUIAProviderSupport implementation

        protected override FragmentProvider UIAProviderFabric()
        {
            // The automation provider is built around the decorator, not the wrapped primitive.
            return new BasePrimitiveDecorator_UIAProvider(this);
        }

        public override List<IUIAProviderSupport> UIAChildControls
        {
            get
            {
                // A new list is built on each read, so overrides can append to it without
                // affecting later reads.
                return new List<IUIAProviderSupport>(){Primitive};
            }
        }

        #endregion
    }
}
