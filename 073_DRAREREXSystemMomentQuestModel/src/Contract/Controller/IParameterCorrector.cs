using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.MomentQuest.Contract.Controller
{
    /// <summary>
    /// Keeps a parameter's values valid for the drawing area it is edited in.
    /// </summary>
    public interface IParameterCorrector
    {
        IVideoFrameDrawingArea DrawingArea { get; set; }

        void Correct(IParameter parameter);
    }
}
