using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.System.MomentQuest.Contract.Control.Parameters
{
    /// <summary>
    /// A parameter row of the older MomentQuest control panel (086's BaseParameterView).
    /// </summary>
    public interface IBaseParameterView : IWidget
    {
    }
}
