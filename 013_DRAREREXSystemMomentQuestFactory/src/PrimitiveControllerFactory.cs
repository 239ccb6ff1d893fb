/*
 * Turns a criterion parameter into a primitive controller that draws it on a view, by looking up a
 * creator function keyed on the parameter's exact runtime type. The constructor fills the lookup
 * table and pushes the view's drawing area into the corrector. It then subscribes to the view's
 * DrawingAreaChanged event, so both steps repeat whenever the area changes. Dispose removes that
 * subscription, and until then the view's event holds a reference to this factory.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.System.Contracts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Linq;
using Primitive = DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives.Builders;


namespace DRAREREX.System.MomentQuest.Factory
{
    public partial class PrimitiveControllerFactory : IPrimitiveControllerFactory, IDisposable
    {
        private readonly IPrimitiveView _view;
        private readonly IGraphicControlsFactory _factory;

        /// <summary>
        /// Replaced with a new table on each drawing area change rather than edited, and null until
        /// the constructor's first update runs.
        /// </summary>
        private IDictionary<Type, Func<IParameter, IPrimitiveController>> _strategies;

        public IParameterCorrector Corrector { get; private set; }

        public PrimitiveControllerFactory(IGraphicControlsFactory factory, IPrimitiveView view, IParameterCorrector parameterCorrector)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _factory = Guard.ArgumentNotNull(factory, "factory");
            Corrector = Guard.ArgumentNotNull(parameterCorrector, "parameterCorrector");

            // Must follow the Corrector assignment, since the update writes Corrector.DrawingArea,
            // and must precede any Create call, which reads _strategies.
            updateDrawingArea();

            _view.DrawingAreaChanged += view_DrawingAreaChanged;
        }

        public IPrimitiveController Create(IParameter parameter)
        {
            if (parameter == null)
                return null;

            // Keys are compared with ==, so only the exact type matches, and a subclass of
            // PolygonParameter finds no entry. With no match, FirstOrDefault gives the default
            // pair whose Value is null, which the next check turns into a null result.
            var creatorFunc = _strategies.Where(pair => pair.Key == parameter.GetType()).FirstOrDefault().Value;

            if (creatorFunc == null)
                return null;

            return creatorFunc.Invoke(parameter);
        }

        public void Dispose()
        {
            _view.DrawingAreaChanged -= view_DrawingAreaChanged;
        }

        private void createStrategies()
        {
            _strategies = new Dictionary<Type, Func<IParameter, IPrimitiveController>>
            {
                { typeof(MinObjectSizeParameter), createMinObjectSizePrimitiveController },
                { typeof(MaxObjectSizeParameter), createMaxObjectSizePrimitiveController },
                { typeof(MinObjectVelocityParameter), createMinObjectVelocityPrimitiveController },
                { typeof(MaxObjectVelocityParameter), createMaxObjectVelocityPrimitiveController },
                { typeof(RelatedZonesParameter), createRelatedZonesPrimitiveController},
                { typeof(LineParameter), createLinePrimitiveController},
                { typeof(PolygonParameter), createPolygonPrimitiveController}
            };
        }

        private IPrimitiveController createPolygonPrimitiveController(IParameter parameter)
        {
            // Create only routes a PolygonParameter here, so the as cast yields the typed
            // parameter.
            var polygonParameter = parameter as PolygonParameter;

            // Drawing area and style are read from the view at call time, so each builder sees the
            // current area.
            var builder = new PolygonPrimitiveBuilder(polygonParameter, _factory, _view.DrawingArea, _view.Style);

            // Among the three creators in this file, only the polygon controller receives the
            // corrector.
            return new PolygonPrimitiveController(polygonParameter, builder, _view, Corrector);
        }

        private IPrimitiveController createLinePrimitiveController(IParameter parameter)
        {
            var lineParameter = parameter as LineParameter;

            var builder = new LinePrimitiveBuilder(lineParameter, _factory, _view.DrawingArea, _view.Style);

            return new LinePrimitiveController(lineParameter, builder, _view);
        }

        private IPrimitiveController createRelatedZonesPrimitiveController(IParameter parameter)
        {
            var relatedZonesParameter = parameter as RelatedZonesParameter;

            var builder = new RelatedZonesPrimitiveBuilder(relatedZonesParameter, _factory, _view.DrawingArea, _view.Style);

            return new RelatedZonesController(relatedZonesParameter, builder, _view);
        }

        private void view_DrawingAreaChanged(object sender, EventArgs e)
        {
            updateDrawingArea();
        }

        private void updateDrawingArea()
        {
            createStrategies();

            // Keeps the corrector's drawing area equal to the view's, including after each change
            // event.
            Corrector.DrawingArea = _view.DrawingArea;
        }
    }
}
