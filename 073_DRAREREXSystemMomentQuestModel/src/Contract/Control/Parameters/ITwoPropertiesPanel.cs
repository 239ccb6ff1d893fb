namespace DRAREREX.System.MomentQuest.Contract.Control.Parameters
{
    /// <summary>
    /// A parameter row of the older MomentQuest control panel with two number pickers (086's TwoPropertiesPanel).
    /// </summary>
    public interface ITwoPropertiesPanel : IBaseParameterView
    {
    }
}
