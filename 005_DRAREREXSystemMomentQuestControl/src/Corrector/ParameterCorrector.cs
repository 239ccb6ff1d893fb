/*
 * Dispatches a parameter to the first concrete corrector whose IsSupported accepts it, and
 * forwards the drawing area to each of them so that those that use it, such as the velocity
 * corrector, see the same one.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class ParameterCorrector : BaseParameterCorrector
    {
        private IList<IConcreteParameterCorrector> _correctors;

        private IVideoFrameDrawingArea _drawingArea;
        public override IVideoFrameDrawingArea DrawingArea 
        {
            get { return _drawingArea; }
            // The correctors are built in the constructor, so the list exists by the time this
            // setter runs; each one receives the new area.
            set
            {
                _drawingArea = value;
                foreach (var corrector in _correctors)
                    corrector.DrawingArea = _drawingArea;
            }
        }

        public ParameterCorrector()
        {
            createCorrectors();
        }

        public override void Correct(IParameter parameter)
        {
            Guard.ArgumentNotNull(parameter, "parameter");

            // First match wins, so the order in createCorrectors decides which corrector handles a
            // parameter that more than one would accept.
            IConcreteParameterCorrector corrector = _correctors.FirstOrDefault(c => c.IsSupported(parameter));
            
            // An unknown parameter type is only logged; the parameter stays as it was.
            if (corrector == null)
            {
                Framework.BaseUtils.Logging.Log.Debug("[ParameterCorrector] No corrector for parameter type = '{0}'", parameter.GetType());
                return;
            }

            corrector.Correct(parameter);
        }

        private void createCorrectors()
        {
            _correctors = new List<IConcreteParameterCorrector>();
            _correctors.Add(new ColorRangeParameterCorrector());
            _correctors.Add(new MaxObjectCountParameterCorrector());
            _correctors.Add(new DurationParameterCorrector());
            _correctors.Add(new SizeParameterCorrector());
            _correctors.Add(new VelocityParameterCorrector());
            _correctors.Add(new DirectionParameterCorrector());
        }
    }
}
