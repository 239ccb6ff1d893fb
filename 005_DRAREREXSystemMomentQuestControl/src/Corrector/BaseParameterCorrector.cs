/*
 * Gives every corrector a settable drawing area and a Correct method that does nothing, for
 * subclasses to override.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;

namespace DRAREREX.System.MomentQuest.Controllers.Corrector
{
    public class BaseParameterCorrector : IParameterCorrector
    {
        public virtual IVideoFrameDrawingArea DrawingArea { get; set; }
        public virtual void Correct(IParameter parameter)
        {
        }
    }
}
