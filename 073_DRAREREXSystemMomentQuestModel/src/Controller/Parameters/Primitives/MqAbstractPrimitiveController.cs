/*
 * Binds a parameter to its graphic primitive. Parameter and primitive change events are routed to
 * overridable hooks, the primitive's visibility follows the parameter, and coordinates are
 * transformed again when the drawing area is replaced or invalidated. The constructor wires these
 * subscriptions and Dispose removes them. Derived classes supply PrimitivePropertyChanged and may
 * override ParameterPropertyChanged and TransformCoordinates.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives
{
    public abstract class MqAbstractPrimitiveController<T, P>
        : AbstractPrimitiveController<T, P> where T : class, IParameter where P : class, IGraphicPrimitive
    {
        /// <summary>
        /// Assigning a new Disposable disposes the previous subscription, so only one drawing area
        /// is watched at a time.
        /// </summary>
        private readonly SerialDisposable _invalidatedSubscription = new SerialDisposable();

        protected abstract void PrimitivePropertyChanged();

        protected MqAbstractPrimitiveController(T businessObject, IGraphicPrimitiveBuilder<P> builder, IPrimitiveView primitiveView)
            : base(businessObject, builder, primitiveView)
        {
            TypedBusinessObject.PropertyChanged += parameter_PropertyChanged;
            TypedGraphicPrimitive.PrimitiveChanged += primitive_PrimitiveChanged;
            setPrimitiveProperty();
            View.DrawingAreaChanged += onDrawingAreaChanged;
            subscribeToDrawingAreaInvalidated();
            // TransformCoordinates runs last, after all handlers are attached; because it is
            // virtual and called from this constructor, an override executes before the derived
            // constructor body.
            TransformCoordinates();
        }

        public override void Dispose()
        {
            View.DrawingAreaChanged -= onDrawingAreaChanged;
            _invalidatedSubscription.Dispose();
            if (TypedBusinessObject != null)
            {
                TypedGraphicPrimitive.PrimitiveChanged -= primitive_PrimitiveChanged;
                TypedBusinessObject.PropertyChanged -= parameter_PropertyChanged;
            }
            base.Dispose();
        }

        protected virtual void ParameterPropertyChanged()
        {
            setPrimitiveProperty();
        }

        protected virtual void TransformCoordinates()
        { }

        private void primitive_PrimitiveChanged(object sender, EventArgs e)
        {
            PrimitivePropertyChanged();
        }

        private void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ParameterPropertyChanged();
        }

        private void setPrimitiveProperty()
        {
            // The primitive is shown only when the parameter is both visible and enabled; either
            // flag being false hides it.
            TypedGraphicPrimitive.IsVisible = TypedBusinessObject.IsVisible && TypedBusinessObject.Enabled;
        }

        private void onDrawingAreaChanged(object sender, EventArgs e)
        {
            subscribeToDrawingAreaInvalidated();
            TransformCoordinates();
        }

        private void subscribeToDrawingAreaInvalidated()
        {
            var drawingArea = TypedGraphicPrimitive?.DrawingArea;
            // With no primitive or no drawing area, the old subscription is dropped and nothing is
            // watched.
            if (drawingArea == null)
            {
                _invalidatedSubscription.Disposable = null;
                return;
            }
            _invalidatedSubscription.Disposable = Observable
                .FromEventPattern(h => drawingArea.Invalidated += h, h => drawingArea.Invalidated -= h)
                .Throttle(TimeSpan.FromMilliseconds(300))
                .ObserveOnMain()
                .Subscribe(_ => TransformCoordinates());
        }
    }
}
