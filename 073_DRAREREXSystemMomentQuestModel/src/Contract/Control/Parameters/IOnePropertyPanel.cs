namespace DRAREREX.System.MomentQuest.Contract.Control.Parameters
{
    /// <summary>
    /// A parameter row of the older MomentQuest control panel with one number picker (086's OnePropertyPanel).
    /// </summary>
    public interface IOnePropertyPanel : IBaseParameterView
    {
    }
}
